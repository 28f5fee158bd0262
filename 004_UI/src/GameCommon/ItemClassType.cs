namespace GameCommon
{
    /// <summary>
    /// An item's Type (CItemCfg) as the item obtain code names it; ItemTreasure is
    /// StorageConst.ITEM_TYPE_CHEST.
    /// </summary>
    public enum ItemClassType
    {
        ItemTreasure = Const.StorageConst.ITEM_TYPE_CHEST,
    }
}
