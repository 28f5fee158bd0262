/*
 * Forces the static constructors of listed types to run. For each key/value pair, it resolves the
 * type name with Type.GetType and invokes the named static method, public or not. Entries whose
 * type or method cannot be found are logged and skipped, so the remaining entries still run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace HotFix
{
    public class HotFixLogicMain {
        private List<KeyValuePair<string, string>> m_ReflectionList = new List<KeyValuePair<string, string>>(); // 如果HotFix中存在有静态构造函数的类，则在这里将他们"反射出来"，强制执行静态构造函数。
        private void Main() {
            foreach (var temp in m_ReflectionList) {
                var type = Type.GetType(temp.Key);
                if(type == null) {
                    UnityEngine.Debug.LogError($"HotFixLogicMain: Type.GetType({temp.Key}) == null");
                    continue;
                }
                var method = type.GetMethod(temp.Value, (BindingFlags)(BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic));
                if (method == null) {
                    UnityEngine.Debug.LogError($"HotFixLogicMain: Type.GetType({temp.Key}).GetMethod({temp.Value}) == null");
                    continue;
                }
                // Arguments are passed as null, so each listed method must take no parameters.
                method.Invoke(null, null);
            }
        }
    }
}
