namespace GameCommon.Numeric
{
    /// <summary>
    /// CPropertyCfg.ValType as the UI names it; the code gives no values.
    /// </summary>
    public enum NumericValType
    {
        Percent = 1,
    }
}
