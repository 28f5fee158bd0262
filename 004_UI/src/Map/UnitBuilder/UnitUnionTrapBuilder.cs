/*
 * Builds union trap units from the city table, accepting only ids whose BuildingType equals
 * CCityBuildingType.UNIONTrap, and gives them display, selection, performance, obstacle and
 * UnionTrapComp components.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitUnionTrapBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.UNION_TRAP;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            // Unlike the other city-table builders, this compares against an enum cast to int
            // rather than a CUnitType constant.
            if (config.BuildingType != (int) CCityBuildingType.UNIONTrap)
            {
                return null;
            }
            
            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BuildingPerformanceComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<UnionTrapComp>();
        }
    }
}
