/*
 * Base for effectors. SkillManager fills SkillCfgID, SkillEffectType and Numerics when it creates
 * one, Skill sets NumericMgr, and subclasses supply Start, Trigger and End.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;

namespace GameCommon.Skill
{
    public abstract class SkillEffectorBase : ISkillEffector, IScannable
    {
        public int SkillCfgID { get; set; }
        public SkillConst.SkillEffectType SkillEffectType { get; set; }
        public IReadOnlyList<long> Numerics { get; set; }
        public IEventMgr EventMgr { get; set; }
		public NumericHandler NumericMgr { get; set; }

        public abstract void Start();
        public abstract void Trigger();
        public abstract void End();
               
        /// <summary>
        /// Runs End first when triggerEnd is set, then clears the event and numeric references. It
        /// pools the effector under SkillEffectType unless isReload is set.
        /// </summary>
        public virtual void Destroy(bool triggerEnd = true, bool isReload = false)
        {
            if (triggerEnd)
            {
                End();
            }
            EventMgr = null;
	        NumericMgr = null;
            if (!isReload)
            {
                SkillManager.RecycleSkillEffector(this);
            }
        }
    }
}
