namespace GameCommon.Const
{
    /// <summary>
    /// City-config building types that UnitUnionTrapBuilder names. The code gives no value for the
    /// union trap, so it follows the last CUnitType.BUILDING_TYPE_* value (11).
    /// </summary>
    public enum CCityBuildingType
    {
        UNIONTrap = 12,
    }
}
