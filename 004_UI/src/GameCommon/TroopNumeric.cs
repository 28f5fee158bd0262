using GameCommon.Numeric;

namespace GameCommon
{
    /// <summary>
    /// Troop affix keys by name; PowerCap is each team's hero power cap (NumericConst's).
    /// </summary>
    public enum TroopNumeric
    {
        PowerCap = NumericConst.POWER_CAP_AFFIX_ID,
    }
}
