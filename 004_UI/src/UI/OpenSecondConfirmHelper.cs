using UnityEngine;

namespace UI
{
    /// <summary>
    /// Values must match logicType in CfgOpenSecondsDetail.
    /// </summary>
    public enum OpenSecondEnum    // 对应 CfgOpenSecondsDetail 的 logicType
    {
        None = 0,
        Gold = 1,        // 元宝跳转再次确认
        PrivateChatDel = 2,  // 私聊删除确认
        RallyTimeChooseIndex = 3, // 选择时间
        SpeedUp = 4,         // 一键加速二次确认
        AutoRallyInvite = 5,     // 自动邀请二次确认
        UnionInviteTransfer = 6, // 公会邀请二次转移
        NULL = None,
    }
    /// <summary>
    /// Each checked mode decides from the checkbox state whether to run a click callback before
    /// returning early.
    /// </summary>
    public enum OpenSecondVerifyType
    {
        IGNORE = 0,
        CHECKED_RETURN = 1, // 存在勾选的二次确认, 点击确认按钮时 : 如果未勾选, return 不执行后续逻辑
        CHECKED_INVOKE_BTN1_RETURN = 2,   // 存在勾选的二次确认, 点击确认按钮时 : 如果勾选, 调用 clickEvent1 并且 return 不执行后续逻辑
        CHECKED_INVOKE_BTN2_RETURN = 3, // 存在勾选的二次确认, 点击确认按钮时 : 如果未勾选, 调用 clickEvent2 并且 return 不执行后续逻辑
        NON = IGNORE,
    }
}
