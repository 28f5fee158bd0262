namespace GameCommon
{
    /// <summary>
    /// The itemType of a reward entry under the names these callers give; see Endow.EndowItemType.
    /// </summary>
    public enum EndowType
    {
        Item = Endow.EndowItemType.Item,
        EndowItemTypeItem = Item,
    }
}
