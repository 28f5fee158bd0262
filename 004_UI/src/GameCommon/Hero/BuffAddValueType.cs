namespace GameCommon.Hero
{
    /// <summary>
    /// How a hero equipment attribute row (CHeroEquipAttribute.EffectType) adds its value. Only
    /// the names are read, so they are numbered in order.
    /// </summary>
    public enum BuffAddValueType
    {
        SkillPoint = 1,
        Constant = 2,
        PerHeroLevel = 3,
        PerSkillLevel = 4,
        PeerFavorLevel = 5,
    }
}
