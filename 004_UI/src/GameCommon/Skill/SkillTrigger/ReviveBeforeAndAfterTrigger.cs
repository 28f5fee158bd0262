/*
 * The test always passes. Skill uses this trigger type to add AffixInfos before OnRevive and
 * OtherAffixInfos after it.
 */
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 天使复活后、复活前
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.ReviveBeforeAndAfter)]
    public sealed class ReviveBeforeAndAfterTrigger : SkillTriggerBase
    {
        public override void Start() {}

        public override bool Trigger()
        {
            return true;
        }
    }
}
