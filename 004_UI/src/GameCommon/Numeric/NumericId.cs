namespace GameCommon.Numeric
{
    /// <summary>
    /// Troop injury and death numerics: the player's own bonuses and the ones sent back onto the
    /// enemy, on NumericType's Player/Enemy Injure/Death ids.
    /// </summary>
    public enum NumericId : long
    {
        TROOP_INJURE_ABS = NumericType.PlayerInjurePctAdd,
        TROOP_INJURE_BACK_ABS = NumericType.EnemyInjurePctAdd,
        TROOP_DEATH_ABS = NumericType.PlayerDeathPctAdd,
        TROOP_DEATH_BACK_ABS = NumericType.EnemyDeathPctAdd,
    }
}
