/*
 * Answers where things may be placed on the map. It owns three helpers created at scene init, one
 * for occupant footprints, one for born areas and one for sea areas, and forwards most queries to
 * them. CanPlaceOccupant combines map bounds, footprint overlap, navmesh wall distance and sea
 * area into one test. FindValidPos runs that test over positions enumerated around a centre under
 * a time budget, and falls back to a random navmesh point. Adding and removing occupants raise
 * events with the occupant ID. Every member depends on InitFromData having run, since the helpers
 * are null before it.
 */
using System;
using System.Collections.Generic;
using Extend;
using GameCommon;
using GameCommon.Const;
using UnityEngine;
using Log = GARBEZO.D;

namespace Map
{
    [Order(-880)]
    [Name("LocationSystem")]
    public sealed class LocationSystem : SceneSystem
    {
        public event Action<int> OnOccupantAdded;
        public event Action<int> OnOccupantRemoved;

        /// <summary>
        /// Built in InitFromData, which passes it CheckBornAreaPosition so born area positions go
        /// through the same placement test as occupants.
        /// </summary>
        private BornAreaManager mBornAreaManager;

        /// <summary>
        /// 占地管理器
        /// </summary>
        private OccupantManager mOccupantManager;

        private SeaAreaQuerier mSeaAreaQuerier;

        /// <summary>
        /// Half of the scene map size; the map is treated as a square centred on the origin. For
        /// example, a map size of 1200 gives valid x and z in -600..600.
        /// </summary>
        private int mHalfMapSize;

        public int AddOccupant(long ownerID, Vector3 pos, int radius, int unitType, int typeID)
        {
            int occupantID = mOccupantManager.AddOccupant(ownerID, pos, radius, unitType, typeID);
            OnOccupantAdded?.Invoke(occupantID);
            return occupantID;
        }

        /// <summary>
        /// The removed event fires only when the manager actually removed the ID, so an unknown ID
        /// raises nothing.
        /// </summary>
        public void RemoveOccupant(int id)
        {
            if (mOccupantManager.TryRemoveOccupant(id, out var _))
            {
                OnOccupantRemoved?.Invoke(id);
            }
        }


        public Occupant GetOccupant(int id)
        {
            return mOccupantManager.GetOccupant(id);
        }

 

        /// <summary>
        /// Checks run cheapest first and stop at the first failure. The bounds test uses only the
        /// centre point. The wall test needs the navmesh edge distance to be strictly greater than
        /// the radius. The sea test uses the merged form of the given flag.
        /// </summary>
        public bool CanPlaceOccupant(Vector3 pos, float radius, alteria.SeaAreaFlag areaFlag, bool checkNavMesh = true)
        {
            if (radius <= 0)
                return false;

            // 是否在地图内
            if (Math.Abs(pos.x) > mHalfMapSize || Math.Abs(pos.z) > mHalfMapSize)
            {
                return false;
            }

            // 是否有冲突
            if (!mOccupantManager.CanPlaceOccupant(pos, radius))
            {
                return false;
            }

            // 到最近阻挡边缘的距离需大于占地半径
            if (checkNavMesh)
            {
                if (GetSystem<NavSystem>().GetDistanceToWall(pos, areaFlag) <= radius)
                {
                    return false;
                }
            }

            // 不在海域内
            if (!IsCircleInSeaArea(pos, radius, SeaAreaConst.GetMergedSeaAreaFlag(areaFlag)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 在以 pos 为中心的圆内查找一个合法位置
        /// </summary>
        /// <param name="pos">中心点位置</param>
        /// <param name="maxDistance">找点半径</param>
        /// <param name="occupyRadius">占地半径</param>
        /// <param name="seaAreaFlag">限定查找所在的海域</param>
        /// <param name="random">是否随机查找</param>
        /// <param name="minDistance">可选参数，找点的最小距离</param>
        /// <param name="autoExpand">是否在找不到位置时自动扩大查找范围</param>
        /// <param name="posChecker">可选参数，额外的检查逻辑</param>
        /// <param name="ringSpace">同圆环上两个采样点的最小距离，当且仅当 random == false 且 ringSpace > occupyRadius 时生效</param>
        /// <param name="circleSpace">两个圆的距离，当且仅当 random == false 且 circleSpace > occupyRadius 时生效</param>
        /// <param name="checkNavMesh">是否遮挡检查</param>
        /// <returns>合法位置，找不到时返回寻路网格上的随机位置</returns>
        public Vector3 FindValidPos(Vector3 pos, float maxDistance, float occupyRadius,
            alteria.SeaAreaFlag seaAreaFlag, bool random = false, float minDistance = 0,
            bool autoExpand = false, Func<Vector3, bool> posChecker = null,
            int ringSpace = 0, int circleSpace = 0, bool checkNavMesh = true)
        {
            // Negative minimum distances are clamped to 0; an empty or inverted search range
            // returns the centre unchanged without checking it.
            minDistance = Mathf.Max(0, minDistance);
            if (maxDistance <= 0 || minDistance >= maxDistance)
            {
                Log.WarnFormat(
                    "FindValidPos failed, maxDistance <= 0 or minDistance >= maxDistance, pos={0}, maxDistance={1}, occupyRadius={2}, seaAreaFlag={3}, random={4}, minDistance={5}",
                    pos, maxDistance, occupyRadius, seaAreaFlag, random, minDistance);
                return pos;
            }

            // Footprints smaller than 0.5 are raised to 0.5 before searching.
            occupyRadius = Mathf.Max(.5f, occupyRadius);

            long startTime = TimeUtility.FastTime;
            int searchTimes = 0;
            bool isTimeout = false;

            // Candidates come from the enumerator in its own order; the first one passing both the
            // placement test and the optional caller check is returned.
            foreach (var res in MapUtils.EnumeratePosAround(pos, maxDistance, occupyRadius, ringSpace, circleSpace,
                         random, minDistance))
            {
                searchTimes += 1;

                if (CanPlaceOccupant(res, occupyRadius, seaAreaFlag, checkNavMesh))
                {
                    if (posChecker == null || posChecker(res))
                    {
                        return res;
                    }
                }

                // The budget is checked after each candidate, so a single slow check can run past
                // it. A timeout also blocks the auto-expand retry below.
                if (TimeUtility.FastTime - startTime > 20) // 20ms
                {
                    isTimeout = true;
                    Log.InfoFormat(
                        "FindValidPos timeout, searchTimes={0}, pos={1}, maxDistance={2}, occupyRadius={3}, seaAreaFlag={4}, random={5}, minDistance={6}",
                        searchTimes, pos, maxDistance, occupyRadius, seaAreaFlag, random, minDistance);
                    break;
                }
            }

            // The retry searches the ring from maxDistance to twice maxDistance with autoExpand
            // off, so expansion happens at most once. It also always checks the navmesh. Example:
            // maxDistance 10 retries over 10..20.
            if (!isTimeout && autoExpand)
            {
                return FindValidPos(pos, maxDistance * 2, occupyRadius,
                    seaAreaFlag, random, maxDistance,
                    false, posChecker, ringSpace, circleSpace, true);
            }

            // The fallback point is not checked for occupants or sea area; it comes only from the
            // navmesh sampler within maxDistance.
            var result = GetSystem<NavSystem>().FindRandomPosInCircle(pos, maxDistance, seaAreaFlag);
            Log.InfoFormat("FindValidPos failed, return random pos: {0}, findCenter={1}, findRadius={2}, occupyRadius={3}, seaAreaFlag={4}", result,
                pos, maxDistance, occupyRadius, seaAreaFlag);
            return result;
        }

        /// <summary>
        /// 获得一定区域内的占地物
        /// </summary>
        /// <param name="unitType">Unit类型, see <see cref="GameCommon.UnitType"/> </param>
        /// <param name="pos"></param>
        /// <param name="areaRange"></param>
        /// <param name="occupants"></param>
        public void GetSurroundingOccupants(int unitType, Vector3 pos, int areaRange, HashSet<int> ignoreOccupantIDs,
            List<Occupant> occupants)
        {
            mOccupantManager.GetSurroundingOccupants(unitType, pos, areaRange, ignoreOccupantIDs, occupants);
        }

        /// <summary>
        /// 判断一个占地物是否有重叠的占地物
        /// </summary>
        /// <param name="occupantID"></param>
        /// <returns></returns>
        public bool HasOverlappedOccupant(int occupantID)
        {
            return mOccupantManager.HasOverlappedOccupant(occupantID);
        }

        // 返回距离最近的出生点区域的中心
        public Vector3 FindNearestBornArea(Vector3 pos, alteria.SeaAreaFlag seaAreaFlag)
        {
            return mBornAreaManager.FindNearestBornArea(pos, seaAreaFlag);
                    
        }

        // 枚举一定范围内的Unit
        public IEnumerable<Occupant> EnumerateSurroundingOccupants(int unitType, Vector3 pos, int distance)
        {
            return mOccupantManager.EnumerateSurroundingOccupants(unitType, pos, distance);
        }

        // 枚举周围同一类型的
        public IEnumerable<Occupant> EnumerateSurroundingOccupantsByTypeId(int typeID, Vector3 pos, int distance)
        {
            return mOccupantManager.EnumerateSurroundingOccupantsByTypeId(typeID, pos, distance);
        }

        public bool QuerySeaArea(Vector3 pos, out alteria.SeaAreaFlag seaArea)
        {
            return mSeaAreaQuerier.QuerySeaArea(pos, out seaArea);
        }

        public bool QuerySeaArea(Vector3 center, float radius, out alteria.SeaAreaFlag seaArea)
        {
            return mSeaAreaQuerier.QuerySeaArea(center, radius, out seaArea);
        }

        public alteria.SeaAreaFlag QueryCrossSeaArea(Vector3 center, float radius)
        {
            return mSeaAreaQuerier.QueryCrossSeaArea(center, radius);
        }

        public bool IsCircleInSeaArea(Vector3 center, float radius, alteria.SeaAreaFlag seaAreaFlag)
        {
            return mSeaAreaQuerier.IsCircleInSeaArea(center, radius, seaAreaFlag);
        }

        public bool IsPosInSeaArea(Vector3 pos, alteria.SeaAreaFlag seaAreaFlag)
        {
            return mSeaAreaQuerier.IsPosInSeaArea(pos, seaAreaFlag);
        }

        public bool IsCircleInAnyBornArea(Vector3 center, float radius)
        {
            return mBornAreaManager.IsCircleInAnyBornArea(center, radius);
        }

        protected override async System.Threading.Tasks.Task<bool> InitFromData()
        {
            if (await base.InitFromData() == false)
            {
                return false;
            }

            mBornAreaManager = new BornAreaManager();
            mOccupantManager = new OccupantManager();

            // Integer division, so an odd map size loses half a unit.
            mHalfMapSize = Scene.MapSize / 2;

            mSeaAreaQuerier = new SeaAreaQuerier(Scene.SceneConfigData);

            var bornPointConfigData = DataImportTool.GetSceneData<BornPointConfig>(Scene.SceneConfig.SceneName);
            // A scene with no born points fails init.
            if (bornPointConfigData.Count == 0)
            {
                Logger.Error("LocationSystem InitFromData error: no born point");
                return false;
            }

            // The HQ footprint radius comes from the city unit config and sizes the born area
            // regions.
            var mHQRegionRadius = GameCommon.Cfg.CUnitConfigCity.I(1101).OccupyRadius;
            mBornAreaManager.Init(CheckBornAreaPosition, bornPointConfigData, mHQRegionRadius,
                GameCommon.Cfg.CConstCfg.Instance.HQPriorityBornArea);
            return true;
        }

        /// <summary>
        /// Adapter for the born area manager; it uses the default navmesh check.
        /// </summary>
        private bool CheckBornAreaPosition(alteria.SeaAreaFlag seaAreaFlag, Vector3 pos, int radius)
        {
            return CanPlaceOccupant(pos, radius, seaAreaFlag);
        }

    }
}
