using GameCommon.Const;

namespace GameCommon.Gift
{
    // The pack trigger numbers the conditions register under, by the names the conditions give;
    // the values are GiftTriggerConst's.
    public enum GiftTriggerType
    {
        TimePoint = GiftTriggerConst.TRIGGER_TYPE_TIME_POINT,
        Level = GiftTriggerConst.TRIGGER_TYPE_LEVEL,
        BuyGift = GiftTriggerConst.TRIGGER_TYPE_BUY_GIFT,
        OnlineTime = GiftTriggerConst.TRIGGER_TYPE_ONLINE_TIME,
        OfflineTime = GiftTriggerConst.TRIGGER_TYPE_OFFLINE_TIME,
        FunctionUnlock = GiftTriggerConst.TRIGGER_TYPE_FUNCTION_UNLOCK,
        GainHero = GiftTriggerConst.TRIGGER_TYPE_GAIN_HERO,
        HeroStarUp = GiftTriggerConst.TRIGGER_TYPE_HERO_STAR_UP,
        FinishTech = GiftTriggerConst.TRIGGER_TYPE_FINISH_TECH,
        PackTask = GiftTriggerConst.TRIGGER_TYPE_TASK,
    }

    // Trigger numbers that the conditions give as plain ints.
    public static class GiftTriggerConditionType
    {
        public const int UNLOCK_BLUEPRINTS = GiftTriggerConst.TRIGGER_TYPE_UNLOCK_BLUEPRINT;
    }
}
