namespace GameCommon.Const
{
    /// <summary>
    /// A shop group's ShopType (CShopGroupCfg), compared as an int; Arena is
    /// ShopConst.SHOP_TYPE_ARENA.
    /// </summary>
    public static class ShopType
    {
        public const int Arena = 8;
        // The shop show kinds (CShopCfg.ShowType) ShopUtils compares: the arena shop shows under its
        // group's type; the code gives the normal one no value.
        public const int PvpStore = Arena;
        public const int NomalStore = 1;
    }
}
