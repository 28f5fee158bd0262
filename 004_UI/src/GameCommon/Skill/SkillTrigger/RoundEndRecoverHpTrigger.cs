/*
 * Passes only while OnRecoverHp runs. The flag is raised, Master.Trigger runs the skill's checks,
 * which call this test, and the flag is cleared, so other calls to Master.Trigger fail the test.
 */
using System.Collections.Generic;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 英雄生命恢复时
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.RoundEndRecoverHp)]
    public sealed class RoundEndRecoverHpTrigger : SkillTriggerBase
    {
        bool mTriggerRecoverHp;

        public override void Start()
        {
            mTriggerRecoverHp = false;
        }

        public override bool Trigger()
        {
            return mTriggerRecoverHp;
        }

        public void OnRecoverHp(Dictionary<int, long> numerics = null)
        {
            mTriggerRecoverHp = true;
            Master.Trigger(numerics);
            mTriggerRecoverHp = false;
        }
    }
}
