namespace GameCommon.Endow
{
    /// <summary>
    /// The itemType of a reward entry (EndowItemData), numbered as EndowHelper's
    /// REWARD_ITEM_TYPE_ITEM, _BLUEPRINT and _SUB_GIFT, under the names its callers give.
    /// </summary>
    public enum EndowItemType
    {
        Item = 1,
        Blueprints = 2,
        Reward = 3,
        ITEMTYPE_ITEM = Item,
    }
}
