/*
 * Keeps world-space icons for expedition map tiles, one per tile ID, under a canvas created on
 * first use. Activate subscribes to tile, mist, union-base and map-mark events and runs a full
 * pass. Each event refreshes only the tile it names, except entering the player's own union base,
 * which reruns the full pass. A tile shows only if the mist rule allows it and one of the current
 * LOD's data IDs is set for it. ActiveTileIDs records which tiles should be visible and is checked
 * again when an icon finishes loading.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using System.Collections.Generic;
using System.Threading;
using Extend;
using GameCommon.Const;
using GameEvent;
using Global;
using Map;
using Render.LOD;
using GARBEZO;
using UI;
using UnityEngine;

namespace Render.Expedition
{
    public class TileIconManager : ILODElement
    {
        private readonly MapSceneHandle SceneHandle;

        private UIWidgetAsyncDictionary<int, UIExpedMapIcon> mMapIcons;
        private GameObject mRootGameObject;
        private CancellationTokenSource mCts;
        /// <summary>
        /// Holds the tiles that should currently display. RefreshIcon reads it after each async
        /// load, so an ID must be added here before its load is started.
        /// </summary>
        private readonly HashSet<int> ActiveTileIDs = new();

        public TileIconManager(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
        }

        public IContext Context { get; set; }

        void ILODElement.Activate()
        {
            EventMgr.I.RegisterEvent<alteria.ExpdTileInfo>(TEventType.OnSingleExpdTileInfoChanged, OnSingleExpdTileInfoChanged, this);
            EventMgr.I.RegisterEvent<Unit, int>(TEventType.ExpdUnionMistUnlocked, OnMistUnlocked, this);
            EventMgr.I.RegisterEvent<Unit>(TEventType.ExpdMyUnionBaseEntered, OnMyUnionBaseEntered, this);
            EventMgr.I.RegisterEvent<Unit>(TEventType.ExpdTileEntered, OnExpdTileEntered, this);
            EventMgr.I.RegisterEvent<Unit>(TEventType.ExpdTileExited, OnExpdTileExited, this);
            EventMgr.I.RegisterEvent<Unit, int>(TEventType.ExpdMapMarkEntered, OnExpdMapMarkEntered, this);
            EventMgr.I.RegisterEvent<Unit, int>(TEventType.ExpdMapMarkExited, OnExpdMapMarkExited, this);
 
            UpdateIcons();
        }

        void ILODElement.Deactivate()
        {
            // Drops all handlers registered with this instance as owner in Activate.
            EventMgr.I.UnregisterEvent(this);
            
            // Clearing the set stops icons that are still loading from showing when they arrive,
            // because RefreshIcon finds no entry for them.
            ActiveTileIDs.Clear();
            mMapIcons?.Hide();
        }
        
        void ILODElement.UpdateLOD()
        {
            // A LOD change alters which data IDs CheckShow reads, so the whole tile list is
            // evaluated again.
            UpdateIcons();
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
            // The field is cleared before cancelling, so a later UpdateIcons creates a fresh
            // source instead of reusing a disposed one. Cancelling stops pending icon loads that
            // were started with its token.
            var cts = mCts;
            if (cts != null)
            {
                mCts = null;
                cts.Cancel();
                cts.Dispose();
            }
        }
 
        private void OnSingleExpdTileInfoChanged(alteria.ExpdTileInfo info)
        {
            UpdateIcon(info.tileID);
        }
        
        private void OnMistUnlocked(Unit unit, int tileID)
        {
            UpdateIcon(tileID);
        }

        private void OnMyUnionBaseEntered(Unit unit)
        {
            UpdateIcons();
        }
        
        private void OnExpdTileEntered(Unit unit)
        {
            var comp = unit.GetComponent<ExpdTileComp>();
            if (comp != null)
            {
                UpdateIcon(comp.TileID);
            }
        }
        
        private void OnExpdTileExited(Unit unit)
        {
            var comp = unit.GetComponent<ExpdTileComp>();
            if (comp != null)
            {
                UpdateIcon(comp.TileID);
            }
        }
        
        private void OnExpdMapMarkEntered(Unit unit, int tileID)
        {
            UpdateIcon(tileID);
        }
        
        private void OnExpdMapMarkExited(Unit unit, int tileID)
        {
            UpdateIcon(tileID);
        }

        private void UpdateIcons()
        {
            // Without either system or the player's union base there is nothing to evaluate, and
            // existing icons are left as they are.
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null) return;

            var expdTileSystem = SceneHandle.GetSystem<ExpdTileSystem>();
            if (expdTileSystem == null) return;

            // 根据联盟来确定是否显示
            if (expdSystem.GetMyUnionBase() is not { } unionBase ||
                unionBase.GetComponent<ExpdUnionBaseComp>() is not { } unionBaseComp)
            {
                return;
            }

            if (mRootGameObject == null)
            {
                // 创建根节点
                mRootGameObject = new GameObject("ExpdTileIcons")
                {
                    layer = (int)UnityLayers.ExpdMapReserve2,
                };
                var mmt = mRootGameObject.transform;
                mmt.position = Vector3.zero;
                // A 90-degree turn about X lays the canvas's XY plane onto the world XZ plane, so
                // the icons lie flat over the map.
                mmt.rotation = Quaternion.Euler(90f, 0f, 0f);
                mmt.localScale = Vector3.one;
                var canvas = mRootGameObject.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.WorldSpace;
                canvas.worldCamera = Logic.G.MainCamera;
                var scaler = mRootGameObject.AddComponent<UnityEngine.UI.CanvasScaler>();
                scaler.referencePixelsPerUnit = 100f;
            }

            // 需要显示的图标列表
            mCts ??= new CancellationTokenSource();
            var token = mCts.Token;
            // The set is rebuilt on every full pass, so tiles that no longer pass CheckShow drop
            // out of it.
            ActiveTileIDs.Clear();
            
            mMapIcons ??= UIWidgetAsyncDictionary<int, UIExpedMapIcon>.Create(
                id: 0,
                assetPath: null,
                parent: mRootGameObject.transform,
                capacity: 0,
                comparer: null);
            foreach (var tile in expdSystem.ExpdTileConfig.IterAllTiles())
            {
                if (CheckShow(expdTileSystem, unionBaseComp, tile.ID))
                {
                    ActiveTileIDs.Add(tile.ID);
                    
                    // RefreshIcon is passed as the callback that receives the tile ID and its
                    // widget. The returned task is not awaited, so the requests for all tiles are
                    // issued within this one pass.
                    mMapIcons.TryAddForAsync(tile.ID, RefreshIcon, token).Forget();
                }
                else
                {
                    // A full pass only hides failing icons and keeps them in the dictionary,
                    // whereas UpdateIcon removes them.
                    if (mMapIcons.TryGetValue(tile.ID, out var icon))
                    {
                        icon.Hide();
                    }
                }
            }
        }
        
        private void UpdateIcon(int tileID)
        {
            // Icons exist only after a full pass has run; until then, single-tile events are
            // ignored.
            if (mMapIcons == null)
            {
                return;
            }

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
        
        /// <summary>
        /// Single-tile form that fetches the systems and union base itself, returns false if any is
        /// missing, and then applies the shared rule.
        /// </summary>
        private bool CheckShow(int tileID)
        {
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null)
            {
                return false;
            }

            var expdTileSystem = SceneHandle.GetSystem<ExpdTileSystem>();
            if (expdTileSystem == null) return false;

            // 根据联盟来确定是否显示
            if (expdSystem.GetMyUnionBase() is not { } unionBase ||
                unionBase.GetComponent<ExpdUnionBaseComp>() is not { } unionBaseComp)
            {
                return false;
            }

            return CheckShow(expdTileSystem, unionBaseComp, tileID);
        }
        
        /// <summary>
        /// When mist is active, the tile's mist must be unlocked for the player's union. The tile
        /// then needs any data ID listed for the current LOD set to true. For example, if the LOD
        /// maps to data IDs 3 and 5, the tile shows when either flag is set. An LOD with no entry
        /// hides every tile.
        /// </summary>
        private bool CheckShow(ExpdTileSystem expdTileSystem, ExpdUnionBaseComp unionBaseComp, int tileID)
        {
            // 根据联盟来确定是否显示
            if (ExpdConst.MistActive && !unionBaseComp.IsTileMistUnlocked(tileID))
            {
                return false;
            }
            
            // 根据 LOD 等级来确定是否显示
            if (!CKVKLODShow.Instance.LOD2IDs.TryGetValue(Context.LOD, out var dataIDs))
            {
                return false;
            }
            foreach (var dataID in dataIDs.Vals)
            {
                if (expdTileSystem.GetTileLodDataAsBool(tileID, dataID))
                {
                    return true;
                }
            }

            return false;
        }

        private void RefreshIcon(int tileID, UIExpedMapIcon icon)
        {
            // The tile may have been hidden, or the manager deactivated, while the icon loaded.
            // Only tiles still in the set are shown, and they use the current LOD.
            if (ActiveTileIDs.Contains(tileID))
            {
                icon.Show(SceneHandle, tileID, Context.LOD);
            }
        }
    }
}
