namespace GameCommon.Const
{
    /// <summary>
    /// How a pack's trigger delay (PackCfg.TriggerDelayType) moves its open window: to the next
    /// server day's 0:00 after the delay, or by the delay itself. Zero is no delay type, as in the
    /// game's other protobuf enums.
    /// </summary>
    public enum PackTriggerDelayType
    {
        PackTriggerDelayTypeNone = 0,
        PackTriggerDelayTypeDailyReset = 1,
        PackTriggerDelayTypeImmediately = 2,
    }
}
