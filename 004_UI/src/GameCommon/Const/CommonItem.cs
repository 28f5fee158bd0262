namespace GameCommon.Const
{
    /// <summary>
    /// Item ids that UIBlackMarket names as an enum; the identify box is BlackMarketConst's box,
    /// the item that UIBlackMarketIdentify and BlackMarketMeta consume per appraisal.
    /// </summary>
    public enum CommonItem
    {
        IdentifyBox = BlackMarketConst.BLACK_MARKET_BOX_ID,
    }
}
