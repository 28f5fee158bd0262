/*
 * Shows a reward icon over each tile still under mist for the player's union base, while
 * ExpdConst.MistActive is set. Activate subscribes to mist-unlock and base-entered events and
 * rebuilds all icons, whereas a single unlock updates just that tile. Icons live in an async
 * widget dictionary under a lazily built world-space canvas. ActiveTileIDs records which tiles
 * should show an icon, so an icon whose load finishes late appears only if its tile is still
 * wanted. Deactivate hides the icons and unsubscribes, and OnExit destroys the icons, the canvas
 * and the cancellation source.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Logic;
using Map;
using Render.Expedition.Tile;
using Render.LOD;
using Render.Scene;
using UI;
using UnityEngine;
using Unit = Map.Unit;

namespace Render.Expedition
{
    public class TileMistRewardIconManager : ILODElement
    {
        private readonly MapSceneHandle SceneHandle;
        private UIWidgetAsyncDictionary<int, UIExpedMapMistRewardIcon> mMapIcons;
        
        private GameObject mRootGameObject;
        private CancellationTokenSource mCts;

        /// <summary>
        /// Holds the tiles that should currently show an icon; RefreshIcon checks it when a widget
        /// load completes.
        /// </summary>
        private readonly HashSet<int> ActiveTileIDs = new();

        public TileMistRewardIconManager(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
        }

        public IContext Context { get; set; }

        void ILODElement.Activate()
        {
            EventMgr.I.RegisterEvent<Unit, int>(TEventType.ExpdUnionMistUnlocked, OnMistUnlocked, this);
            EventMgr.I.RegisterEvent<Unit>(TEventType.ExpdMyUnionBaseEntered, OnMyUnionBaseEntered, this);
            
            UpdateIcons();
        }

        void ILODElement.Deactivate()
        {
            EventMgr.I.UnregisterEvent(this);
            
            // With the set empty, widgets still loading stay hidden when they finish.
            ActiveTileIDs.Clear();
            
            mMapIcons?.Hide();
        }

        void ILODElement.UpdateLOD()
        {
        }

        void ILODElement.OnExit()
        {
            mMapIcons?.Destroy();
            ActiveTileIDs.Clear();
            
            if (mRootGameObject != null)
            {
                Object.Destroy(mRootGameObject);
                mRootGameObject = null;
            }
            
            var cts = mCts;
            if (cts != null)
            {
                // The field is nulled before cancelling and disposing, so a later UpdateIcons
                // creates a fresh source through ??=.
                mCts = null;
                cts.Cancel();
                cts.Dispose();
            }
        }
        
        private void OnMistUnlocked(Unit unit, int tileID)
        {
            UpdateIcon(tileID);
        }

        private void OnMyUnionBaseEntered(Unit unit)
        {
            UpdateIcons();
        }

        private void UpdateIcons()
        {
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null)
                return;
            
            var unionBase = expdSystem.GetMyUnionBase();
            var unionBaseComp = unionBase?.GetComponent<ExpdUnionBaseComp>();
            // Without a union base component nothing is built and mMapIcons stays null, so
            // UpdateIcon then ignores unlock events.
            if (unionBaseComp == null)
                return;

            if (mRootGameObject == null)
            {
                mRootGameObject = new GameObject("ExpdTileMistRewardIcons")
                {
                    layer = (int)Global.UnityLayers.ExpdMapReserve2
                };
                var rootTransform = mRootGameObject.transform;
                rootTransform.position = Vector3.zero;
                // The world-space canvas is turned 90° about x so that it lies flat over the map.
                rootTransform.rotation = Quaternion.Euler(90, 0, 0);
                rootTransform.localScale = Vector3.one;
                
                var canvas = mRootGameObject.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.WorldSpace;
                canvas.worldCamera = G.MainCamera;
                
                var canvasScaler = mRootGameObject.AddComponent<UnityEngine.UI.CanvasScaler>();
                canvasScaler.referencePixelsPerUnit = 100f;
            }
            
            // One token serves every pending icon load until OnExit cancels it.
            mCts ??= new CancellationTokenSource();
            var token = mCts.Token;
            
            // The set is rebuilt from scratch on each full update, so tiles unlocked since the
            // last update drop out.
            ActiveTileIDs.Clear();
            
            mMapIcons ??= UIWidgetAsyncDictionary<int, UIExpedMapMistRewardIcon>.Create(0, null, mRootGameObject.transform);
            
            foreach (var staticTile in expdSystem.ExpdTileConfig.IterAllTiles())
            {
                if (CheckShow(unionBaseComp, staticTile.ID))
                {
                    ActiveTileIDs.Add(staticTile.ID);
                    mMapIcons.TryAddForAsync(staticTile.ID, RefreshIcon, token).Forget();
                }
                else
                {
                    if (mMapIcons.TryGetValue(staticTile.ID, out var icon))
                    {
                        // Existing icons for unlocked tiles are hidden but kept here, whereas
                        // UpdateIcon removes them.
                        icon.Hide();
                    }
                }
            }
        }
        
        private void UpdateIcon(int tileID)
        {
            if (mMapIcons == null)
                return;
            
            // Example: with mist active, unlocking tile 7 makes CheckShow false, so tile 7 leaves
            // the set and its widget is removed.
            if (CheckShow(tileID))
            {
                ActiveTileIDs.Add(tileID);
                mMapIcons.TryAddForAsync(tileID, RefreshIcon, mCts.Token).Forget();
            }
            else
            {
                ActiveTileIDs.Remove(tileID);
                mMapIcons.Remove(tileID);
            }
        }

        private bool CheckShow(int tileID)
        {
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null)
                return false;
            var unionBase = expdSystem.GetMyUnionBase();
            var unionBaseComp = unionBase?.GetComponent<ExpdUnionBaseComp>();
            if (unionBaseComp == null)
                return false;
            return CheckShow(unionBaseComp, tileID);
        }
        
        private bool CheckShow(ExpdUnionBaseComp unionBaseComp, int tileID)
        {
            // An icon shows only while mist is enabled and the tile is not yet unlocked for this
            // base.
            return ExpdConst.MistActive && !unionBaseComp.IsTileMistUnlocked(tileID);
        }

        private void RefreshIcon(int tileID, UIExpedMapMistRewardIcon icon)
        {
            // Guards against loads that finish after the tile was unlocked or the set was cleared;
            // the icon takes the LOD current at show time.
            if (ActiveTileIDs.Contains(tileID))
            {
                icon.Show(SceneHandle, tileID, Context.LOD);
            }
        }
    }
}
