namespace CombatTroops.Enumerate
{
    /// <summary>
    /// Monster kinds, as CUnitConfigMonsterCfg.MonsterType holds them. Only the members the code
    /// names are here; the code gives no values, so they are numbered in order (All, the fallback
    /// for "no particular kind", at 0).
    /// </summary>
    public enum MonsterType
    {
        All = 0,
        Holy = 1,
        WorldBoss = 2,
        BarbarianForest = 3,
        MonsterSecureSoul = 4,
        SceneBoss = 5,
    }
}
