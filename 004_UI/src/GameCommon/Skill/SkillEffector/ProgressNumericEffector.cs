/*
 * Fires SkillSetDirectlyNumeric with the same key and value payload as
 * DirectlyChangeNumericEffector. Its End does nothing, so the values stay in place after the skill
 * ends.
 */
using System.Collections.Generic;
using GameCommon.Const;
using GameEvent;

namespace GameCommon.Skill.SkillEffector
{
    /// <summary>
    /// 增幅比例数值
    /// </summary>
    [SkillEffect(SkillConst.SkillEffectType.ProgressNumeric)]
    public class ProgressNumericEffector : SkillEffectorBase
    {
        public override void Start() { }

        /// <summary>
        /// Numerics[0] is the effect type ID, so EffectsValue[i] is keyed by Numerics[i + 1]; a
        /// repeated key makes Dictionary.Add throw.
        /// </summary>
        public override void Trigger()
        {
            var skillCfg = GameCommon.Cfg.CHeroSkill.I(SkillCfgID);
            if (skillCfg == null)
                return;
            int count = skillCfg.EffectsValue.Count;
            Dictionary<long, long> numericId = new Dictionary<long, long>();
            for (int i = 0; i < count; i++)
            {
                int value = skillCfg.EffectsValue[i];
                long key = Numerics[i + 1];
                numericId.Add(key, value);
            }
            EventMgr?.FireEvent(TEventTypeCommon.SkillSetDirectlyNumeric, numericId);
        }

        public override void End()
        {
        }
    }
}
