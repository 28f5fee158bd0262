/*
 * Passes on rounds that are multiples of OppoValue, with 0 or less treated as 1, which passes
 * every round. With OppoValue 3, rounds 0, 3, 6 and 9 pass.
 */
using GameCommon.Cfg;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 每隔多少回合生效
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.RoundInterval)]
    public class RoundIntervalTrigger : SkillTriggerBase
    {
        int mRoundCount;

        public override void Start()
        {
            CHeroSkillCfg config = CHeroSkill.I(Master.SkillCfgID);
            mRoundCount = config.OppoValue;
			if (mRoundCount <= 0)
			{
				mRoundCount = 1;
			}
        }

        public override bool Trigger()
        {
            if (mRoundCount == 1)
            {
                return true;
            }
            return Master.RoundCount % mRoundCount == 0;
        }
    }
}
