namespace Logic
{
    /// <summary>
    /// Clock ids of the daily, weekly and monthly rollovers, as BasicMeta hands them to
    /// ClockManager.GetNextFireTime. The code gives no values and nothing declares a counterpart;
    /// they are distinct, in order.
    /// </summary>
    public static class TIMER_TYPE
    {
        public const int EveryDay = 1;
        public const int EveryWeek = 2;
        public const int EveryMonth = 3;
    }
}
