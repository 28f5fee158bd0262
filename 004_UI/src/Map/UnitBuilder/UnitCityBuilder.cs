/*
 * Builds player city units from the city table, rejecting ids whose BuildingType is not a city,
 * and lists their components, including shield, buff and building battle troop parts.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitCityBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.CITY;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            // A mismatched BuildingType yields null rather than another building's config, so this
            // builder gives no config for that id.
            if (config.BuildingType != CUnitType.BUILDING_TYPE_CITY)
            {
                return null;
            }
            
            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<CrossComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BuffComp>();
            RegisterCompType<CityComp>();
            RegisterCompType<ShieldComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<ObstacleComp>();
        }
    }
}
