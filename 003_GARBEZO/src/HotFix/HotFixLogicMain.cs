/*
 * Runs a fixed sequence of static initialization methods by reflection. The constructor records
 * four type-name and method-name pairs, and Main resolves each pair in list order and invokes it.
 * Any pair whose type or method cannot be found is logged and skipped.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HotFix
{
    public class HotFixLogicMain
    {
        List<KeyValuePair<string, string>> m_ReflectionList;

        void Main()
        {
            foreach (var keyValuePair in m_ReflectionList)
            {
                // Type.GetType with a name lacking an assembly qualifier searches only the calling
                // assembly and mscorlib, so each listed type must be found there.
                var type = System.Type.GetType(keyValuePair.Key);
                if (type == null)
                {
                    Debug.LogError($"HotFixLogicMain: Type.GetType({keyValuePair.Key}) == null");
                    continue;
                }

                // Static methods of either visibility are matched; an instance method of that name
                // is not found.
                var method = type.GetMethod(keyValuePair.Value, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (method == null)
                {
                    Debug.LogError($"HotFixLogicMain: Type.GetType({keyValuePair.Key}).GetMethod({keyValuePair.Value}) == null");
                    continue;
                }

                // A null target and null arguments require a static parameterless method; an
                // exception thrown inside it propagates and stops the remaining entries.
                method.Invoke(null, null);
            }
        }
        public HotFixLogicMain()
        {
            var keyValuePairList = new List<KeyValuePair<string, string>>();

            // Entries are invoked in this insertion order.
            keyValuePairList.Add(new KeyValuePair<string, string>("ILRuntime_Framework_struct", "ILRuntime_Initialize"));
            keyValuePairList.Add(new KeyValuePair<string, string>("ILRuntime_Framework_mq", "ILRuntime_Initialize"));
            keyValuePairList.Add(new KeyValuePair<string, string>("ILRuntime_Framework_gate", "ILRuntime_Initialize"));
            keyValuePairList.Add(new KeyValuePair<string, string>("ILRuntime_Framework_base", "ILRuntime_Initialize"));

            m_ReflectionList = keyValuePairList;
        }
    }
}
