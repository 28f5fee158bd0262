/*
 * Fires SkillRecoverNumeric with Numerics[1], the first parameter after the effect type ID. The
 * config lookup only stops the event when the CHeroSkill entry is missing.
 */
using GameCommon.Const;
using GameEvent;

namespace GameCommon.Skill.SkillEffector
{
    [SkillEffect(SkillConst.SkillEffectType.RecoverNumeric)]
    public class RecoverNumericEffector : SkillEffectorBase
    {
        public override void Start() { }

        public override void Trigger()
        {
            var skillCfg = GameCommon.Cfg.CHeroSkill.I(SkillCfgID);
            if (skillCfg == null)
                return;
            EventMgr?.FireEvent(TEventTypeCommon.SkillRecoverNumeric, Numerics[1]);
        }

        public override void End()
        {
        }
    }
}
