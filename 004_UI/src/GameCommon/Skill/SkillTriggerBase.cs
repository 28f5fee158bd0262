/*
 * Abstract base for skill triggers, where subclasses supply Start and Trigger and may override the
 * round-end and battle-end hooks. Destroy clears the owner and both counters, then passes the
 * instance to SkillManager.RecycleSkillTrigger unless it is called for a reload.
 */
using System.Collections.Generic;
using GameCommon.Const;

namespace GameCommon.Skill
{
    public abstract class SkillTriggerBase : ISkillTrigger, IScannable
    {
        public Skill Master { get; set; }

        public SkillConst.SkillTriggerType TriggerType { get; set; }

        /// <summary>
        /// 当前技能触发次数
        /// </summary>
        public int StackCount { get; set; }

        public int EffectCount { get; set; }

        public virtual void RoundEnd(bool isDead, long damageRate, Dictionary<int, long> numerics = null) { }

        public virtual void BattleEnd(Dictionary<int, long> numerics = null) { }

        public abstract void Start();

        public abstract bool Trigger();

        public virtual void Destroy(bool isReload = false)
        {
            // RoundEnd runs first, while Master and the counters still hold their values, so an
            // override can still read them before they are cleared.
            RoundEnd(false, 0);
            Master = null;
            StackCount = 0;
            EffectCount = 0;
            if(!isReload)
            {
                SkillManager.RecycleSkillTrigger(this);
            }
        }
    }
}
