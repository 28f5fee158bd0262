namespace UI
{
    /// <summary>
    /// The power sources as UIPowerUpMain names them (UpdateSourcePowerCapNtf.type, CPowerUpMain ids),
    /// on GameCommon.Const.PowerCapSourceType's values: POWER_SOURCE_MIN is its None, the 0 that
    /// NumericMeta fires after a batch update; TOTAL its Total; the code gives BATTLEFORTRESS, the
    /// bound of the source list, no value of its own, so it is the bound after the last source, Max.
    /// </summary>
    public enum POWER_SOURCE
    {
        POWER_SOURCE_MIN = (int)GameCommon.Const.PowerCapSourceType.None,
        TOTAL = (int)GameCommon.Const.PowerCapSourceType.Total,
        BATTLEFORTRESS = (int)GameCommon.Const.PowerCapSourceType.Max,
    }
}
