/*
 * Builds ordinary monster units with configs from the monster table, used without any filter, and
 * the full mobile combat component set; UnitRallyMonsterBuilder registers exactly the same
 * component types.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitMonsterBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.MONSTER;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            return CUnitConfigMonster.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BattleStateComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<MonsterComp>();
            // UnitHelper.GetTargetPower reads MaxCombatPower from this component for monsters, so
            // dropping it breaks that lookup.
            RegisterCompType<NumericComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<SkillComp>();
        }
    }
}
