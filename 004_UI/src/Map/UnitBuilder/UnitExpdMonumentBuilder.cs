/*
 * Builds expedition monument units from the city table, returning null for ids of other building
 * kinds, and lists their components, which include voting, buff and message board parts but no
 * selection component.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitExpdMonumentBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.EXPD_MONUMENT;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            var config = CUnitConfigCity.I(typeid);
            // For example, an id whose BuildingType is the expedition throne value gets null here,
            // while the throne builder accepts it.
            if (config.BuildingType != CUnitType.BUILDING_TYPE_EXPD_MONUMENT)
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
            RegisterCompType<NumericComp>();
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<ExpdMonumentComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<VoteComp>();
            RegisterCompType<BuffComp>();
            RegisterCompType<MessageBoardComp>();
        }
    }
}
