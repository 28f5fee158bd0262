/*
 * Called back with a skill's config id when that skill triggers.
 */
namespace GameCommon.Skill
{
    public interface ISkillOwner
    {
        void OnSKillTrigger(int skillCfgId);
    }
}
