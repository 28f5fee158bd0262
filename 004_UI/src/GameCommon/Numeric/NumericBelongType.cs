namespace GameCommon.Numeric
{
    /// <summary>
    /// The effect type that NumericUtils.NewNumericTypeID puts at the head of a numeric id. Base is
    /// 0, the effect type the other callers give as a plain 0, and as a NumericWatcher sub-type it
    /// leaves the watched type plain.
    /// </summary>
    public enum NumericBelongType
    {
        Base = 0,
    }
}
