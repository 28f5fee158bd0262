/*
 * Builds gathering circle units. Unlike most builders, its config comes from GatheringCircleConfig
 * with no BuildingType filter, and its components pair ExploreComp with selection, target and
 * obstacle parts.
 */
using Extend;
using GameCommon;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitGatheringCircleBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.GATHERING_CIRCLE;
        }

        public override GameCommon.Cfg.IUnitConfigBase GetUnitConfig(int typeid)
        {
            return GatheringCircleConfig.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<ExploreComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ObstacleComp>();
        }
    }
}
