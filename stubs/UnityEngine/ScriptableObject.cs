// Stand-in for Unity's UnityEngine.ScriptableObject (the engine is the host and is not rebuilt here; a data object; CreateInstance calls its Awake and OnEnable).
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            foreach (var message in new[] { "Awake", "OnEnable" })
                for (var t = type; t != null && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m == null) continue;
                    try { m.Invoke(so, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    break;
                }
            return so;
        }
    }
}
