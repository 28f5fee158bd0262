namespace GameCommon.Numeric
{
    /// <summary>
    /// The calculation kind that NumericUtils.GetNewNumericType puts in a numeric type's last
    /// digit; the values are those of NumericConstType.
    /// </summary>
    public enum NumericCalcType
    {
        ABS = NumericConstType.AbsType,
        PCT = NumericConstType.PctType,
        SET = NumericConstType.SetType,
        FINALPCT = NumericConstType.FinalPctType,
        MAX_LIMIT = NumericConstType.MaxLimitAddType,
        // The additive kinds under the names the troop formulas use.
        OLD_PLUS_ABS = NumericConstType.AbsType,
        OLD_PLUS_PERCENT = NumericConstType.PctType,
    }
}
