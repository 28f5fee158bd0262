namespace GameCommon.Endow
{
    /// <summary>
    /// Award kinds (IIDVal.Typ) that UIBubbleTip switches on. Blueprints take EndowItemType's id,
    /// ship and hero equipment StorageConst's item types (17 and 19, the kinds ItemUnitView shows
    /// them under). The code gives badges, brands and gems no value, so they follow the last
    /// StorageConst item type (23).
    /// </summary>
    public static class EAwardTyp
    {
        public const int EAT_HERO_FORMULA = (int)EndowItemType.Blueprints;
        public const int EAT_SHIP_EQUIP = GameCommon.Const.StorageConst.ITEM_TYPE_SHIP_EQUIP;
        public const int EAT_HERO_EQUIP = GameCommon.Const.StorageConst.ITEM_TYPE_HERO_EQUIP;
        public const int EAT_HERO_BADGE = 24;
        public const int EAT_HERO_BRAND = 25;
        public const int EAT_GEM = 26;
    }
}
