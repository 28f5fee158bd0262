/*
 * Builds observer units from the city table, accepting only the BUILDING_TYPE_VIEW kind. It
 * registers no components, so GetUnitCompTypes returns an empty cached list.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public class UnitObserverBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.OBSERVER;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_VIEW)
            {
                return null;
            }
            
            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
        }
    }
}
