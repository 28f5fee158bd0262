namespace GameCommon.Const
{
    /// <summary>
    /// Pack types (CPackCfg.PackType) that the code names as an enum; the value is
    /// GiftConst.PACK_TYPE_WEEK_PREFERENCE, the weekly pack priced through CPackWeek.
    /// </summary>
    public enum EPackType
    {
        WeekPack = 17,
    }
}
