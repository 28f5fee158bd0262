using System;
using GameCommon;

namespace GameEvent
{
    /// <summary>
    /// The event types shared by the client's event tables (TEventType, TEventTypeMap derive from
    /// it): the UI framework's own events and the few game events that no table declares.
    /// </summary>
    public class TEventTypeCCommon
    {
        // (Type uiType) before a screen is shown
        public static readonly EventType<Type> ShowUIBefore = new EventType<Type>(nameof(ShowUIBefore));

        // (Type uiType) a screen was shown
        public static readonly EventType<Type> ShowUI = new EventType<Type>(nameof(ShowUI));

        // (Type uiType) a screen was hidden
        public static readonly EventType<Type> HideUI = new EventType<Type>(nameof(HideUI));

        // (UIOperateAuthority oldValue, UIOperateAuthority newValue)
        public static readonly EventType<UI.UIOperateAuthority, UI.UIOperateAuthority> UIOperateAuthorityChanged =
            new EventType<UI.UIOperateAuthority, UI.UIOperateAuthority>(nameof(UIOperateAuthorityChanged));

        // (bool hasFocus)
        public static readonly EventType<bool> ApplicationFocus = new EventType<bool>(nameof(ApplicationFocus));

        // (bool pauseStatus)
        public static readonly EventType<bool> ApplicationPause = new EventType<bool>(nameof(ApplicationPause));

        // the customer-service chat's unread count changed
        public static readonly EventType AICSUnreadMessageCount = new EventType(nameof(AICSUnreadMessageCount));

        public static readonly EventType ActivityDiamondRebateReceiveReward = new EventType(nameof(ActivityDiamondRebateReceiveReward));

        // (long activityId)
        public static readonly EventType<long> ActivityDiamondRebateTotalCostDiamondUpdate = new EventType<long>(nameof(ActivityDiamondRebateTotalCostDiamondUpdate));

        // (int taskID)
        public static readonly EventType<int> FinishGuideTask = new EventType<int>(nameof(FinishGuideTask));

        // (Vector3 targetPos)
        public static readonly EventType<UnityEngine.Vector3> PlayPackTipAnimSetTargetPos = new EventType<UnityEngine.Vector3>(nameof(PlayPackTipAnimSetTargetPos));

        // (int groupId)
        public static readonly EventType<int> RefreshRedPointGroupActivity = new EventType<int>(nameof(RefreshRedPointGroupActivity));

        // (int count, ErrorCode code)
        public static readonly EventType<int, ErrorCode> StarfishBuy = new EventType<int, ErrorCode>(nameof(StarfishBuy));

        // (long playerID, int count, ErrorCode code)
        public static readonly EventType<long, int, ErrorCode> StarfishSell = new EventType<long, int, ErrorCode>(nameof(StarfishSell));

        public static readonly EventType StarfishNpcInfoChanged = new EventType(nameof(StarfishNpcInfoChanged));

        // (long giftID)
        public static readonly EventType<long> UpdatePackGift = new EventType<long>(nameof(UpdatePackGift));
    }
}
