namespace GameCommon.Cfg
{
    /// <summary>
    /// The values of CFurnitureDecorateSkinCfg.GetType. GEM_UNLOCK (1, Value[1] of item Value[0])
    /// and SHOP_UNLOCK (3, shop item Value[0]) are the cases FurnitureMeta buys and checks;
    /// the code gives no value for VIP_UNLOCK, so it takes the one between.
    /// </summary>
    public static class FurnitureSkinUnlockTypeCfg
    {
        public const int GEM_UNLOCK = 1;
        public const int VIP_UNLOCK = 2;
        public const int SHOP_UNLOCK = 3;
    }
}
