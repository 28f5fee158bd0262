/*
 * Builds KVK tower units from the city table, returning null unless BuildingType is the KVK tower
 * value. Their components include BattleStateComp and KvkTowerComp, plus building battle troop and
 * buff parts.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitKvkTowerBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.KVK_TOWER;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_KVK_TOWER)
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
            RegisterCompType<BattleStateComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<ObstacleComp>();
            // FillUnitFightSummary reads the defending union and the defending leader troop for
            // KVK_TOWER from this component, so it has to stay registered.
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<KvkTowerComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<BuffComp>();
        }
    }
}
