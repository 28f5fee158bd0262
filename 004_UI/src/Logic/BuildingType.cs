namespace Logic
{
    /// <summary>
    /// Buildings ManufactureMeta adds forge score to by id. The code gives no value for the forge
    /// factory (no building id or BuildingConst entry names it), so it is numbered in order.
    /// </summary>
    public enum BuildingType
    {
        ForgeFactory = 1,
    }
}
