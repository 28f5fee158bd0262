/*
 * Passes while the skill's RoundCount is at most OppoValue. With OppoValue 2, rounds 0, 1 and 2
 * pass and round 3 fails.
 */
using GameCommon.Cfg;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 前几回合生效
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.StartRound)]
    public class StartRoundTrigger : SkillTriggerBase
    {
        int mStartCount;

        public override void Start()
        {
            CHeroSkillCfg config = CHeroSkill.I(Master.SkillCfgID);
            mStartCount = config.OppoValue;
        }

        public override bool Trigger()
        {
            return Master.RoundCount <= mStartCount;
        }
    }
}
