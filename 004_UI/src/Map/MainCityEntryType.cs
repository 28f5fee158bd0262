using GameCommon.Numeric;

namespace Map
{
    /// <summary>
    /// Numeric entries that ReplayComp sets on a replayed city. TotalPower is held under MaxHP
    /// (11), the type that BossComp and UnionPirateComp put a unit's power under and that the
    /// replay falls back to.
    /// </summary>
    public enum MainCityEntryType
    {
        TotalPower = (int)NumericType.MaxHP,
    }
}
