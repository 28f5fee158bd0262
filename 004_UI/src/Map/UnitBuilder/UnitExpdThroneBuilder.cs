/*
 * Builds expedition throne units from the city table, returning null unless BuildingType is the
 * expedition throne value, and lists their components, which reuse KvkActivityComp alongside
 * ExpdThroneComp.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitExpdThroneBuilder: UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.EXPD_THRONE;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            if (config.BuildingType != CUnitType.BUILDING_TYPE_EXPD_THRONE)
            {
                return null;
            }
            
            return config;
        }

        /// <summary>
        /// No SelectComp is registered, unlike the KVK fort and tower builders; the base class
        /// sorts and caches this list on first use.
        /// </summary>
        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<KvkActivityComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ExpdThroneComp>();
            RegisterCompType<BuffComp>();
            RegisterCompType<MessageBoardComp>();
        }
    }
}
