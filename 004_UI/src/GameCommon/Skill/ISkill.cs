namespace GameCommon.Skill
{
    /// <summary>
    /// A skill of a hero or player, as SkillManager hands it out.
    /// </summary>
    public interface ISkill
    {
    }
}
