namespace GameCommon
{
    /// <summary>
    /// Affix keys that ItemUtils names. ItemPower is the combat-power key 11007 that HeroUtils,
    /// ShipUtils and UIAttributeAll (PowerUpgradeAffixKey) add power under.
    /// </summary>
    public enum AffixType
    {
        ItemPower = 11007,
    }
}
