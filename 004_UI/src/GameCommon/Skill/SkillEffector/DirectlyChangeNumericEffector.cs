/*
 * Sets a skill's configured values onto numeric IDs by firing SkillSetDirectlyNumeric, and on End
 * fires the same event with every ID set to 0.
 */
using System.Collections.Generic;
using GameCommon.Const;
using GameEvent;

namespace GameCommon.Skill.SkillEffector
{
    /// <summary>
    /// 永久改变数值（如百分比）
    /// </summary>
    [SkillEffect(SkillConst.SkillEffectType.DirectlyChangeNumeric)]
    public class DirectlyChangeNumericEffector : SkillEffectorBase
    {
        public override void Start() { }

        /// <summary>
        /// Numerics[0] holds the effect type ID, so EffectsValue[i] pairs with Numerics[i + 1].
        /// Example: EffectsValue {50, 20} with Numerics {type, 7, 9} sends {7: 50, 9: 20}.
        /// Dictionary.Add throws if a key repeats.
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
            EventMgr.FireEvent(TEventTypeCommon.SkillSetDirectlyNumeric, numericId);
        }

        /// <summary>
        /// Sends the same keys as Trigger with value 0.
        /// </summary>
        public override void End()
        {
            var skillCfg = GameCommon.Cfg.CHeroSkill.I(SkillCfgID);
            if (skillCfg == null)
                return;
            int count = skillCfg.EffectsValue.Count;
            Dictionary<long, long> numericId = new Dictionary<long, long>();
            for (int i = 0; i < count; i++)
            {
                long key = Numerics[i + 1];
                numericId.Add(key, 0);
            }
            EventMgr?.FireEvent(TEventTypeCommon.SkillSetDirectlyNumeric, numericId);
        }
    }
}
