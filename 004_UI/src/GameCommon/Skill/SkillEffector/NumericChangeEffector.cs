/*
 * Marks the Numeric effect type. Its methods do nothing, because Skill.Trigger adds this type's
 * affix values into the caller's numerics dictionary instead of running the effector.
 */
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;

namespace GameCommon.Skill.SkillEffector
{
    /// <summary>
    /// 关联数值改变
    /// </summary>
    [SkillEffect(SkillConst.SkillEffectType.Numeric)]
    public class NumericChangeEffector : SkillEffectorBase
    {
        public override void Start()
        {
        }

        public override void Trigger()
        {
        }

        /// <summary>
        /// 数值激活性的技能单位不需要在技能结束时处理
        /// </summary>
        public override void End()
        {
        }
    }
}
