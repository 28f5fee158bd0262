/*
 * Contract for a skill effect. Settable properties carry its config id, effect type, event
 * manager, numeric handler and numeric list. It has Start, Trigger and End hooks, plus Destroy,
 * whose triggerEnd defaults to true and isReload to false.
 */
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;
using System.Collections.Generic;

namespace GameCommon.Skill
{
    public interface ISkillEffector:IScannable
    {
        int SkillCfgID { get; set; }
        SkillConst.SkillEffectType SkillEffectType { get; set; }
        IEventMgr EventMgr { get; set; }
        NumericHandler NumericMgr { get; set; }
        IReadOnlyList<long> Numerics { get; set; }

        void Start();
        void Trigger();
        void End();

        /// <summary>
        /// 触发时，isReload = true: 会提前移除所有Effect
        /// </summary>
        void Destroy(bool triggerEnd = true, bool isReload = false);
    }
}
