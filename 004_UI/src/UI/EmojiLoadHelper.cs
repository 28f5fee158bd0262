/*
 * Lazily builds a single static list of emoji sprites, each tagged with its pack id, the first
 * time EmojiSprites is read.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    public static class EmojiLoadHelper
    {
        public static IReadOnlyList<EmojiBindData> EmojiSprites
        {
            get
            {
                if (sSprites == null)
                    OnInitEmoji();
                return sSprites;
            }
        }

        static List<EmojiBindData> sSprites;

        static void OnInitEmoji()
        {
            sSprites = new List<EmojiBindData>(100);
            // A pooled dictionary maps pack id to sprite asset path and is returned to the pool
            // when the method ends.
            using var _ = DictionaryPool<int, string>.Get(out var dic);

            dic.Add(1, "Assets/Res/UI/RichText/Emoji/custom_emoji1.asset");

            foreach (var (packID, value) in dic)
            {
                var garbezoSpriteAsset = ResourceMgr.LoadScriptableObject<GARBEZOSpriteAsset>(value);

                // An asset that fails to load is skipped; because the list is already non-null,
                // loading is not retried on later reads.
                if (garbezoSpriteAsset == null)
                    continue;

                foreach (var grp in garbezoSpriteAsset.ListSpriteGroup)
                {
                    foreach (var infor in grp.ListSpriteInfor)
                    {
                        // Entries without a sprite are left out, so positions in the list do not
                        // match positions inside the asset.
                        if (infor.Sprite != null)
                        {
                            sSprites.Add(new EmojiBindData
                            {
                                packID = packID,
                                sprite = infor.Sprite
                            });
                        }
                    }
                }
            }
        }

        public class EmojiBindData
        {
            public int packID;
            public Sprite sprite;
        }

    }
}
