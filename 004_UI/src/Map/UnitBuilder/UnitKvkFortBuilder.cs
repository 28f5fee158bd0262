/*
 * Builds units of unit type KVK_TEMPLE from the city table, returning null unless BuildingType is
 * the KVK temple value. Their components combine KvkActivityComp and KvkTempleComp with building
 * battle troop, buff and selection parts.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitKvkFortBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            // UnitHelper gives KVK_TEMPLE an occupy time of 0 and fills its fight summary from
            // BuildingBattleTroopComp.
            return CUnitType.KVK_TEMPLE;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_KVK_TEMPLE)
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
            RegisterCompType<KvkActivityComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<KvkTempleComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<BuffComp>();
        }
    }
}
