/*
 * Static event keys for map notifications: a unit removed by its long ID, a move-state change that
 * carries the move data and two states, and sets of unit IDs that enter or leave view. Each key is
 * built from its own field name and false.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Map;

namespace GameEvent
{
    public class TEventTypeMap : TEventTypeCCommon
    {
        //从map servre收到移除单位通知
        public static readonly EventType<long> OnUnitDieEvent = new EventType<long>(nameof(OnUnitDieEvent), false);

        //角色的移动状态改变了
        public static readonly EventType<MoveData, MoveState, MoveState> OnMoveStateChanged = new EventType<MoveData, MoveState, MoveState>(nameof(OnMoveStateChanged), false);

        //收到进入视野的单位列表
        public static readonly EventType<HashSet<long>> OnUnitsEnterAOIEvent = new EventType<HashSet<long>>(nameof(OnUnitsEnterAOIEvent), false);

        //收到离开视野的单位列表
        public static readonly EventType<HashSet<long>> OnUnitsLeaveAOIEvent = new EventType<HashSet<long>>(nameof(OnUnitsLeaveAOIEvent), false);
    }
}
