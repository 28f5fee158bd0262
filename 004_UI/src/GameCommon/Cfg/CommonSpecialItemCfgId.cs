namespace GameCommon.Cfg
{
    /// <summary>
    /// Item config ids the client points at by name. The code gives no values, so they are
    /// numbered in order.
    /// </summary>
    public enum CommonSpecialItemCfgId
    {
        ReplenishAltar = 1,
    }
}
