using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.UI
{
    /// <summary>
    /// Draws the inline sprites of the rich texts below it: each GARBEZOSpriteGraphic child draws
    /// the sprites of its asset's id, gathered from every text that reported them.
    /// </summary>
    public class GARBEZOTextManager : MonoBehaviour
    {
        /// <summary>
        /// Sprite groups by asset id, then by tag, from every manager's graphics.
        /// </summary>
        public static readonly Dictionary<int, Dictionary<string, SpriteInforGroup>> IndexSpriteInfo = new();

        private readonly Dictionary<int, GARBEZOSpriteGraphic> mGraphics = new();
        private readonly Dictionary<int, Dictionary<GARBEZORichText, List<SpriteTagInfo>>> mTextInfos = new();

        private void Awake()
        {
            foreach (var graphic in GetComponentsInChildren<GARBEZOSpriteGraphic>(true))
            {
                var asset = graphic.MTFWSpriteAsset;
                if (asset == null)
                {
                    continue;
                }

                mGraphics[asset.Id] = graphic;
                if (!IndexSpriteInfo.TryGetValue(asset.Id, out var groups))
                {
                    groups = new Dictionary<string, SpriteInforGroup>();
                    IndexSpriteInfo[asset.Id] = groups;
                }
                foreach (var group in asset.ListSpriteGroup)
                {
                    groups[group.Tag] = group;
                }
            }
        }

        public void IterateAllSpriteGrahpic(Action<GARBEZOSpriteGraphic> action)
        {
            foreach (var graphic in mGraphics.Values)
            {
                action(graphic);
            }
        }

        /// <summary>
        /// Keeps the sprites that a text shows for one id; null forgets them.
        /// </summary>
        public void UpdateTextInfo(GARBEZORichText text, int id, List<SpriteTagInfo> infos)
        {
            if (!mTextInfos.TryGetValue(id, out var texts))
            {
                if (infos == null)
                {
                    return;
                }
                texts = new Dictionary<GARBEZORichText, List<SpriteTagInfo>>();
                mTextInfos[id] = texts;
            }

            if (infos == null)
            {
                texts.Remove(text);
            }
            else
            {
                texts[text] = infos;
            }
        }

        /// <summary>
        /// Rebuilds each graphic's mesh from the sprites its texts reported: one quad a sprite, at
        /// the sprite's world corners.
        /// </summary>
        public void UpdateRenderIndexs()
        {
            foreach (var (id, graphic) in mGraphics)
            {
                var meshInfo = graphic.MeshInfo ?? GameCommon.Pool.GenericPool<MeshInfo>.Get();
                meshInfo.Clear();
                if (mTextInfos.TryGetValue(id, out var texts))
                {
                    foreach (var infos in texts.Values)
                    {
                        foreach (var info in infos)
                        {
                            int start = meshInfo.Vertices.Count;
                            for (int i = 0; i < 4; i++)
                            {
                                meshInfo.Vertices.Add(Utility.TransformWorld2Point(graphic.transform, info.Pos[i]));
                                meshInfo.UVs.Add(info.UVs != null && info.UVs.Length > i ? info.UVs[i] : Vector2.zero);
                                meshInfo.Colors.Add(Color.white);
                            }
                            meshInfo.Triangles.Add(start);
                            meshInfo.Triangles.Add(start + 1);
                            meshInfo.Triangles.Add(start + 2);
                            meshInfo.Triangles.Add(start);
                            meshInfo.Triangles.Add(start + 2);
                            meshInfo.Triangles.Add(start + 3);
                        }
                    }
                }
                graphic.MeshInfo = meshInfo;
                graphic.SetVerticesDirty();
            }
        }
    }
}
