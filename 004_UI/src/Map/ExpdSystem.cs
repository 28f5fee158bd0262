/*
 * Runs the expedition map scene on the client: builds LOD-managed render elements, tracks units
 * entering and leaving, and decides whether a unit is visible from camera LOD and mist.
 * InitFromData loads the tile config by scene name and stores the expedition data. OnPostInit
 * passes the season config ID to UnionSystem. OnSceneLoaded builds LOD and subscribes to camera
 * LOD changes and mist unlocks; PreDestroy unsubscribes, destroys the LOD manager and clears
 * tracked IDs. The enter and exit hooks keep per-tile map mark lists and the list of displayable
 * units. UpdateUnitsVisible walks that list whenever mist or LOD conditions change.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCommon;
using GameEvent;
using Render.Expedition;
using Render.Expedition.Mist;
using Render.Expedition.Tile;
using Render.LOD;
using alteria;
using GARBEZO;
using UnityEngine;
using Cfg = GameCommon.Cfg;

namespace Map
{
    [Name(nameof(ExpdSystem)), Order(-495)]
    public sealed class ExpdSystem : SceneSystem<MapSceneExpdData>, IExpdSystem
    {
        /// <summary>
        /// Created in BuildLOD during OnSceneLoaded and destroyed in PreDestroy, so it is null
        /// outside that span; hence the null checks that use it.
        /// </summary>
        private LODManager mLodManager;
        private Extend.ExpdTileConfig mExpdTileConfig;
        private MapSceneExpdData mSceneExpdData;

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            BuildLOD();

            var worldCameraSystem = GetSystem<WorldCameraSystem>();
            worldCameraSystem.OnLODChanged += OnLODChanged;

            EventMgr.I.RegisterEvent<Unit, int>(TEventType.ExpdUnionMistUnlocked, OnMistUnlocked, this);
        }

        public override async Task PreDestroy(bool removeFromDB)
        {
            var worldCameraSystem = GetSystem<WorldCameraSystem>();
            worldCameraSystem.OnLODChanged -= OnLODChanged;

            if (mLodManager != null)
            {
                mLodManager.Destroy();
                mLodManager = null;
            }
            
            // Cleared so no stale IDs remain once the scene is torn down.
            UnitIDs.Clear();
            
            await base.PreDestroy(removeFromDB);
        }

        public Unit GetMyUnionBase()
        {
            // With no player the union ID is 0, and the base is looked up with that ID.
            var playerUnionID = Logic.G.Player?.GetMeta<Logic.UnionMeta>().UnionID ?? 0;
            return GetUnionBase(playerUnionID);
        }

        /// <summary>
        /// Checks run in order. Any LOD other than 1 hides the unit, and inactive mist shows it.
        /// Otherwise the unit shows only if the player's union base exists with an
        /// ExpdUnionBaseComp and the unit stands on a tile that base has unlocked. E.g. at LOD 1 on
        /// unlocked tile 5 the unit shows; at LOD 2 the same unit is hidden by LOD.
        /// </summary>
        public DisplayVisibleState CheckUnitVisible(Unit unit)
        {
            var lod = Scene.GetSystem<WorldCameraSystem>().LOD;
            if (lod != 1)
                return DisplayVisibleState.CHECK_NOT_MATCH_LOD_HIDE;
            
            if (!GameCommon.Const.ExpdConst.MistActive)
                return DisplayVisibleState.SHOW;
            
            var unionBase = GetMyUnionBase();
            // The `is not {}` pattern binds the component when present; without a union base every
            // unit counts as in mist.
            if (unionBase == null || unionBase.GetComponent<ExpdUnionBaseComp>() is not {} expdUnionBaseComp)
                return DisplayVisibleState.CHECK_IN_MIST_HIDE;
            if (!ExpdTileConfig.TryGetTile(unit.Position, out var tileInfo))
                return DisplayVisibleState.CHECK_IN_MIST_HIDE;
            if (!expdUnionBaseComp.IsTileMistUnlocked(tileInfo.ID))
                return DisplayVisibleState.CHECK_IN_MIST_HIDE;
            
            return DisplayVisibleState.SHOW;
        }

        /// <summary>
        /// Does nothing before BuildLOD has run or when no TilePicker is registered.
        /// </summary>
        public void SelectTileAtPosition(Vector3 worldPosition)
        {
            mLodManager?.GetElement<TilePicker>()?.SelectTileAtPosition(worldPosition);
        }

        /// <summary>
        /// Valid only after InitFromData has set mSceneExpdData.
        /// </summary>
        public long StartTime => mSceneExpdData.startTime;
        
        public Extend.ExpdTileConfig ExpdTileConfig => mExpdTileConfig;
        
        protected override async Task<bool> InitFromData(MapSceneExpdData expdData)
        {
            if (!await base.InitFromData(expdData))
                return false;
            // The tile config maps world positions to tiles for visibility checks and map mark
            // tracking.
            mExpdTileConfig = Extend.ExpdTileConfig.GetExpdTileConfig(Scene.SceneConfig.SceneName);
            // Null data is replaced by an instance tagged with this scene's ID, so StartTime,
            // OnPostInit and the handlers have an object.
            mSceneExpdData = expdData ?? new MapSceneExpdData { sceneID = Scene.ID };
            return true;
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            var unionSystem = GetSystem<UnionSystem>();
            unionSystem.ExpdSeasonCfgID = mSceneExpdData.seasonCfgID;
        }

        private void BuildLOD()
        {
            // Each element gets the gears it is active in: the first four get 3, 2 and 1, SeaWater
            // only 1, and Land and TileIconManager 3 and 2.
            var commonGears = new[] { 3, 2, 1 };
            var commonGears2 = new[] { 3, 2 };
            
            var mapSceneHandle = (MapSceneHandle)Scene;
            mLodManager = new LODManager();
            mLodManager.AddElement(new TilePainter(mapSceneHandle), commonGears);
            mLodManager.AddElement(new TilePicker(mapSceneHandle), commonGears);
            mLodManager.AddElement(new Render.Expedition.Territory.TerritoryPainterMgr(mapSceneHandle), commonGears);
            mLodManager.AddElement(new MistPainter(mapSceneHandle), commonGears);
            mLodManager.AddElement(new Render.Expedition.SeaWater(mapSceneHandle), new[] { 1 });
            mLodManager.AddElement(new Render.Expedition.Land(mapSceneHandle), commonGears2);
            mLodManager.AddElement(new Render.Expedition.TileIconManager(mapSceneHandle), commonGears2);

            // The camera system is set as gear provider before the first ApplyLOD.
            mLodManager.SetLODGearProvider(GetSystem<WorldCameraSystem>());
            mLodManager.ApplyLOD();
        }

        public override void OnUnitEnter(Unit unit)
        {
            base.OnUnitEnter(unit);
            HandleUnitEnter(unit);
        }

        public override void OnUnitExit(Unit unit)
        {
            base.OnUnitExit(unit);
            HandleUnitExit(unit);
        }

        private void HandleUnitEnter(Unit unit)
        {
            switch (unit.UnitType)
            {
                case (int)UnitType.UtExpdUnionBase:
                {
                    // Only the player's own base triggers a refresh, because visibility depends on
                    // the mist tiles it has unlocked; the refresh runs before the event fires.
                    if (unit == GetMyUnionBase())
                    {
                        UpdateUnitsVisible();
                        EventMgr.I.FireEvent(TEventType.ExpdMyUnionBaseEntered, unit);
                    }
                    break;
                }
                case (int)UnitType.UtExpdMapMark:
                {
                    // Marks are grouped by the tile under their position, with a list created on a
                    // tile's first mark; a mark on no tile is logged, left untracked and fires no
                    // event.
                    if (mExpdTileConfig.TryGetTile(unit.Position, out var tile))
                    {
                        if (!mTileMapMarkIDs.TryGetValue(tile.ID, out var list))
                        {
                            list = new List<long>();
                            mTileMapMarkIDs.Add(tile.ID, list);
                        }
                        list.Add(unit.ID);
                        EventMgr.I.FireEvent(TEventType.ExpdMapMarkEntered, unit, tile.ID);
                        break;
                    }
                    Logger.ErrorFormat(
                        $"MapMark {unit.ID}:{unit.Position} not on any tile");
                    break;
                }
                case (int)UnitType.UtExpdTile:
                    EventMgr.I.FireEvent(TEventType.ExpdTileEntered, unit);
                    break;
            }

            // Only units with a DisplayComp are tracked, since UpdateUnitsVisible calls
            // UpdateVisible on that component.
            if (unit.GetComponent<DisplayComp>() != null)
            {
                UnitIDs.Add(unit.ID);
            }
        }

        private void HandleUnitExit(Unit unit)
        {
            if (unit.UnitType == (int)UnitType.UtExpdMapMark)
            {
                // The tile is found again from the unit's position. Empty lists are removed so the
                // map holds only tiles with marks. The exit event fires even when the mark was not
                // recorded.
                if (mExpdTileConfig.TryGetTile(unit.Position, out var tile))
                {
                    if (mTileMapMarkIDs.TryGetValue(tile.ID, out var list))
                    {
                        list.Remove(unit.ID);
                        if (list.Count == 0)
                            mTileMapMarkIDs.Remove(tile.ID);
                    }
                    else
                    {
                        Logger.ErrorFormat(
                            $"MapMark {unit.ID}:{unit.Position} not recorded in tile {tile.ID}");
                    }
                    EventMgr.I.FireEvent(TEventType.ExpdMapMarkExited, unit, tile.ID);
                }
            }
            else if (unit.UnitType == (int)UnitType.UtExpdTile)
            {
                EventMgr.I.FireEvent(TEventType.ExpdTileExited, unit);
            }

            if (unit.GetComponent<DisplayComp>() != null)
            {
                UnitIDs.Remove(unit.ID);
            }
        }

        /// <summary>
        /// Tiles with no marks return 0.
        /// </summary>
        public int GetMapMarkCount(int tileID)
        {
            mTileMapMarkIDs.TryGetValue(tileID, out var list);
            return list?.Count ?? 0;
        }
        
        /// <summary>
        /// Returns the live list rather than a copy, or an empty array for a tile without marks.
        /// </summary>
        public IReadOnlyList<long> GetMarkUnitIDs(int tileID)
        {
            if (mTileMapMarkIDs.TryGetValue(tileID, out var list))
            {
                return list;
            }
            return Array.Empty<long>();
        }

        /// <summary>
        /// A union missing from the map is logged and gets index 1.
        /// </summary>
        public int GetUnionBaseCreateIdx(long unionID)
        {
            if (mSceneExpdData.unionBaseCreateIdx.TryGetValue(unionID, out var createIdx))
                return createIdx;
            D.I?.ErrorFormat("unionID={0} not found in unionBaseCreateIdx", unionID);
            return 1;
        }

        public Unit GetUnionBase(long unionID)
        {
            // The union ID is used directly as the unit ID of its base.
            return GetSystem<UnitSystem>().GetUnit(unionID);
        }

        public long GetUnionOccupiedCost(long unionID)
        {
            // A missing base gives 0; the `?.` guards only the base, not the component.
            return GetUnionBase(unionID)?.GetComponent<ExpdUnionBaseComp>().OccupiedCost ?? 0;
        }
        
        public long GetUnionTerritoryValue(long unionID)
        {
            return GetUnionBase(unionID)?.GetComponent<ExpdUnionBaseComp>().TerritoryValue ?? 0;
        }

        /// <summary>
        /// Starts from the first tier's value so costs below every threshold still get a rate. The
        /// loop keeps each tier's InfluencePerItem until one has TotalCost above the occupied cost,
        /// then stops, so AllCostIDs is read in ascending cost order. E.g. tiers 0, 100 and 500
        /// paying 1, 2 and 3 with cost 250 give 2.
        /// </summary>
        public int GetInfluencePerItem(long unionID)
        {
            int res = Cfg.CKVKInfluenceCost.I(Cfg.CKVKInfluenceCost.Instance.AllCostIDs[0]).InfluencePerItem;

            long cost = GetUnionOccupiedCost(unionID);
            foreach (int id in Cfg.CKVKInfluenceCost.Instance.AllCostIDs)
            {
                var itemCfg = Cfg.CKVKInfluenceCost.I(id);
                if (cost < itemCfg.TotalCost)
                    break;
                res = itemCfg.InfluencePerItem;
            }
            return res;
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnCreateExpdUnionBaseNtf(CreateExpdUnionBaseNtf ntf)
        {
            Logger.Debug("OnCreateExpdUnionBaseNtf");
            // The indexer overwrites any earlier index for the union, and its key joins UnionIDs.
            mSceneExpdData.unionBaseCreateIdx[ntf.unionID] = ntf.createIdx;
            EventMgr.I.FireEvent(TEventType.ExpdUnionBaseCreated, ntf.unionID, ntf.createIdx);
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnPlayerKickOutExpdMapNtf(PlayerKickOutExpdMapNtf ntf)
        {
            // The reason code is shown as an error tip before the map close is requested.
            UI.UIHelper.PopErrCodeTips((ErrorCode)ntf.reasonCode);
            Logic.G.Player?.GetMeta<Logic.ExpdMeta>().RequestCloseExpdMap();
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateMapSceneExpdLogInfoNtf(UpdateMapSceneExpdLogInfoNtf ntf)
        {
            Logger.Debug("UpdateMapSceneExpdLogInfoNtf");
            EventMgr.I.FireEvent(TEventType.OnNewExpdLogArrived, 0L, ntf.logInfo);
        }

        private void OnLODChanged(int last, int cur)
        {
            // Only changes into or out of LOD_LOW refresh visibility; e.g. a change from 2 to 3 is
            // ignored.
            if (last != MapCommon.MapLod.LOD_LOW && cur != MapCommon.MapLod.LOD_LOW)
                return;
            UpdateUnitsVisible();
        }

        private void OnMistUnlocked(Unit unit, int tileID)
        {
            var worldCameraSystem = Scene.GetSystem<WorldCameraSystem>();
            // At other levels the refresh is left to the next change into LOD_LOW, which
            // OnLODChanged handles.
            if (worldCameraSystem.LOD == MapCommon.MapLod.LOD_LOW)
            {
                UpdateUnitsVisible();
            }
        }


        
        /// <summary>
        /// Tracked IDs no longer found in UnitSystem are skipped.
        /// </summary>
        private void UpdateUnitsVisible()
        {
            var unitSystem = Scene.GetSystem<UnitSystem>();
            foreach (long unitID in UnitIDs)
            {
                var u = unitSystem.GetUnit(unitID);
                u?.GetComponent<DisplayComp>().UpdateVisible();
            }
        }
        
        /// <summary>
        /// Maps tile ID to the IDs of marks on it; entries are removed once empty.
        /// </summary>
        private Dictionary<int, List<long>> mTileMapMarkIDs = new Dictionary<int, List<long>>();
        private readonly List<long> UnitIDs = new List<long>();

        /// <summary>
        /// Holds unions from the initial data plus those added by OnCreateExpdUnionBaseNtf.
        /// </summary>
        public IReadOnlyCollection<long> UnionIDs => mSceneExpdData.unionBaseCreateIdx.Keys;

    }
}
