namespace Logic
{
    /// <summary>
    /// Clock ids that screens hand to ClockManager.GetNextFireTime as ints (the command room's
    /// intelligence refresh). The code gives no values and nothing declares a counterpart.
    /// </summary>
    public enum TimerFireType
    {
        OnIntelligenceRefresh = 1,
    }
}
