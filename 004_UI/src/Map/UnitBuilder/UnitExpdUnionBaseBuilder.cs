/*
 * Builds expedition union base units from the city table, returning null unless BuildingType is
 * the union base value. These units carry only timer, display, obstacle and ExpdUnionBaseComp, so
 * they have no battle or selection parts.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitExpdUnionBaseBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.EXPD_UNION_BASE;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_EXPD_UNION_BASE)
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
            RegisterCompType<ObstacleComp>();
            RegisterCompType<ExpdUnionBaseComp>();
        }
    }
}
