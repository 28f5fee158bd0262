/*
 * SkillManager maps trigger and effect type values to the classes marked with
 * SkillTriggerAttribute and SkillEffectAttribute, which ScanSkill finds through reflection. It
 * keeps first-in-first-out pools of recycled triggers, effectors and Skill objects, and the create
 * methods draw from these pools before constructing anything new. Before ScanSkill has run, the
 * type maps are empty, so effector and trigger creation return null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameCommon.Random;
using GameEvent;

namespace GameCommon.Skill
{
    //内置技能
    public class SkillTriggerAttribute : Attribute
    {
        /// <summary>
        /// ScanSkillTrigger keys sSkillTriggers by the int value of this type.
        /// </summary>
        public SkillConst.SkillTriggerType TriggerType { get; }

        public SkillTriggerAttribute(SkillConst.SkillTriggerType triggerType)
        {
            TriggerType = triggerType;
        }
    }

    //内置技能
    public class SkillEffectAttribute : Attribute
    {
        /// <summary>
        /// ScanSkillEffector keys sSkillEffectors by the int value of this type.
        /// </summary>
        public SkillConst.SkillEffectType EffectType { get; }

        public SkillEffectAttribute(SkillConst.SkillEffectType effectType)
        {
            EffectType = effectType;
        }
    }

    public static class SkillManager
    {
        /// <summary>
        /// Also empties all three pools, so objects from an earlier scan are not reused.
        /// </summary>
        public static void ScanSkill()
        {
            GARBEZO.D.I?.Info("Scan Skill");
            sCachedSkills.Clear();
            sCachedSkillEffectors.Clear();
            sCachedSkillTriggers.Clear();
            ScanSkillEffector();
            ScanSkillTrigger();
        }

        /// <summary>
        /// Takes the oldest recycled Skill and reinitialises it through Init, or constructs a new
        /// one when the pool is empty.
        /// </summary>
        public static Skill CreateSkill(long ownerID, int skillCfgID, NumericHandler handler,
                                        HeroRecommendSceneType sceneType, int seed, ISkillOwner owner)
        {
            if (sCachedSkills.Count > 0)
            {
                Skill skill = sCachedSkills.First.Value;
                sCachedSkills.RemoveFirst();
                skill.Init(ownerID, skillCfgID, handler, sceneType, seed, owner);
                return skill;
            }
            return new Skill(ownerID, skillCfgID, handler, sceneType, seed, owner);
        }

        /// <summary>
        /// Called from Skill.Destroy; null is ignored.
        /// </summary>
        public static void RecycleSkill(Skill skill)
        {
            if (skill == null)
            {
                return;
            }

            sCachedSkills.AddLast(skill);
        }

        /// <summary>
        /// Returns null when the config is missing, TriggerEffects yields no list, or the type is
        /// unregistered. The whole list, including element 0, becomes Numerics, which is why
        /// effectors read parameters from index 1.
        /// </summary>
        public static ISkillEffector CreatSkillEffector(int skillCfgID)
        {
            CHeroSkillCfg config = CHeroSkill.I(skillCfgID);
            if (config == null)
            {
                return null;
            }

            int triggerEffectTypeID = 0;
            List<long> numerics = null;
            numerics = SkillConst.GetSkillTriggerEffect(config.TriggerEffects);

            if (numerics == null)
            {
                return null;
            }
            triggerEffectTypeID = (int)numerics[0];

            if (!sSkillEffectors.ContainsKey(triggerEffectTypeID))
            {
                GARBEZO.D.I?.WarnFormat("SkillEffector: {0} is not support", triggerEffectTypeID);
                return null;
            }
            // These three properties are overwritten on pooled effectors too, so values from a
            // previous use do not carry over.
            ISkillEffector skillEffector = CreatSkillEffectorImp(triggerEffectTypeID);
            skillEffector.SkillEffectType = (SkillConst.SkillEffectType)triggerEffectTypeID;
            skillEffector.SkillCfgID = skillCfgID;
            skillEffector.Numerics = numerics;
            return skillEffector;
        }

        /// <summary>
        /// Pools by SkillEffectType, creating the list for a type the first time it is needed.
        /// </summary>
        public static void RecycleSkillEffector(ISkillEffector skillEffector)
        {
            if (skillEffector == null)
            {
                return;
            }
            int effectType = (int)skillEffector.SkillEffectType;
            if (!sCachedSkillEffectors.TryGetValue(effectType, out LinkedList<ISkillEffector> skillEffectors))
            {
                skillEffectors = new LinkedList<ISkillEffector>();
                sCachedSkillEffectors[effectType] = skillEffectors;
            }
            skillEffectors.AddLast(skillEffector);
        }

        /// <summary>
        /// The trigger type is looked up by the skill's SkillId rather than its config ID. A Stack
        /// type is built as StackAndModulo.
        /// </summary>
        public static ISkillTrigger CreatSkillTrigger(int skillCfgID)
        {
            CHeroSkillCfg skillCfg = CHeroSkill.I(skillCfgID);
            if (skillCfg == null)
            {
                return null;
            }
            int skillId = skillCfg.SkillId;

            int skillTriggerTypeId = CHeroSkill.Instance.SkillId2TriggerOppo[skillId];
            if ((SkillConst.SkillTriggerType) skillTriggerTypeId == SkillConst.SkillTriggerType.Stack )
            {
                skillTriggerTypeId = (int)SkillConst.SkillTriggerType.StackAndModulo;
            }

            return CreatSkillTriggerImp(skillTriggerTypeId);
        }

        /// <summary>
        /// Pools by TriggerType, creating the list for a type the first time it is needed.
        /// </summary>
        public static void RecycleSkillTrigger(ISkillTrigger skillTrigger)
        {
            if (skillTrigger == null)
            {
                return;
            }
            int triggerType = (int)skillTrigger.TriggerType;
            if (!sCachedSkillTriggers.TryGetValue(triggerType, out LinkedList<ISkillTrigger> skillTriggers))
            {
                skillTriggers = new LinkedList<ISkillTrigger>();
                sCachedSkillTriggers[triggerType] = skillTriggers;
            }
            skillTriggers.AddLast(skillTrigger);
        }

        /// <summary>
        /// One class may carry several SkillEffect attributes. For each effect type, the first
        /// class found is kept and any later one is skipped.
        /// </summary>
        private static void ScanSkillEffector()
        {
            if (sSkillEffectors.Count != 0)
            {
                sSkillEffectors.Clear();
            }

            var allEffector = Singleton<TypeManager>.Instance.CollectSubtypes(typeof(ISkillEffector), true);
            foreach (var holder in allEffector)
            {
                var attributes = holder.type.GetCustomAttributes<SkillEffectAttribute>();

                foreach (var attri in attributes)
                {
                    if (sSkillEffectors.ContainsKey((int)attri.EffectType))
                    {
                        GARBEZO.D.I?.Error(
                                      string.Format(
                                                    "more than one effector for SkillEffect: {0} {1}",
                                                    attri.EffectType, holder.name), true);
                    }
                    else
                    {
                        sSkillEffectors[(int)attri.EffectType] = holder.type;
                    }
                }
            }
        }

        /// <summary>
        /// As with effectors, the first class found for a trigger type is kept and later ones are
        /// skipped.
        /// </summary>
        private static void ScanSkillTrigger()
        {
            if (sSkillTriggers.Count != 0)
            {
                sSkillTriggers.Clear();
            }

            var allTrigger = Singleton<TypeManager>.Instance.CollectSubtypes(typeof(ISkillTrigger), true);
            foreach (var holder in allTrigger)
            {
                var attributes = holder.type.GetCustomAttributes<SkillTriggerAttribute>();

                foreach (var attri in attributes)
                {
                    if (sSkillTriggers.ContainsKey((int)attri.TriggerType))
                    {
                        GARBEZO.D.I?.Error(
                                      string.Format(
                                                    "more than one trigger for SkillTrigger: {0} {1}",
                                                    attri.TriggerType, holder.name), true);
                    }
                    else
                    {
                        sSkillTriggers[(int)attri.TriggerType] = holder.type;
                    }
                }
            }
        }

        /// <summary>
        /// The caller has already checked that effectType is registered, so the map lookup cannot
        /// miss. SkillEffectType is assigned by the caller.
        /// </summary>
        private static ISkillEffector CreatSkillEffectorImp(int effectType)
        {
            if (sCachedSkillEffectors.TryGetValue(effectType, out LinkedList<ISkillEffector> skillEffectors)
                && skillEffectors.Count > 0)
            {
                ISkillEffector skillEffector = skillEffectors.First.Value;
                skillEffectors.RemoveFirst();
                return skillEffector;
            }
            return (ISkillEffector)Activator.CreateInstance(sSkillEffectors[effectType]);
        }

        /// <summary>
        /// TriggerType is set only on new instances; pooled ones already match, since the pool is
        /// keyed by that type. Returns null for an unregistered type.
        /// </summary>
        private static ISkillTrigger CreatSkillTriggerImp(int triggerType)
        {
            if (sCachedSkillTriggers.TryGetValue(triggerType, out LinkedList<ISkillTrigger> skillTriggers) && skillTriggers.Count > 0)
            {
                ISkillTrigger skillTrigger = skillTriggers.First.Value;
                skillTriggers.RemoveFirst();
                return skillTrigger;
            }
            if (sSkillTriggers.TryGetValue(triggerType, out Type type))
            {
                ISkillTrigger skillTrigger = (ISkillTrigger)Activator.CreateInstance(type);
                skillTrigger.TriggerType = (SkillConst.SkillTriggerType)triggerType;
                return skillTrigger;
            }
            return null;
        }

        /// <summary>
        /// Type maps rebuilt by ScanSkill, keyed by the int value of the attribute's enum.
        /// </summary>
        static Dictionary<int, Type> sSkillEffectors = new Dictionary<int, Type>();
        static Dictionary<int, Type> sSkillTriggers = new Dictionary<int, Type>();
        /// <summary>
        /// Free lists per type value, filled by the Recycle methods and drained by the Creat…Imp
        /// methods.
        /// </summary>
        static readonly Dictionary<int, LinkedList<ISkillEffector>> sCachedSkillEffectors = new Dictionary<int, LinkedList<ISkillEffector>>();
        static readonly Dictionary<int, LinkedList<ISkillTrigger>> sCachedSkillTriggers = new Dictionary<int, LinkedList<ISkillTrigger>>();

        static readonly LinkedList<Skill> sCachedSkills = new LinkedList<Skill>();
    }
}
