/*
 * Static helpers that turn map units into protocol summaries and target records, work out occupy
 * time and target power per unit type, and find the rally troops aimed at a unit. Most of them
 * branch on UnitType. Plain fields are copied straight from the Unit. Union, player and hero
 * fields come from type-specific components, and for buildings and union ships from the defending
 * leader troop, found through the scene's UnitSystem.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO;
using TGS;

namespace Map
{
    public static class UnitHelper
    {
        /// <summary>
        /// Extension method: a null unit gives null; otherwise it returns a new UnitSummary with
        /// the ID, types, position, owner ID and owner unit type copied from the unit.
        /// </summary>
        public static UnitSummary UnitToUnitSummary(this Unit unit)
        {
            if (unit == null) {
                return null;
            }
            
            return new UnitSummary()
            {
                unitID = unit.ID,
                unitType = unit.UnitType,
                typeID = unit.TypeID,
                position = new Coord { Pos3 = unit.Position },
                ownerID = unit.OwnerID,
                ownerUnitType = unit.OwnerUnitType
            };
        }

        /// <summary>
        /// Occupy time per unit type: wonders read their config, expedition monuments use a global
        /// constant, and KVK temples and expedition thrones give 0. Any other type logs an error
        /// and also returns 0.
        /// </summary>
        public static long GetUnitOccupyTime(int unitType,int typeID)
        {
            switch (unitType)
            {
                case CUnitType.WONDER:
                    CUnitConfigWonderCfg wonderCfg = CUnitConfigWonder.I(typeID);
                    // A Type 2 wonder returns -1, apart from any OccupyTime. A null config fails
                    // this test, and the next line then yields 0.
                    if (wonderCfg?.Type == 2)
                    {
                        return -1;
                    }

                    return wonderCfg?.OccupyTime ?? 0;
                case CUnitType.EXPD_MONUMENT:
                    return CConstCfg.Instance.ActvExpdWonderOccupiedTime;
                case CUnitType.KVK_TEMPLE:
                case CUnitType.EXPD_THRONE:
                    return 0;
                default:
                    D.I?.ErrorFormat("GetUnitOccupyTime BattleTypeID error UnitType:{0}",unitType);
                    return 0;
            }
        }

        /// <summary>
        /// Builds a fight summary in two passes: first the fields shared with UnitSummary, then
        /// union, player and hero from type-specific components. For union ships and building troop
        /// types, a defending leader troop id is collected; if that troop is found, it sets
        /// playerId and firstHeroCfgID.
        /// </summary>
        public static UnitFightSummary UnitToUnitFightSummary(Unit unit)
        {
            if (unit == null)
            {
                return null;
            }
            
            UnitFightSummary unitFightSummary = new UnitFightSummary()
            {
                unitID = unit.ID,
                unitType = unit.UnitType,
                typeID = unit.TypeID,
                position = new Coord { Pos3 = unit.Position },
                ownerID = unit.OwnerID,
                ownerUnitType = unit.OwnerUnitType
            };

            // Stays 0 for troops and cities, so the leader lookup below is skipped for them.
            long leaderTroopID = 0;
            switch (unit.UnitType)
            {
                case CUnitType.TROOP:
                    unitFightSummary.playerId = unit.PlayerID;
                    unitFightSummary.unionId = unit.UnionID;
                    unitFightSummary.firstHeroCfgID = unit.TroopComp.FirstHeroCfgID;
                    break;
                case CUnitType.UNION_SHIP:
                    {
                        IUnionShipComp unionShipComp = unit.UnionShipComp;
                        unitFightSummary.unionId = unionShipComp.UnionID;
                        leaderTroopID = unionShipComp.LeaderTroopID;
                        break;
                    }
                case CUnitType.CITY:
                    {
                        ICityComp cityComp = unit.CityComp;
                        unitFightSummary.unionId = cityComp.UnionID;
                        unitFightSummary.playerId = cityComp.PlayerID;
                        break;
                    }
                default:
                    // Other types get union and leader data only if they are listed in
                    // BuildingTroopTypes; everything else keeps just the common fields.
                    if (CUnitType.BuildingTroopTypes.Contains(unit.UnitType))
                    {
                        BuildingBattleTroopComp buildingBattleTroopComp = unit.GetComponent<BuildingBattleTroopComp>();
                        unitFightSummary.unionId = buildingBattleTroopComp.DefendUnionId;
                        leaderTroopID = buildingBattleTroopComp.DefendLeaderTroopID;
                    }
                    break;
            }

            // If leader troop id 12 is found in UnitSystem, its PlayerID and first hero become the
            // summary's player and hero. If the troop or UnitSystem is missing, those fields keep
            // their defaults.
            if (leaderTroopID > 0)
            {
                var unitSystem = unit.BelongScene.GetSystem<UnitSystem>();
                Unit leaderTroopUnit = unitSystem?.GetUnit(leaderTroopID);
                if (leaderTroopUnit != null)
                {
                    unitFightSummary.playerId = leaderTroopUnit.PlayerID;
                    unitFightSummary.firstHeroCfgID = leaderTroopUnit.TroopComp.FirstHeroCfgID;
                }
            }
            
            return unitFightSummary;
        }

        /// <summary>
        /// Refreshes an existing summary in place. Unlike UnitToUnitFightSummary, it never sets
        /// firstHeroCfgID, cities use unit.PlayerID and UnionID directly, and types outside the
        /// listed cases leave playerId and unionId as they were.
        /// </summary>
        public static void FillUnitFightSummary(Unit unit, UnitFightSummary fightSummary) {
            if (unit == null || fightSummary == null) {
                return;
            }

            fightSummary.unitID = unit.ID;
            fightSummary.unitType = unit.UnitType;
            fightSummary.typeID = unit.TypeID;
            fightSummary.position = new Coord() {Pos3 = unit.Position};
            fightSummary.ownerID = unit.OwnerID;
            fightSummary.ownerUnitType = unit.OwnerUnitType;
            switch (unit.UnitType) {
                case CUnitType.CITY:
                case CUnitType.TROOP:
                    fightSummary.playerId = unit.PlayerID;
                    fightSummary.unionId = unit.UnionID;
                    break;
                case CUnitType.KVK_TOWER:
                case CUnitType.KVK_TEMPLE:
                case CUnitType.WONDER:
                case CUnitType.UNION_SHIP:
                case CUnitType.EXPD_MONUMENT:
                case CUnitType.EXPD_THRONE:
                case CUnitType.EXPD_TILE: 
                {
                    // All these cases, UNION_SHIP included, read defender data from
                    // BuildingBattleTroopComp rather than from UnionShipComp.
                    var troopComp = unit.GetComponent<BuildingBattleTroopComp>();
                    // playerId is the leader troop's PlayerID, as in UnitToUnitFightSummary.
                    Unit leaderTroopUnit = unit.BelongScene.GetSystem<UnitSystem>()?.GetUnit(troopComp.DefendLeaderTroopID);
                    // A missing leader troop sets playerId to 0 here, whereas
                    // UnitToUnitFightSummary leaves it untouched.
                    fightSummary.playerId = leaderTroopUnit?.PlayerID ?? 0;
                    fightSummary.unionId = troopComp.DefendUnionId;
                }
                    break;
            }
        }

        #region 协议对象转化
        /// <summary>
        /// Shrinks a UnitSummary to the short protocol form, dropping ownerUnitType. The position
        /// goes into a new Coord, so the two summaries do not share one Coord object.
        /// </summary>
        public static UnitShortSummary UnitSummaryToShort(UnitSummary unitSummary)
        {
            if (unitSummary == null)
            {
                return null;
            }

            return new UnitShortSummary
            {
                unitID = unitSummary.unitID,
                unitType = unitSummary.unitType,
                typeID = unitSummary.typeID,
                position = new Coord { Pos3 = unitSummary.position.Pos3 },
                ownerID = unitSummary.ownerID
            };
        }
        #endregion

        /// <summary>
        /// Only the mobile combat types listed report NumericComp.MaxCombatPower; every other type,
        /// and a null unit, gives 0.
        /// </summary>
        public static long GetTargetPower(Unit unit)
        {
            if (unit == null)
            {
                return 0;
            }

            switch (unit.UnitType)
            {
                case CUnitType.MONSTER:
                case CUnitType.TROOP:
                case CUnitType.BOSS:
                case CUnitType.RALLY_MONSTER:
                case CUnitType.EXPD_MONSTER:
                    return unit.GetComponent<NumericComp>().MaxCombatPower;
            }

            return 0;
        }

        /// <summary>
        /// Fills a TargetInfoData the caller owns; a null argument or an EXPD_TP unit returns early
        /// and leaves targetInfo unchanged.
        /// </summary>
        public static void UnitToTargetInfo(Unit unit, TargetInfoData targetInfo)
        {
            if (targetInfo == null || unit == null || unit.UnitType == CUnitType.EXPD_TP)
            {
                return;
            }
            targetInfo.unitID = unit.ID;
            targetInfo.typeID = unit.TypeID;
            targetInfo.unitType = unit.UnitType;
            targetInfo.targetPos = new Vec3 { V3 = unit.Position };
            targetInfo.ownerID = unit.OwnerID;
            targetInfo.ownerUnitType = unit.OwnerUnitType;

            // Only expedition tiles set skinId, from the ship skin of their defending leader
            // troop. A leader id of 0 leaves skinId unchanged, while a troop, system or TroopComp
            // that cannot be found sets it to 0.
            if (unit.UnitType == CUnitType.EXPD_TILE) {
                long defendLeaderTroopId = unit.GetComponent<BuildingBattleTroopComp>().DefendLeaderTroopID;
                if (defendLeaderTroopId != 0) {
                    targetInfo.skinId = unit.BelongScene.GetSystem<UnitSystem>()?.GetUnit(defendLeaderTroopId)?.TroopComp?.ShipSKinId ?? 0;
                }
            }
              
            var scene = unit.BelongScene;
            targetInfo.mailbox = unit.MailBox;
            // A self-owned unit is its own owner, which avoids a lookup; if the owner is not
            // found, ownerTypeID keeps its previous value.
            Unit owner = unit.OwnerID == unit.ID ? unit : scene.GetSystem<UnitSystem>()?.GetUnit(unit.OwnerID);
            if (owner != null) {
                targetInfo.ownerTypeID = owner.TypeID;
            }
        }
        
        /// <summary>
        /// 搜索目标对应集结部队
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="unitID"></param>
        /// <returns></returns>
        public static List<Unit> FindRallyTroopByTarget(Scene scene,long unitID)
        {
            // Never returns null: a null scene or a missing UnitSystem yields an empty list. Each
            // troop unit whose TroopComp is a rally troop with TargetInfo.unitID equal to unitID
            // is added, in enumeration order.
            List<Unit> rallyTroops = new List<Unit>();
            var unitSystem = scene?.GetSystem<UnitSystem>();
            if (unitSystem == null)
            {
                return rallyTroops;
            }

            var allTroopUnits = unitSystem.GetUnitsByUnitType(CUnitType.TROOP);
            foreach (Unit unit in allTroopUnits)
            {
                TroopComp troopComp = unit.GetComponent<TroopComp>();
                if (troopComp != null && troopComp.IsRallyTroop && troopComp.TargetInfo.unitID == unitID)
                {
                    rallyTroops.Add(unit);
                }
            }
            return rallyTroops;
        }

    }
}
