namespace GameCommon.Numeric
{
    /// <summary>
    /// The special-type field of NumericUtils.NewNumericTypeID for per-soldier-type numerics;
    /// 2 as SoldierEquipMeta and HeroData build the soldier attack and defence ids.
    /// </summary>
    public enum NumericAbsType
    {
        NEW_NUMERIC_1 = 2,
    }
}
