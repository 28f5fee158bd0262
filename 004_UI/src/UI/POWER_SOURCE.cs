namespace UI
{
    /// <summary>
    /// The power sources as UIPowerUpMain names them (UpdateSourcePowerCapNtf.type, CPowerUpMain ids).
    /// POWER_SOURCE_MIN is the 0 that NumericMeta fires after a batch update; TOTAL and the bound take
    /// GameCommon.Const.PowerCapSourceType's values (Total 1; its sources end at MemorialCard 14, so the
    /// code gives BATTLEFORTRESS no value and it follows them).
    /// </summary>
    public enum POWER_SOURCE
    {
        POWER_SOURCE_MIN = 0,
        TOTAL = 1,
        BATTLEFORTRESS = 15,
    }
}
