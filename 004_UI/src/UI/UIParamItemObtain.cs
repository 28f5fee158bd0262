using Logic;

namespace UI
{
    /// <summary>
    /// The values the item obtain screen compares a CItemObtainCfg row with. The ObtainType values
    /// are those UIItemObtain's entries number (1 item, 2 shop item, 3 function, 4 shop page); the
    /// code gives the gift and hero exchange kinds no values, so they follow its last (7). The
    /// JumpType values are the FunctionJumpType jumps that do the same work; the code gives
    /// CultivateHeroQuality and RebirthHero none, so they follow FunctionJumpType's UI jumps.
    /// </summary>
    public static class UIParamItemObtain
    {
        public const int UIItemObtainJumpType_Supply = 1;
        public const int UIItemObtainJumpType_BuyShopItem = 2;
        public const int UIItemObtainJumpType_Function = 3;
        public const int UIItemObtainJumpType_BuyShopType = 4;
        public const int UIItemObtainJumpType_SingleGift = 8;
        public const int UIItemObtainJumpType_GiftGroup = 9;
        public const int UIItemObtainJumpType_HeroExchange = 10;

        public const int FunctionJumpType_Gathering = (int)FunctionJumpType.GuideGathering;
        public const int FunctionJumpType_Tech = (int)FunctionJumpType.TechResearch;
        public const int FunctionJumpType_OnActivity = (int)FunctionJumpType.JumpActivity;
        public const int FunctionJumpType_VipItemGift = (int)FunctionJumpType.JumpBuyableVip;
        public const int FunctionType_HeroCard = (int)FunctionJumpType.HeroRecruit;
        public const int FunctionJumpType_CultivateHeroQuality = 41;
        public const int FunctionJumpType_RebirthHero = 42;
    }
}
