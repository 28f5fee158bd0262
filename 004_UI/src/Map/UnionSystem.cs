/*
 * Tracks, per union, the set of city unit IDs and one unit ID per unit type, and uses them to
 * route union events to units. City add/remove can forward troop IDs to the union's ship, found
 * through the unit-type index. The rally capacity notice is pushed to each of the union's loaded
 * cities. Mail summaries are built from any one city's union fields.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Log = GARBEZO.D;

namespace Map
{
    public sealed class UnionSystem : SceneSystem
    {
        /// <summary>
        /// A union's entry is removed when its last city leaves, so lookups return null rather than
        /// an empty set.
        /// </summary>
        private Dictionary<long, HashSet<long>> mUnionID2CityIDs = new();
        /// <summary>
        /// Holds one unit per type; adding a second unit of the same type replaces the first.
        /// </summary>
        private Dictionary<long, Dictionary<int, long>> mUnionIDIndexUnitTypeIds = new(); // 联盟ID 几个指定类型的ID

        private long mCommonExpdTpUnitID;

        public int ExpdSeasonCfgID { get; set; } // 当前战地赛季配置ID 服务器关联起来的

        /// <summary>
        /// Duplicate city IDs are absorbed by the set. Troop IDs reach the ship only when a union
        /// ship is registered and its unit and component are loaded.
        /// </summary>
        public void AddUnionCity(long unionID, long cityID, IReadOnlyCollection<long> troopIds = null)
        {
            if (!mUnionID2CityIDs.TryGetValue(unionID, out var cities))
            {
                cities = new HashSet<long>();
                mUnionID2CityIDs.Add(unionID, cities);
            }
            cities.Add(cityID);
            if (troopIds != null && troopIds.Count > 0)
            {
                var unitId = GetUnitIDByUnionID(unionID, GameCommon.Const.CUnitType.UNION_SHIP);
                if (unitId > 0)
                {
                    var shipComp = GetSystem<UnitSystem>().GetUnit(unitId)?.GetComponent<UnionShipComp>();
                    if (shipComp == null)
                        return;
                    shipComp.OnTroopUnitEnter(troopIds);
                }
            }
        }

        public void RemoveUnionCity(long unionID, long cityID, IReadOnlyCollection<long> troopIds = null)
        {
            // If the union has no city entry, the method returns here and the troop IDs are not
            // forwarded to the ship.
            if (!mUnionID2CityIDs.TryGetValue(unionID, out var cities))
                return;
            cities.Remove(cityID);
            if (cities.Count == 0)
                mUnionID2CityIDs.Remove(unionID);

            if (troopIds != null && troopIds.Count > 0)
            {
                long unitId = GetUnitIDByUnionID(unionID, GameCommon.Const.CUnitType.UNION_SHIP);
                if (unitId > 0)
                {
                    var unionShip = GetSystem<UnitSystem>().GetUnit(unitId);
                    unionShip?.UnionShipComp.OnTroopUnitLeave(troopIds);
                }
            }
        }

        public IReadOnlyCollection<long> GetCityIDsByUnionID(long unionID)
        {
            return mUnionID2CityIDs.GetValueOrDefault(unionID);
        }

        public void AddUnionUnit(long unionID, int unitType, long unitID)
        {
            if (!mUnionIDIndexUnitTypeIds.TryGetValue(unionID, out var unitTypeIds))
            {
                unitTypeIds = new Dictionary<int, long>();
                mUnionIDIndexUnitTypeIds[unionID] = unitTypeIds;
            }

            unitTypeIds[unitType] = unitID;
        }

        /// <summary>
        /// Removes whatever unit is stored for the type and drops the union once it has no types
        /// left.
        /// </summary>
        public void RemoveUnionUnit(long unionID, int unitType, long unitID)
        {
            if (!mUnionIDIndexUnitTypeIds.TryGetValue(unionID, out var unitTypeIds))
                return;
            unitTypeIds.Remove(unitType);
            if (unitTypeIds.Count == 0)
                mUnionIDIndexUnitTypeIds.Remove(unionID);
        }

        // 获得联盟的指定类型的 Unit
        public long GetUnitIDByUnionID(long unionID, int unitType)
        {
            // 0 means no unit of that type is registered for the union.
            if (!mUnionIDIndexUnitTypeIds.TryGetValue(unionID, out var unitTypeIds))
                return 0;
            return unitTypeIds.GetValueOrDefault(unitType);
        }

        [MsgHandler(MsgScopeType.Scene, false)]
        private void OnUpdateRallyMemberCapacityNtf(alteria.UpdateRallyMemberCapacityNtf ntf)
        {
            long unionID = ntf.unionID;
            var cities = mUnionID2CityIDs.GetValueOrDefault(unionID);
            if (cities == null)
                return;
            var unitSystem = GetSystem<UnitSystem>();
            foreach (var cityID in cities)
            {
                var cityUnit = unitSystem.GetUnit(cityID);
                if (cityUnit == null)
                    continue;
                if (cityUnit.UnionID != unionID)
                {
                    Log.ErrorFormat("City {0} is not belong to union {1}", cityID, unionID);
                    continue;
                }
                cityUnit.GetComponent<CityComp>().UpdateRallyMemberCapacity(ntf.memberCapacity);
            }
        }

        // 获取联盟的MailSummaryUnionInfo
        public alteria.MailSummaryUnionInfo GetUnionMailSummaryUnionInfo(long unionID)
        {
            // Takes whichever city the set yields first; with no city or no loaded city component,
            // the result carries only the union ID.
            var cityID = mUnionID2CityIDs.GetValueOrDefault(unionID)?.FirstOrDefault() ?? 0;
            var mailSummaryUnionInfo = new alteria.MailSummaryUnionInfo
            {
                unionID = unionID
            };
            if (cityID == 0)
                return mailSummaryUnionInfo;
            var cityComp = GetSystem<UnitSystem>().GetUnit(cityID)?.GetComponent<CityComp>();
            if (cityComp == null)
                return mailSummaryUnionInfo;
            mailSummaryUnionInfo.unionID = unionID;
            mailSummaryUnionInfo.unionNickName = cityComp.UnionNickName;
            mailSummaryUnionInfo.unionName = cityComp.UnionName;
            mailSummaryUnionInfo.unionFlag = cityComp.UnionFlag;
            return mailSummaryUnionInfo;
        }
    }
}
