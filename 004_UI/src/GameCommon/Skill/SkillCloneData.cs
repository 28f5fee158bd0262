/*
 * Plain data holder for a skill's config ID, its counters and its state flags, with no behaviour
 * of its own.
 */
namespace GameCommon.Skill
{
    public class SkillCloneData
    {
        public int SkillCfgID;
        public int StackCount;
        public int EffectCount;
        public bool TriggerGuaranteed;
        public bool InCD;
        public int ExtraEffectiveTimes;
        public bool IsRevive;
    }
}
