namespace GameCommon.Const
{
    /// <summary>
    /// Zero means the item has no use action.
    /// </summary>
    public static class ItemUseType
    {
        public const int NOUSE = 0; // 无使用类型
        public const int AUTOUSE = 1; // 获得立即使用
        public const int CLICK_USE_SINGLE = 2; // 点击使用 单类
        public const int CLICK_USE_MORE = 3; // 点击使用 多类
        // Named by the ship equipment screens: a reward entry's itemType for equipment (it comes as an
        // item, EndowHelper's numbering) and an item UseEffect that opens equipment (ItemUseEffect's).
        public const int Equip = 1; // EndowHelper.REWARD_ITEM_TYPE_ITEM
        public const int EquipmentChest = ItemUseEffect.EffectTypeShipEquip;
    }
}
