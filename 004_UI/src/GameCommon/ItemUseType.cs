namespace GameCommon
{
    /// <summary>
    /// An item's UseEffect as the shop checks name it; the values are ItemUseEffect's for the same
    /// effects. The code gives SeaUnLockSkin no value, so it follows ItemUseEffect's last.
    /// </summary>
    public enum ItemUseType
    {
        GainWaggon = Const.ItemUseEffect.EffectTypeShipSkin,
        FurnitureUnlock = Const.ItemUseEffect.EffectTypeFurniture,
        GainClothing = Const.ItemUseEffect.EffectTypeSkin,
        BuyFurnitureSkin = Const.ItemUseEffect.EffectTypeFurnitureDecorateSkin,
        BuyFurnitureSkinColor = Const.ItemUseEffect.EffectTypeFurnitureSkin,
        GainHeroSkin = Const.ItemUseEffect.EffectTypeHeroSkin,
        SeaUnLockSkin = 30,
    }
}
