/*
 * Builds union ship units whose config is a union ship level entry looked up by typeid. The
 * component list mixes mobile battle parts with building ones such as shield,
 * BuildingPerformanceComp and building battle troop.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitUnionShipBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.UNION_SHIP;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            return CUnionShipLevel.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<BuildingPerformanceComp>();
            RegisterCompType<BattleStateComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<ObstacleComp>();
            // UnitToUnitFightSummary reads UnionID and LeaderTroopID from this component to fill
            // in the union and the leader troop's player and hero.
            RegisterCompType<UnionShipComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ShieldComp>();
            RegisterCompType<BuildingBattleTroopComp>();
        }
    }
}
