using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GARBEZO;

namespace HotFix
{
    /// <summary>
    /// Loads the hot-update assemblies and calls into them by name. Where the game is built as one
    /// assembly, the names are looked up in that assembly.
    /// </summary>
    public static class HotFixMgr
    {
        /// <summary>
        /// The assemblies to load, filled from HotUpdateConfig.
        /// </summary>
        public static readonly List<string> HotupdateDllNames = new();

        static readonly Dictionary<string, Assembly> sLoaded = new();

        /// <summary>
        /// Loads a hot-update assembly from the app's folder, unless it is loaded already.
        /// </summary>
        public static Assembly Load(string dllName)
        {
            if (sLoaded.TryGetValue(dllName, out var loaded))
            {
                return loaded;
            }
            var assembly = FindLoadedAssembly(dllName);
            if (assembly == null)
            {
                var file = Path.Combine(AppContext.BaseDirectory, dllName.EndsWith(".dll") ? dllName : dllName + ".dll");
                if (!File.Exists(file))
                {
                    D.I?.ErrorFormat("HotFixMgr: assembly {0} not found ({1})", dllName, file);
                    return null;
                }
                assembly = Assembly.LoadFrom(file);
            }
            sLoaded[dllName] = assembly;
            D.I?.InfoFormat("HotFixMgr: loaded {0}", assembly.GetName().Name);
            return assembly;
        }

        /// <summary>
        /// Calls a static method of a type by name. The type is looked for in the named assembly and,
        /// where the game is one assembly, in this one. Returns what the method returns, or null when
        /// the type or method is not found.
        /// </summary>
        public static object InvokeStatic(string assemblyName, string typeName, string methodName, params object[] args)
        {
            var assemblies = new[] { FindLoadedAssembly(assemblyName), typeof(HotFixMgr).Assembly }
                .Where(a => a != null).Distinct();
            var type = assemblies.Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                D.I?.ErrorFormatWithoutStackTrace("HotFixMgr: {0} not found (looked in {1}); {0}.{2} is not called",
                    typeName, string.Join(", ", assemblies.Select(a => a.GetName().Name).Prepend(assemblyName).Distinct()), methodName);
                return null;
            }
            var method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (method == null)
            {
                D.I?.ErrorFormat("HotFixMgr: {0} has no static method {1}", typeName, methodName);
                return null;
            }
            D.I?.InfoFormat("HotFixMgr: calling {0}.{1}", typeName, methodName);
            return method.Invoke(null, args);
        }

        static Assembly FindLoadedAssembly(string name)
        {
            if (sLoaded.TryGetValue(name, out var loaded))
            {
                return loaded;
            }
            var simpleName = name.EndsWith(".dll") ? name.Substring(0, name.Length - 4) : name;
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == simpleName);
        }
    }
}
