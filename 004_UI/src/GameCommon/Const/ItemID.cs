namespace GameCommon.Const
{
    /// <summary>
    /// Item config ids that the metas name; the values are the ids their windows use.
    /// </summary>
    public enum ItemID
    {
        Starfish = 13000, // the item UIStarFish trades
    }
}
