/*
 * Maps integer trigger types to condition classes found by reflection, and creates a condition
 * instance for a given type. ScanActivityTriggerCondition fills the shared static map, so it must
 * run before CreatActivityTriggerCondition, which only looks entries up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARBEZO;

namespace GameCommon.Activity
{
    public class ActivityTriggerConditionAttribute : Attribute
    {
        /// <summary>
        /// The key a marked condition class is registered under.
        /// </summary>
        public int TriggerType
        {
            get;
        }

        public ActivityTriggerConditionAttribute(int triggerType)
        {
            TriggerType = triggerType;
        }
    }

    public static class ActivityTriggerConditionMgr
    {
        private static Dictionary<int, System.Type> mConditions = new Dictionary<int, System.Type>();
        private static Dictionary<int, Type> mUnionConditions = new Dictionary<int, System.Type>(); 
        public static void ScanActivityTriggerCondition()
        {
            // Clearing lets a rescan rebuild the map instead of flagging every class as a
            // duplicate.
            if (mConditions.Count != 0)
            {
                mConditions.Clear();
            }
            IEnumerable<TypeManager.TypeHolder> types = Singleton<TypeManager>.Instance.CollectSubtypes(typeof(IActivityTriggerCondition), true);
            foreach (TypeManager.TypeHolder typeHolder in types)
            {
                ActivityTriggerConditionAttribute[] attributes = typeHolder.type.GetCustomAttributes<ActivityTriggerConditionAttribute>().ToArray();
                foreach (var conditionAttribute in attributes)
                {
                    // The first class seen for a type wins; later ones are logged and skipped, so
                    // the result follows the order CollectSubtypes yields types.
                    if (mConditions.ContainsKey(conditionAttribute.TriggerType))
                    {
                        D.I?.Error(string.Format("more than one effector for TriggerCondition: {0} {1}",
                            conditionAttribute.TriggerType, typeHolder.name), true);
                    }
                    else
                    {
                        mConditions[conditionAttribute.TriggerType] = typeHolder.type;
                    }
                }
            }
        }

        public static IActivityTriggerCondition CreatActivityTriggerCondition(int type)
        {
            // An unknown type logs a warning and yields null, so callers must check.
            if (!mConditions.TryGetValue(type, out var condition))
            {
                D.I?.WarnFormatWithoutStackTrace("TriggerCondition: {0} is not support", type);
                return null;
            }

            // Builds a new instance per call through the parameterless constructor.
            return (IActivityTriggerCondition) Activator.CreateInstance(condition);
        }
    }
}
