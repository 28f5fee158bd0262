namespace Logic
{
    /// <summary>
    /// Money item ids that the warehouse shows prices in; gold is ResID's.
    /// </summary>
    public enum EMoneyType
    {
        Gold = GameCommon.Const.ResID.GOLD,
    }
}
