namespace Logic
{
    // Names HeroMeta's parts use that nothing declares. The code gives no values and nothing
    // declares a counterpart; each enum's values are distinct, in order.

    /// <summary>A hero's march type (compared with the config's int).</summary>
    public enum TalentMarchType
    {
        HeroMarchTypeHunter = 1,
    }

    /// <summary>Field of a season hero group's numeric id (NumericUtils.NewNumericTypeID's subType).</summary>
    public enum SeasonHeroGroupField
    {
        TroopNumeric = 1,
        PvpNumeric,
    }

    /// <summary>Source of a command numeric (NumericUtils.NewNumericTypeID's subType).</summary>
    public enum CommandTypeFrom
    {
        SoldierSpecialEffect = 1,
        PvpWinningAddition,
    }

    /// <summary>How an affix is calculated.</summary>
    public enum AffixCalcType
    {
        Base = 1,
    }

    /// <summary>Kind of an item id.</summary>
    public enum ItemIDType
    {
        Item = 1,
        CommonPracticeMaterial,
        ITEMIDTYPE_TREASUREKEY,
    }

    /// <summary>Special attributes of a hero's equipment (affix keys).</summary>
    public enum EquipSpecialAttr
    {
        HeroLevel = 1,
        HeroSkillLevel,
        ConvertSoldierType,
    }

    /// <summary>Triggers of heroes' active skills.</summary>
    public enum HeroActiveSkillTrigger
    {
        BigGunTeleport = 1,
        AddReciprocalTreaty,
        ClearCDScheme,
    }
}
