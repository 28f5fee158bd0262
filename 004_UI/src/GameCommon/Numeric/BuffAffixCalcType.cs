namespace GameCommon.Numeric
{
    /// <summary>
    /// A buff template's AffixCalcType as the UI names it; the values are NumericConstType's
    /// PctType (shown as a percentage) and FinalPctType (shown as a multiplier).
    /// </summary>
    public enum BuffAffixCalcType
    {
        Times = NumericConstType.PctType,
        FinalPercentage = NumericConstType.FinalPctType,
    }
}
