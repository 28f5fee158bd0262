/*
 * Builds one flat text label per tile in the tile config, showing the tile's grid coordinates, its
 * ID and the distance from its tile info, and rewrites a label whenever a single-tile change event
 * arrives. Show builds the labels on first use under one root, which also carries a TileCoordCtrl
 * that owns the text list for font sizing and visibility. Hide deactivates the root and drops the
 * event subscription. Destroy frees the objects, so a later Show rebuilds them. Labels are found
 * again through a dictionary keyed by tile ID.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Logic;
using Map;
using TMPro;
using UnityEngine;

namespace Render.Expedition.Tile
{
    public class TileCoordPainter
    {
        private readonly MapSceneHandle SceneHandle;
        private Transform mRoot;
        private TileCoordCtrl mCtrl;
        
        /// <summary>
        /// Maps each tile ID to its label object; RefreshText looks labels up here, so a tile that
        /// is absent from it is never updated.
        /// </summary>
        private Dictionary<int, GameObject> mTileGameObjects = new();

        public TileCoordPainter(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
        }

        public void Show()
        {
            if (mRoot == null)
            {
                Generate();
            }
            
            mRoot.gameObject.SetActive(true);
            // Visibility follows ExpdConst.BriefActive each time Show runs, including for labels
            // built by an earlier call.
            mCtrl.SetTextVisible(ExpdConst.BriefActive);
            
            EventMgr.I.RegisterEvent<alteria.ExpdTileInfo>(TEventType.OnSingleExpdTileInfoChanged,
                OnSingleExpdTileInfoChanged, this);
        }

        public void Hide()
        {
            if (mRoot != null)
            {
                mRoot.gameObject.SetActive(false);
            }

            // Removes every event registered with this painter as owner, which here is only the
            // tile-change handler.
            EventMgr.I.UnregisterEvent(this);
        }

        public void Destroy()
        {
            if (mRoot != null)
            {
                Object.Destroy(mRoot.gameObject);
                // Destroying the root also removes its child label objects, and nulling the field
                // makes the next Show call Generate again.
                mRoot = null;
            }

            mTileGameObjects.Clear();
        }

        private void Generate()
        {
            var root = new GameObject("TileCoords")
            {
                layer = (int)Global.UnityLayers.ExpdMapDefault
            };
            mRoot = root.transform;
            mRoot.position = Vector3.zero;
            mRoot.localScale = Vector3.one;
            mRoot.rotation = Quaternion.identity;

            mCtrl = root.AddComponent<TileCoordCtrl>();
            
            var tileSystem = SceneHandle.GetSystem<ExpdTileSystem>();
            // Without the tile system, the root and controller still exist but hold no labels.
            if (tileSystem == null)
                return;
            foreach (var staticTile in tileSystem.ExpdTileConfig.IterAllTiles())
            {
                var tileInfo = tileSystem.GetTileInfo(staticTile.ID);
                CreateTileCoord(staticTile, tileInfo);
            }
        }

        private void CreateTileCoord(Extend.StaticExpdTile tile, alteria.ExpdTileInfo tileInfo)
        {
            var tileObj = new GameObject($"Tile_{tile.ID}")
            {
                layer = (int)Global.UnityLayers.ExpdMapDefault
            };
            // The entry must exist before RefreshText runs below, because RefreshText finds the
            // label through this dictionary. A repeated ID would replace the entry, while the
            // earlier text mesh stays in the controller's list.
            mTileGameObjects[tile.ID] = tileObj;
            
            tileObj.transform.SetParent(mRoot, false);
            
            // The world position is set directly after parenting to the root at the origin. The
            // label goes at the tile's centre x and six units past the rect's yMin on z, and is
            // turned 90° about x so that it lies flat on the ground plane.
            tileObj.transform.position = new Vector3(tile.Center.x, 0, tile.Rect.yMin + 6);
            tileObj.transform.rotation = Quaternion.Euler(90, 0, 0);

            var tmp = tileObj.AddComponent<TextMeshPro>();
            tmp.fontSize = 20;
            tmp.alignment = TextAlignmentOptions.Bottom;
            tmp.enableWordWrapping = false;
            
            RefreshText(tile, tileInfo);

            mCtrl.TextMeshes.Add(tmp);
        }

        private void OnSingleExpdTileInfoChanged(alteria.ExpdTileInfo tileInfo)
        {
            RefreshText(tileInfo.StaticExpdTile, tileInfo);
        }

        private void RefreshText(Extend.StaticExpdTile tile, alteria.ExpdTileInfo tileInfo)
        {
            // Skips tiles that have no generated label, such as those in events arriving before
            // Generate or after Destroy.
            if (!mTileGameObjects.TryGetValue(tile.ID, out var tileObj))
                return;
            
            var tmp = tileObj.GetComponent<TextMeshPro>();
            // Example: grid 3,5 with ID 12 and distance 4 gives the two lines "(x:3, y:5)" and
            // "(id:12, d:4)".
            tmp.text = $"(x:{tile.GridX}, y:{tile.GridY})\n(id:{tile.ID}, d:{tileInfo.distance})";
            tmp.color = Color.green;
        }
    }
}
