namespace GameCommon.Numeric
{
    /// <summary>
    /// The special-type field of NumericUtils.NewNumericTypeID for numerics split by soldier type;
    /// 2 as SoldierConst builds the per-target-type damage ids.
    /// </summary>
    public enum NumericSubType
    {
        SubTypeCount = 2,
    }
}
