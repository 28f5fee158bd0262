namespace GameCommon.Const
{
    /// <summary>
    /// Resource ids by the names their callers give; the values are ResID's (hero level-up takes
    /// 1001 gold and 1008 experience; the union coin that FlyUnionSliver flies is union silver).
    /// </summary>
    public enum ResourceType
    {
        Gold = ResID.GOLD,
        Gem = ResID.GEM,
        Energy = ResID.ENERGY,
        Exp = ResID.HERO_EXP,
        UnionCoin = ResID.UNION_SILVER,
    }
}
