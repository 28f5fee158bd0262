/*
 * Builds activity-top units: it names their unit type, fetches their config from the city building
 * table, and lists the components each such unit gets.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitActivityTopBuilder : UnitBuilderBase
    {

        public override int UnitType()
        {
            return CUnitType.ACTIVITY_TOP;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid) {
            var config = CUnitConfigCity.I(typeid);
            // The city table is shared by many building kinds, so an id whose BuildingType is not
            // activity top yields null instead of a wrong config.
            if (config.BuildingType != CUnitType.BUILDING_TYPE_ACTIVITY_TOP)
            {
                return null;
            }
            
            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<ActivityTopComp>();
            RegisterCompType<ObstacleComp>();
        }
    }
}
