namespace GameCommon
{
    /// <summary>
    /// A shop's RefreshType (CShopCfg); ShopConst numbers the timed types 1 to 4, and the code
    /// gives Unlock no value, so it follows them.
    /// </summary>
    public enum ShopRefreshType
    {
        Unlock = 5,
    }
}
