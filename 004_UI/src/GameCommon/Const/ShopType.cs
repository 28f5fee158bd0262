namespace GameCommon.Const
{
    /// <summary>
    /// A shop group's ShopType (CShopGroupCfg), compared as an int; Arena is
    /// ShopConst.SHOP_TYPE_ARENA.
    /// </summary>
    public static class ShopType
    {
        public const int Arena = 8;
    }
}
