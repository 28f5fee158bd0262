/*
 * Builds a table from gift trigger type to condition class by reading
 * GiftTriggerConditionAttribute on each IGiftTriggerCondition subtype, then creates instances from
 * that table. Scope filtering keeps ServerOnly classes out when sIsServer is false and ClientOnly
 * classes out when it is true. The scope of each scanned type is still recorded, so creation can
 * tell a filtered type from an unknown one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GARBEZO;

namespace GameCommon.Gift
{
    public class GiftTriggerConditionAttribute : Attribute
    {
        public int TriggerType { get; }
        
        public GiftTriggerScopeType ScopeType { get; }

        public GiftTriggerConditionAttribute(int triggerType, GiftTriggerScopeType scopeType)
        {
            TriggerType = triggerType;
            ScopeType = scopeType;
        }
    }
    
    public static class GiftTriggerConditionMgr
    {
        /// <summary>
        /// Trigger type to the class to instantiate; holds only the types allowed on this side.
        /// </summary>
        private static Dictionary<int, Type> mConditions = new Dictionary<int, Type>();
        /// <summary>
        /// Every scanned trigger type, filtered or not.
        /// </summary>
        private static Dictionary<int, GiftTriggerScopeType> mTriggerScopeTypes = new Dictionary<int, GiftTriggerScopeType>();
        // Server related
        private static bool sIsServer = false;

        public static void ScanGiftTriggerCondition()
        {
            // Rescanning starts from empty tables so stale entries do not survive.
            if (mConditions.Count != 0)
            {
                mConditions.Clear();
                mTriggerScopeTypes.Clear();
            }

            var holders = Singleton<TypeManager>.Instance.CollectSubtypes(typeof(IGiftTriggerCondition), true);
            foreach (var holder in holders)
            {
                var attrs = holder.type.GetCustomAttributes<GiftTriggerConditionAttribute>();
                foreach (var attr in attrs)
                {
                    // The first registered class for a trigger type is kept; later ones are logged
                    // and ignored.
                    if (mConditions.ContainsKey(attr.TriggerType))
                    {
                        D.I?.Error($"more than one effector for TriggerCondition: {attr.TriggerType} {holder.name}");
                        continue;
                    }

                    mTriggerScopeTypes[attr.TriggerType] = attr.ScopeType;
                    if (sIsServer && attr.ScopeType == GiftTriggerScopeType.ClientOnly)
                    {
                        continue;
                    }
                    if (!sIsServer &&  attr.ScopeType == GiftTriggerScopeType.ServerOnly)
                    {
                        continue;
                    }
                    mConditions[attr.TriggerType] = holder.type;
                }
            }
        }

        public static IGiftTriggerCondition CreatTriggerCondition(int type)
        {
            if (!mConditions.TryGetValue(type, out var conditionType))
            {
                // A type known from the scan but filtered out by scope returns null without a
                // warning.
                if (mTriggerScopeTypes.ContainsKey(type))
                {
                    return null;
                }
                D.I?.WarnFormat("TriggerCondition: {0} is not support", type);
                return null;
            }
            // Activator.CreateInstance needs a public parameterless constructor, and each call
            // returns a new instance.
            return (IGiftTriggerCondition)Activator.CreateInstance(conditionType);
        }
    }
}
