/*
 * Passes when the skill's LowHpPercent is at or below OppoValue read as ten-thousandths. OppoValue
 * 3000 gives 0.3, so 0.25 passes and 0.31 fails.
 */
using GameCommon.Cfg;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 低血量生效
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.LowHp)]
    public class LowHpTrigger : SkillTriggerBase
    {
        float mLowHPPercent;

        public override void Start()
        {
            CHeroSkillCfg config = CHeroSkill.I(Master.SkillCfgID);
            mLowHPPercent = config.OppoValue / 10000f;
        }

        public override bool Trigger()
        {
            return Master.LowHpPercent <= mLowHPPercent;
        }
    }
}
