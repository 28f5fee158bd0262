/*
 * At round end, runs the skill when the unit died and damageRate is at least OppoValue. mIsDead is
 * true only during that RoundEnd call, so the test passes only then, and only while
 * CheckCanTrigger allows.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 回合结束时判断伤害比例及是否死亡    伤害死亡
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.DamageRateAndDead)]
    public class DamageRateAndDeadTrigger : SkillTriggerBase
    {
        long mDamageRate = 0;
        bool mIsDead = false;

        public override void Start()
        {
            CHeroSkillCfg config =
                CHeroSkill.I(Master.SkillCfgID);
            mDamageRate = config.OppoValue;

            mIsDead = false;
        }

        public override bool Trigger()
        {
            return mIsDead && Master.CheckCanTrigger();
        }

        public override void RoundEnd(bool isDead, long damageRate, Dictionary<int, long> numerics = null)
        {
            mIsDead = isDead;
            if (isDead && damageRate >= mDamageRate)
            {
                Master.Trigger(numerics);
            }

            // Cleared again so that any other call to Master.Trigger fails this test.
            mIsDead = false;

            base.RoundEnd(isDead, damageRate, numerics);
        }
    }
}
