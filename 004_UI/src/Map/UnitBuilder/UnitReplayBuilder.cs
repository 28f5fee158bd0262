/*
 * Builds battle report replay units, whose config may come from the union ship, troop or monster
 * table, and whose components replace the selection and target parts with ReplayPerformComp and
 * ReplayComp.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    /// <summary>
    /// 战报回放Unit
    /// </summary>
    public sealed class UnitReplayBuilder : UnitBuilderBase
    {

        public override int UnitType()
        {
            return CUnitType.REPLAY;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            // Lookup order matters: ids below 100 found in the union ship table win, then the
            // troop table, then the monster table. Id 50 present in both the union ship and troop
            // tables gives the ship config; id 150 skips the ship check.
            if (typeid < 100 && CUnionShipLevel.ContainsKey(typeid)) //联盟飞艇配置
                return CUnionShipLevel.I(typeid);
            if (CUnitConfigTroop.ContainsKey(typeid)) //部队配置
                return CUnitConfigTroop.I(typeid);

            return CUnitConfigMonster.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<ReplayPerformComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<SkillComp>();
            RegisterCompType<ReplayComp>();
        }
    }
}
