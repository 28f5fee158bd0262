namespace GameCommon
{
    /// <summary>
    /// An item's Type (CItemCfg) as the item screens name it, on StorageConst's ITEM_TYPE_ values:
    /// MakeTime is the speed-up kind that storage page 5 holds. The code gives Equip no value, so
    /// it follows StorageConst's last type.
    /// </summary>
    public enum ItemConfigTypeDefine
    {
        MakeTime = Const.StorageConst.ITEM_TYPE_SPEED_UP,
        QualityUpgradeItem = Const.StorageConst.ITEM_TYPE_QUALITY_UP,
        HeroLottery = Const.StorageConst.ITEM_TYPE_HERO_RECRUIT,
        TeleportCity = Const.StorageConst.ITEM_TYPE_TELEPORT,
        TeleportUnionShip = Const.StorageConst.ITEM_TYPE_TELEPORT_SHIP,
        SelectGiftPack = Const.StorageConst.ITEM_TYPE_PLAYER_SELECT_BOX,
        Equip = Const.StorageConst.ITEM_TYPE_SKILL_CD + 1,
    }
}
