/*
 * Passes only on the round whose RoundCount equals OppoValue, read once in Start. With OppoValue
 * 4, only round 4 passes, and Skill's cap and cooldown checks still apply.
 */
using GameCommon.Cfg;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 指定第几回合生效
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.XRound)]
    public sealed class XRoundTrigger : SkillTriggerBase
    {
        private int mCount;

        public override void Start()
        {
            CHeroSkillCfg config = CHeroSkill.I(Master.SkillCfgID);
            mCount = config.OppoValue;
        }

        public override bool Trigger()
        {
            return Master.RoundCount == mCount;
        }
    }
}
