/*
 * Builds wonder units from the wonder table with no filter, giving them building battle troop,
 * buff, message board and WonderComp components.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public  sealed class UnitWonderBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.WONDER;
        }

        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            // UnitHelper.GetUnitOccupyTime reads Type and OccupyTime from this same table for
            // WONDER units.
            return CUnitConfigWonder.I(typeid);
        }

        protected override void RegisterUnitCompTypes()
        {
            // 注意：每个组件类型必须都继承自同一个基类
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BuildingBattleTroopComp>();
            RegisterCompType<WonderComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<ObstacleComp>();
            RegisterCompType<BuffComp>();
            RegisterCompType<MessageBoardComp>();
        }
    }
}
