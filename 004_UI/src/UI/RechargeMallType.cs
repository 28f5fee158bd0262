namespace UI
{
    /// <summary>
    /// Store kinds for UIRechargeData.mallType that UIBlackMarketAutoIdentifyBtn names as an enum.
    /// The code gives Privilege no value and GiftConst's MALL_TYPE_ numbers have no privilege store,
    /// so it takes the next free one after them.
    /// </summary>
    public enum RechargeMallType
    {
        Privilege = 9,
    }
}
