namespace GameCommon.Gift
{
    // The pack trigger numbers the conditions register under (CPackCfg's trigger type). Only the
    // names are read, so they are numbered in order.
    public enum GiftTriggerType
    {
        BuyGift = 1,
        FinishTech = 2,
        FunctionUnlock = 3,
        GainHero = 4,
        HeroStarUp = 5,
        Level = 6,
        OfflineTime = 7,
        OnlineTime = 8,
        PackTask = 9,
        TimePoint = 10,
    }

    // Trigger numbers that the conditions give as plain ints.
    public static class GiftTriggerConditionType
    {
        public const int UNLOCK_BLUEPRINTS = 11;
    }
}
