/*
 * Each passing test adds one to StackCount until it reaches OppoValue, and Skill multiplies affix
 * values by that count. With OppoValue 3, the first three tests pass with counts 1, 2 and 3, and
 * later tests fail.
 */
using GameCommon.Cfg;
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 可叠加的战斗胜利生效
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.Stack)]
    public class StackTrigger : SkillTriggerBase
    {
        int mMaxStackCount;

        public override void Start()
        {
            CHeroSkillCfg config = CHeroSkill.I(Master.SkillCfgID);
            mMaxStackCount = config.OppoValue;
        }

        public override bool Trigger()
        {
            if (StackCount < mMaxStackCount)
            {
                StackCount++;
                return true;
            }
            return false;
        }
    }
}
