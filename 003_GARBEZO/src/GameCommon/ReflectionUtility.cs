/*
 * Reflection lookups that find a method on another type whose name, return type and parameter
 * types match a given method. They also list fields or properties across a type hierarchy. The
 * hierarchy walk uses GetTypeInheritance and gathers each type's own members separately.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using Game.Extensions;

namespace GameCommon
{
    /// <summary>
    /// 反射Utility
    /// </summary>
    static public class ReflectionUtility
    {
        /// <summary>
        /// DeclaredOnly makes each type in the chain report only its own members, so SelectMany
        /// does not repeat inherited members. The same flags are reused for properties.
        /// </summary>
        const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public |
                                BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static public MethodInfo GetSameSignatureMethodFromType(Type targetType, MethodInfo methodInfo)
        {
            if (targetType == null || methodInfo == null)
            {
                return null;
            }

            Type returnType = methodInfo.ReturnType;
            string sourceMethodName = methodInfo.Name;

            // Searches static and instance, public and non-public methods. The first candidate in
            // GetMethods order whose types match exactly is returned, and ref or out parameters
            // match only the same by-ref types.
            MethodInfo[] methodInfos = targetType.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (MethodInfo m in methodInfos)
            {
                if (m.Name != sourceMethodName)
                {
                    continue;
                }

                if (m.ReturnType != returnType)
                {
                    continue;
                }

                ParameterInfo[] sourceParams = m.GetParameters();
                ParameterInfo[] targetParams = methodInfo.GetParameters();
                if (sourceParams.Length != targetParams.Length)
                {
                    continue;
                }

                bool allMatch = true;
                for (int i = 0; i < sourceParams.Length; i++)
                {
                    if (sourceParams[i].ParameterType != targetParams[i].ParameterType)
                    {
                        allMatch = false;
                        break;
                    }
                }

                if (allMatch)
                {
                    return m;
                }
            }

            return null;
        }

        public static IEnumerable<FieldInfo> GetFields(Type type)
        {
            return type.GetTypeInheritance().SelectMany(t => t.GetFields(FIELD_FLAGS));
        }

        public static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            return type.GetTypeInheritance().SelectMany(t => t.GetProperties(FIELD_FLAGS));
        }
    }
}
