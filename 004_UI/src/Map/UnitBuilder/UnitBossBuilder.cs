/*
 * Builds boss units, taking their config from the monster table and listing the battle, movement,
 * skill and selection components a boss carries; the base class sorts this list once and caches
 * it.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitBossBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.BOSS;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
           // There is no BuildingType check: any id is looked up in the monster table as is, the
           // same table the monster, rally monster and union pirate builders use.
           return CUnitConfigMonster.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<BattleStateComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<BossComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<SkillComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ObstacleComp>();
        }
    }
}
