namespace GameCommon.Const
{
    /// <summary>
    /// Store kinds for UIRechargeData.mallType, as GiftConst numbers them (MALL_TYPE_*).
    /// </summary>
    public static class MallType
    {
        public const int Diamond = 1; // GiftConst.MALL_TYPE_RECHARGE
        public const int Treat = 7; // GiftConst.MALL_TYPE_CURE
    }
}
