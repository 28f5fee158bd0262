/*
 * The test always fails, so Skill.Trigger never fires this skill. Its bonus comes only through
 * Skill.OnBattleWin, which looks for this trigger type.
 */
using GameCommon.Const;

namespace GameCommon.Skill.SkillTrigger
{
    /// <summary>
    /// 战斗胜利生效
    /// </summary>
    [SkillTrigger(SkillConst.SkillTriggerType.BattleWin)]
    public class BattleWinTrigger : SkillTriggerBase
    {
        public override void Start() {}

        public override bool Trigger()
        {
            return false;
        }
    }
}
