namespace Map
{
    /// <summary>
    /// Order values of the scene systems that take theirs from here: after UnitSystem (-500), so
    /// that units exist before they are indexed or shown.
    /// </summary>
    public enum SystemOrder
    {
        AOISystem = -498,
        CitySystem = -496,
        EffectSystem = -486,
    }
}
