namespace GameCommon.Numeric
{
    /// <summary>
    /// The special type that NumericUtils.NewNumericTypeID puts in a numeric id, and that
    /// NumericWatcher keys on. The client builds and watches these ids by name only, so they are
    /// numbered in order.
    /// </summary>
    public enum NumericWatcherType
    {
        Command = 1,
        SeasonHeroNumeric = 2,
    }
}
