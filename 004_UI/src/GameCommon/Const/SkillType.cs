/*
 * Skill slots: MainSkill is 1 and ViceSkill is 2, so default(SkillType), which is 0, matches
 * neither.
 */
namespace GameCommon.Const
{
    public enum SkillType
    {
        MainSkill = 1,
        ViceSkill = 2
    }
}
