namespace GameCommon.Const
{
    /// <summary>
    /// How a pack's trigger delay (PackCfg.TriggerDelayType) moves its open window: to the next
    /// server day's 0:00 after the delay, or by the delay itself; the values are those of
    /// GiftConst.GIFT_TRIGGER_DELAY_TYPE_UTC and GIFT_TRIGGER_DELAY_TYPE_OFFSET.
    /// </summary>
    public enum PackTriggerDelayType
    {
        PackTriggerDelayTypeDailyReset = 1,
        PackTriggerDelayTypeImmediately = 2,
    }
}
