/*
 * Builds player troop units from the unfiltered troop table, with the mobile combat components
 * plus TroopComp.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitTroopBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.TROOP;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            return CUnitConfigTroop.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<BattleStateComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<NumericComp>();
            // UnitHelper reads first hero, rally flag, target and ship skin data from TroopComp on
            // troop units.
            RegisterCompType<TroopComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<SkillComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<ObstacleComp>();
        }
    }
}
