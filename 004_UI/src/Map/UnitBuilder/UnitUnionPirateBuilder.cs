/*
 * Builds union pirate units with configs from the unfiltered monster table; the components match
 * the monster set except that UnionPirateComp replaces MonsterComp.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitUnionPirateBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.UNION_PIRATE;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            // Unlike MONSTER and BOSS, UNION_PIRATE is not in GetTargetPower's list, so its target
            // power reads 0 even though NumericComp is registered.
            return CUnitConfigMonster.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BattleStateComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<UnionPirateComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<SkillComp>();
        }
    }
}
