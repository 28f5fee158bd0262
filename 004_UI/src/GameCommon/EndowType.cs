namespace GameCommon
{
    /// <summary>
    /// The itemType of a reward entry (EndowItemData), as EndowHelper numbers them
    /// (REWARD_ITEM_TYPE_ITEM = 1), under the names its callers give.
    /// </summary>
    public enum EndowType
    {
        Item = 1,
        EndowItemTypeItem = Item,
    }
}
