using GameCommon;
using GameCommon.Cfg;

namespace Logic
{
    /// <summary>
    /// 礼包元数据查询 —— 新手引导 e4 使用
    /// </summary>
    public interface IGiftMeta
    {
        /// <summary>检查礼包是否可以推送（未过期 + 未触发过）</summary>
        ErrorCode CheckGiftPushEligibility(int cfgID, long startTime = -1);

        /// <summary>礼包是否已触发过</summary>
        bool CheckAlreadyTriggered(int cfgID);

        /// <summary>注册每日在线时长事件</summary>
        void RegisterDailyOnlineTimeEvent(int dailyOnlineTime);

        /// <summary>获取礼包结束时间</summary>
        long GetGiftEndTime(int cfgID, long startTime);

        /// <summary>是否已经买过某个礼包</summary>
        bool CheckAlreadyBuyGift(int cfgID);

        /// <summary>功能是否解锁</summary>
        bool CheckFunctionUnlock(int functionID);

        /// <summary>是否获得英雄</summary>
        bool CheckObtainHero(int heroCfgID);

        /// <summary>是否解锁图纸</summary>
        bool CheckUnlockBlueprint(int blueprintCfgID);

        /// <summary>英雄是否达到星级要求</summary>
        bool CheckHeroStarUp(int heroCfgID, int starStep, int starLevel);

        /// <summary>是否完成科技</summary>
        bool CheckFinishTech(int cfgID);
    }
}
