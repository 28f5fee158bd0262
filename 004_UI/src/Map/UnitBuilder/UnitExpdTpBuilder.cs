/*
 * Builds expedition TP units from the city table, returning null for other building kinds, with
 * display, obstacle, target and ExpdTpComp components.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public class UnitExpdTpBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.EXPD_TP;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_EXPD_TP)
            {
                return null;
            }
            
            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<ObstacleComp>();
            // UnitHelper.UnitToTargetInfo returns early for EXPD_TP units, so it never fills
            // target info for these.
            RegisterCompType<ExpdTpComp>();
            RegisterCompType<TroopTargetsComp>();
        }
    }
}
