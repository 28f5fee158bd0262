/*
 * Keeps the client's view of expedition map tiles: per-tile server info from the scene data,
 * joined with static tile config and with the live tile units in the scene. Startup attaches
 * config to every stored tile and builds a union-to-tiles index. Server change notices then update
 * the stored tiles and fire events, and they drive occupy/lose handling, which keeps that index
 * current and unlocks mist around newly occupied tiles. Unit enter/exit maintains a tile-to-unit
 * map, so garrison, building and monster queries can reach each tile's component. Those queries
 * feed tile display data and the donate and garrison checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Extend;
using GameCommon;
using GameEvent;
using UnityEngine;
using UnitType = alteria.UnitType;

namespace Map
{
    [Order(-493)]
    public class ExpdTileSystem : SceneSystem<alteria.MapSceneExpdTileData>
    {
        private ExpdTileConfig mExpdTileConfig;
        private alteria.MapSceneExpdTileData mSceneExpdTileData;
        /// <summary>
        /// Filled only by OnUnitEnter/OnUnitExit for rock tile units; a tile whose unit is not in
        /// the scene has no entry, so unit-based queries treat it as empty.
        /// </summary>
        private Dictionary<int, long> mTileID2UnitID = new();

        /// <summary>
        /// Union ID to that union's occupied tiles keyed by tile ID; rebuilt by InitUnionTileData
        /// and then kept current by the change notice handler.
        /// </summary>
        private Dictionary<long, Dictionary<int, alteria.ExpdTileInfo>> mUnionTiles = new();

        /// <summary>
        /// Shared read-only empty result handed out by GetUnionTileInfos for unions with no tiles,
        /// so no allocation happens per call.
        /// </summary>
        private static IReadOnlyDictionary<int, alteria.ExpdTileInfo> sEmptyTiles = new Dictionary<int, alteria.ExpdTileInfo>();

        public bool GetTileLodDataAsBool(int tileID, int tileDataID) => GetTileLodData(tileID, tileDataID) > 0;

        /// <summary>
        /// Returns a numeric display value for one tile; flag cases give 1 or 0, cases 6 and 9 give
        /// counts, unknown IDs give 0. Static-type cases read StaticExpdTile, so the tile must be
        /// known to the config.
        /// </summary>
        public int GetTileLodData(int tileID, int tileDataID)
        {
            var tileInfo = GetTileInfo(tileID);
            var tileUnit = GetTileUnit(tileID);
            var tileComp = tileUnit?.GetComponent<ExpdTileComp>();
            // Resolved before the switch; it is null when my union base is absent.
            long? myUnionID = GetSystem<ExpdSystem>().GetMyUnionBase()?.GetComponent<ExpdUnionBaseComp>()?.UnionID;
            switch (tileDataID)
            {
                case 1: //旗帜点格子
                    return (tileInfo.StaticExpdTile.Type == 4) ? 1 : 0;
                case 2: //资源点格子
                    return (tileInfo.StaticExpdTile.Type == 3) ? 1 : 0;
                case 3: //影响力进攻
                    return (tileInfo.distance == 1 && !tileInfo.IsBigTile) ? 1 : 0;
                case 4: //HQ点格子
                    return (tileInfo.StaticExpdTile.Type == 2) ? 1 : 0;
                case 5: //是否有野怪叠加 补兵条
                    return tileInfo.hasMonsterCrowd ? 1 : 0;
                // Monster count managed by the tile unit; 0 when the tile unit is not loaded.
                case 6:
                    return tileComp?.GetManagedUnitCount(GameCommon.Const.CUnitType.MONSTER) ?? 0;
                case 7: //自己是否在格子驻防
                    // With no union base, myUnionID is null and the lifted comparison is false, so
                    // this returns 0 even for an ungarrisoned tile.
                    return (tileComp?.GarrisonUnionID ?? 0) == myUnionID ? 1 : 0;
                case 8: //是否有友军驻防
                    long garrisonUnionID = tileComp?.GarrisonUnionID ?? 0;
                    // Any nonzero garrison that is not my union counts; with myUnionID null every
                    // garrison counts here.
                    return garrisonUnionID != 0 && garrisonUnionID != myUnionID ? 1 : 0;
                // Number of map marks the expedition system holds for this tile.
                case 9:
                    return GetSystem<ExpdSystem>().GetMapMarkCount(tileID);
                default:
                    return 0;
            }
        }

        [MsgHandler(MsgScopeType.Scene, false)]
        private void OnExpdTileInfoChangedNtf(alteria.ExpdTileInfoChangedNtf ntf)
        {
            Logger.InfoFormat("OnExpdTileInfoChangedNtf: {0}", ntf.tileInfos.Count);
            foreach (var tileInfo in ntf.tileInfos)
            {
                var oldTileInfo = mSceneExpdTileData.tileInfos.GetValueOrDefault(tileInfo.tileID);
                tileInfo.StaticExpdTile = mExpdTileConfig.GetTile(tileInfo.tileID);
                mSceneExpdTileData.tileInfos[tileInfo.tileID] = tileInfo;
                EventMgr.I.FireEvent(TEventType.OnSingleExpdTileInfoChanged, tileInfo);

                bool wasOccupied = oldTileInfo?.IsOccupied ?? false;
                long oldUnionID = oldTileInfo?.unionID ?? 0;

                // Three transitions: neutral to occupied adds to the new union; occupied to
                // neutral removes from the old union; a change of owner does both, in that order,
                // so mist is unlocked for the new owner.
                if (!wasOccupied && tileInfo.IsOccupied)
                {
                    OnTileOccupied(tileInfo.unionID, tileInfo);
                }
                else if (wasOccupied && tileInfo.IsNeutral)
                {
                    OnTileLost(oldUnionID, tileInfo);
                }
                else if (wasOccupied && tileInfo.IsOccupied && tileInfo.unionID != oldUnionID)
                {
                    OnTileLost(oldUnionID, tileInfo);
                    OnTileOccupied(tileInfo.unionID, tileInfo);
                }

                // The incoming object replaces the old one, so the union index is pointed at it
                // even when the owner did not change.
                if (tileInfo.IsOccupied)
                    mUnionTiles[tileInfo.unionID][tileInfo.tileID] = tileInfo;
            }
            EventMgr.I.FireEvent(TEventType.OnExpdTileInfoChanged, ntf.tileInfos as IReadOnlyList<alteria.ExpdTileInfo>);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Base init must succeed first. A null payload becomes an empty data set, so later lookups
        /// never see null. Config is resolved by scene name before tiles are touched, because every
        /// stored tile gets its static config attached here and change notices rely on the same
        /// config.
        /// </summary>
        protected override async Task<bool> InitFromData(alteria.MapSceneExpdTileData expdData)
        {
            if (!await base.InitFromData(expdData))
                return false;

            mExpdTileConfig = ExpdTileConfig.GetExpdTileConfig(Scene.SceneConfig.SceneName);
            mSceneExpdTileData = expdData ?? new alteria.MapSceneExpdTileData();
            foreach (var (tileId, tileInfo) in mSceneExpdTileData.Tiles)
            {
                tileInfo.StaticExpdTile = mExpdTileConfig.GetTile(tileId);
            }

            InitUnionTileData();
            return true;
        }

        public override void OnUnitEnter(Unit unit)
        {
            if (unit.UnitType == (int)UnitType.RockTile)
            {
                mTileID2UnitID[unit.GetComponent<ExpdTileComp>().TileID] = unit.ID;
            }
        }

        public override void OnUnitExit(Unit unit)
        {
            if (unit.UnitType == (int)UnitType.RockTile)
            {
                mTileID2UnitID.Remove(unit.GetComponent<ExpdTileComp>().TileID);
            }
        }

        public int GetManagedUnitCount(int tileID, int unitType)
        {
            var tileUnit = GetTileUnit(tileID);
            return tileUnit?.GetComponent<ExpdTileComp>().GetManagedUnitCount(unitType) ?? 0;
        }

        public bool HasGarrisonTroopOnTile(int tileID)
        {
            var tileUnit = GetTileUnit(tileID);
            return tileUnit != null && tileUnit.GetComponent<ExpdTileComp>().GarrisonUnionID != 0;
        }

        public long GetGarrisonUnionIDOnTile(int tileID)
        {
            var tileUnit = GetTileUnit(tileID);
            return tileUnit?.GetComponent<ExpdTileComp>().GarrisonUnionID ?? 0;
        }

        public bool HasBuildingOnTile(int tileID)
        {
            var tileUnit = GetTileUnit(tileID);
            return tileUnit != null && tileUnit.GetComponent<ExpdTileComp>().HasBuilding;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins: parameters, tile existence,
        /// adjacency, occupation, foreign influence, building, foreign garrison, monsters. Example:
        /// a tile my union already owns passes adjacency through itself and then returns
        /// OccupiedBySelf. A tile next to mine with influence from another union returns
        /// HasOtherInfluence.
        /// </summary>
        public ErrorCode CheckCanDonateExpdTileInfluence(int tileID, long unionID, int donateCount)
        {
            if (unionID <= 0 || donateCount <= 0)
                return ErrCodeCommon.ErrCodeParamError;
            var tileInfo = GetTileInfo(tileID);
            if (tileInfo == null)
                return ErrCode.ErrCodeExpdTileNotExist;

            if (!CheckAdjacent(tileID, unionID))
                return ErrCode.ErrCodeExpdTileNotAdjacentSelfOccupied;

            if (tileInfo.IsOccupied)
            {
                if (tileInfo.unionID != unionID)
                    return ErrCode.ErrCodeExpdTileOccupiedByOther;
                else
                    return ErrCode.ErrCodeExpdTileOccupiedBySelf;
            }

            if (tileInfo.influence > 0 && tileInfo.unionID != unionID)
                return ErrCode.ErrCodeExpdTileHasOtherInfluence;

            // 检查是否被建筑占领物占用
            if (HasBuildingOnTile(tileID))
            {
                return ErrCode.ErrCodeExpdTileCannotBeOccupied;
            }

            // 检查是否被其他联盟驻防
            var garrisonUnionID = GetGarrisonUnionIDOnTile(tileID);
            if (garrisonUnionID != 0 && garrisonUnionID != unionID)
            {
                return ErrCode.ErrCodeExpdTileHasOtherGarrison;
            }

            // 检查是否有野怪
            if (GetManagedUnitCount(tileID, GameCommon.Const.CUnitType.MONSTER) > 0)
            {
                return ErrCode.ErrCodeExpdMonsterOnTile;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Rebuilds the union index from scratch from every stored tile that is occupied.
        /// </summary>
        private void InitUnionTileData()
        {
            mUnionTiles.Clear();
            foreach (var tileInfo in Enumerable.Where(mSceneExpdTileData.Tiles.Values, tileInfo => tileInfo.IsOccupied))
            {
                AddTileToUnion(tileInfo.unionID, tileInfo);
            }
        }

        public ExpdTileConfig ExpdTileConfig => mExpdTileConfig;

        public int GetTotalTileCount()
        {
            // Grid cell count from config dimensions, e.g. 10 by 12 gives 120.
            return mExpdTileConfig.gridWidth * mExpdTileConfig.gridHeight;
        }
 
        public StaticExpdTile GetStaticExpdTile(Vector3 pos)
        {
            return mExpdTileConfig.GetTile(pos);
        }

        /// <summary>
        /// Lazily creates a blank info for a tile that exists in config but has no server data yet,
        /// and stores it, so later calls return the same object. Returns null only for tiles
        /// unknown to the config.
        /// </summary>
        public alteria.ExpdTileInfo GetTileInfo(int tileID)
        {
            if (mSceneExpdTileData.Tiles.TryGetValue(tileID, out var tileInfo))
                return tileInfo;
            if (!mExpdTileConfig.TryGetTile(tileID, out var staticExpdTile))
                return null;
            tileInfo = new alteria.ExpdTileInfo()
            {
                tileID = tileID,
                StaticExpdTile = staticExpdTile
            };
            mSceneExpdTileData.Tiles.Add(tileID, tileInfo);
            return tileInfo;
        }

        public ErrorCode CheckCanGarrisonTroop(int tileID, long unionID)
        {
            if (!CheckAdjacent(tileID, unionID))
                return ErrCode.ErrCodeExpdTileNotAdjacentSelfOccupied;
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// True when the tile itself is a valid tile occupied by the union, or when any config
        /// neighbour is; the neighbour scan stops at the first match.
        /// </summary>
        private bool CheckAdjacent(int tileID, long unionID)
        {
            var toTileInfo = GetTileInfo(tileID);
            if (toTileInfo.IsOccupied && toTileInfo.unionID == unionID && toTileInfo.IsValid())
                return true;

            bool isAdjacent = false;
            foreach (var neighborTileID in mExpdTileConfig.IterNeighborTiles(tileID))
            {
                var tInfo = GetTileInfo(neighborTileID);
                if (tInfo.IsOccupied && tInfo.unionID == unionID && tInfo.IsValid())
                {
                    isAdjacent = true;
                    break;
                }
            }

            return isAdjacent;
        }

        public Unit GetTileUnit(int tileID)
        {
            var unitSystem = GetSystem<UnitSystem>();
            if (!mTileID2UnitID.TryGetValue(tileID, out var unitID))
                return null;
            
            return unitSystem.GetUnit(unitID);
        }

        public IReadOnlyDictionary<int, alteria.ExpdTileInfo> GetUnionTileInfos(long unionID)
        {
            if (!mUnionTiles.TryGetValue(unionID, out var tileInfos))
                return sEmptyTiles;
            return tileInfos;
        }

        /// <summary>
        /// The tile is always indexed first; mist is unlocked for the tile and each of its
        /// neighbours only when the union's base exists in the scene.
        /// </summary>
        public void OnTileOccupied(long unionID, alteria.ExpdTileInfo tileInfo)
        {
            AddTileToUnion(unionID, tileInfo);

            var unionBase = GetSystem<ExpdSystem>().GetUnionBase(unionID)?.GetComponent<ExpdUnionBaseComp>();

            if (unionBase == null)
                return;

            unionBase.UnlockTileMist(tileInfo.tileID);

            foreach (int neighborTileID in mExpdTileConfig.IterNeighborTiles(tileInfo.tileID))
            {
                unionBase.UnlockTileMist(neighborTileID);
            }
        }

        private void OnTileLost(long unionID, alteria.ExpdTileInfo tileInfo)
        {
            RemoveTileFromUnion(unionID, tileInfo);

            var unionBase = GetSystem<ExpdSystem>().GetUnionBase(unionID)?.GetComponent<ExpdUnionBaseComp>();
        }

        /// <summary>
        /// Creates the union's inner dictionary on first use; re-adding a tile replaces the entry.
        /// </summary>
        private void AddTileToUnion(long unionID, alteria.ExpdTileInfo tileInfo)
        {
            if (!mUnionTiles.TryGetValue(unionID, out var tiles))
            {
                tiles = new Dictionary<int, alteria.ExpdTileInfo>();
                mUnionTiles.Add(unionID, tiles);
            }
            tiles[tileInfo.tileID] = tileInfo;
        }

        /// <summary>
        /// Unknown unions or tiles are ignored.
        /// </summary>
        private void RemoveTileFromUnion(long unionID, alteria.ExpdTileInfo tileInfo)
        {
            mUnionTiles.GetValueOrDefault(unionID)?.Remove(tileInfo.tileID);
        }
    }
}
