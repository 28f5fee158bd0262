using GameCommon.Numeric;

// Enums that HeroUtils and the hero screens name for hero skill and buff config values, and that
// nothing declares. Only the members the code uses are here. Their values come from config tables
// (CTriggerScenes, CTriggerOppo, the buff template's TargetType) that the code does not give, so
// they are numbered in order from 1 (0 stays "none", as skillTriggerScene 0 is read); CalcType
// takes its value from NumericConstType.
namespace GameCommon.Hero
{
    /// <summary>
    /// Trigger scene of a hero skill (CHeroSkill.SkillId2TriggerScene).
    /// </summary>
    public enum SkillTriggerScene
    {
        Self = 1,
        BattleOwn = 2,
        BattleOwnTriggerOppo = 3,
    }

    /// <summary>
    /// When a passive hero skill fires (CHeroSkill.SkillId2TriggerOppo).
    /// </summary>
    public enum SkillTriggerOppo
    {
        EnumManual = 1,
        OnAttacked = 2,
    }

    /// <summary>
    /// Which troops a skill's other affixes reach (CHeroSkill.SkillId2OtherTriggerOppo).
    /// </summary>
    public enum OtherTriggerOppo
    {
        ServantTroops = 1,
        ApartTroops = 2,
    }

    /// <summary>
    /// Target type of a buff template (CBuffTemplateCfg.TargetType).
    /// </summary>
    public enum EffectTargetType
    {
        SoldierType = 1,
    }

    /// <summary>
    /// Calc kind put in a numeric type's last digit by NumericUtils.GetNewNumericType.
    /// </summary>
    public enum CalcType
    {
        SkillPctPlus = NumericConstType.PctType, // a percentage addition
    }
}
