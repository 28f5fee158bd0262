/*
 * Builds expedition tile units from the city table, returning null for other building kinds. Tiles
 * get only timer, tile, numeric, building battle troop and target components, with no display or
 * obstacle part.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitExpdTileBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.EXPD_TILE;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_EXPD_TILE)
            {
                return null;
            }
            
            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<ExpdTileComp>();
            RegisterCompType<NumericComp>();
            // UnitHelper reads DefendLeaderTroopID from this component for tiles when it fills
            // target info and fight summaries.
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<TroopTargetsComp>();
        }
    }
}
