using GameCommon.Const;

namespace Map
{
    /// <summary>
    /// Unit types that SelectSystem switches a unit's UnitType on; the values are CUnitType's.
    /// </summary>
    public static class UnitDef
    {
        public const int TroopUnit = CUnitType.TROOP;
        public const int UnionShip = CUnitType.UNION_SHIP;
    }
}
