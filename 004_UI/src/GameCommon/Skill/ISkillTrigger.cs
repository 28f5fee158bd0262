/*
 * Contract for a skill trigger: a write-only Master Skill, trigger type, and stack and effect
 * counts. Trigger returns a bool, and there are hooks for battle end and round end, each with an
 * optional numerics map.
 */
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;
using System.Collections.Generic;

namespace GameCommon.Skill
{
    public interface ISkillTrigger:IScannable
    {
        Skill Master { set; }
        SkillConst.SkillTriggerType TriggerType { get; set; }
        int StackCount { get; set; }
        int EffectCount { get; set; }
        void Start();
        bool Trigger();
        void BattleEnd(Dictionary<int, long> numerics = null);
        void RoundEnd(bool isDead, long damageRata, Dictionary<int, long> numerics = null);
        void Destroy(bool isReload = false);
    }
}
