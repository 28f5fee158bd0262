/*
 * Singleton registry that holds reflected type data and caches it. ScanTypes, or SetAllTypes, must
 * fill the full-name-to-type table first, because CollectSubtypes, GetTypeByFullName and
 * IterTypeWithAttribute read only from that table. ScanTypes keeps concrete, top-level,
 * non-generic-definition classes that implement IScannable. The remaining methods memoize
 * reflection results per type or provider, including null results, and Clear empties every table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Game.Extensions;
using GameCommon.Pool;
using GARBEZO;

namespace GameCommon
{
    public class TypeManager : Singleton<TypeManager>
    {
        /// <summary>
        /// One subtype entry: the type, its AliasName and its Order value, which is used for
        /// sorting.
        /// </summary>
        public struct TypeHolder
        {
            public Type type;
            public string name;
            public int order;
        }

        private Dictionary<string, Type> mAllTypes = new();
        private Dictionary<Type, List<TypeHolder>> mSubtypes = new();
        /// <summary>
        /// Keyed by provider and then by attribute type. A null entry records that the attribute is
        /// absent, so the lookup is not repeated.
        /// </summary>
        private Dictionary<ICustomAttributeProvider, Dictionary<Type, Attribute>> mAttributeCache = new();
        private Dictionary<Type, Type> mCompTypes = new();
        private Dictionary<Type, ConstructorInfo> mCompConstructors = new();

        public IEnumerable<TypeHolder> CollectSubtypes(Type baseType, bool checkDuplicateName = true)
        {
            // On a cache hit, checkDuplicateName is ignored, so the flag passed on the first call
            // for a base type decides the result.
            if (mSubtypes.TryGetValue(baseType, out var subtypes))
            {
                return subtypes;
            }
            // IsAssignableFrom is also true for baseType itself, so baseType is included whenever
            // it is in the table.
            var types = mAllTypes.Values.Where(baseType.IsAssignableFrom);
            var list = new List<TypeHolder>();
            using (HashSetPool<string>.Get(out var nameSet))
            {
                foreach (var type in types)
                {
                    var name = type.AliasName();
                    if (checkDuplicateName)
                    {
                        if (nameSet.Contains(name))
                        {
                            throw new Exception($"CollectSubtypes {baseType.Name} Error: duplicate name {name}, subType: {type.Name}");
                        }
                    }

                    // Any throw here happens before mSubtypes is written, so nothing is cached and
                    // the next call scans again.
                    if (string.IsNullOrWhiteSpace(name) || name.Contains(" "))
                    {
                        throw new Exception($"CollectSubtypes {baseType.Name} Error: invalid name {name}, subType: {type.Name}");
                    }

                    list.Add(new TypeHolder()
                    {
                        type = type,
                        name = name,
                        order = type.Order()
                    });
                    if (checkDuplicateName)
                    {
                        nameSet.Add(name);
                    }
                }
                // Ascending by Order. List.Sort is not stable, so types with equal Order have no
                // fixed relative position.
                list.Sort((a, b) => a.order - b.order);
                mSubtypes[baseType] = list;
                return list;
            }
        }

        public Type GetTypeByFullName(string fullName)
        {
            return mAllTypes.GetValueOrDefault(fullName);
        }

        public IReadOnlyCollection<Type> ScanTypes(IEnumerable<Assembly> assemblies)
        {
            var sw = new Stopwatch();
            sw.Start();
            // Assembly.GetTypes throws ReflectionTypeLoadException if any type in an assembly
            // fails to load, which aborts the whole scan.
            var allTypes = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IScannable).IsAssignableFrom(t) && !t.IsGenericTypeDefinition && !t.IsNested);
            mAllTypes = new();
            foreach (var type in allTypes)
            {
                var name = type.FullName;
                // Types without a FullName are skipped. If two types share a full name, the later
                // one overwrites the earlier.
                if (name != null)
                {
                    mAllTypes[name] = type;
                }
            }
            sw.Stop();
            D.I?.InfoFormat("ScanTypes: {0} types, {1} ms", mAllTypes.Count, sw.ElapsedMilliseconds);
            // Returns the live Values collection of the new table, not a copy.
            return mAllTypes.Values;
        }

        public void SetAllTypes(Dictionary<string, Type> types)
        {
            // Keeps the caller's dictionary by reference, so later changes on either side are
            // shared, and Clear also empties it.
            mAllTypes = types;
        }
        public IEnumerable<Type> IterTypeWithAttribute<T>() where T : Attribute
        {
            // A lazy iterator that reads reflection directly without the attribute cache, so it
            // runs only as the result is enumerated.
            foreach (var type in mAllTypes.Values)
            {
                var attr = type.GetCustomAttribute<T>();
                if (attr != null)
                {
                    yield return type;
                }
            }
        }

        public T GetCustomAttribute<T>(ICustomAttributeProvider provider) where T : Attribute
        {
            var at = typeof(T);
            if (mAttributeCache.TryGetValue(provider, out var cache))
            {
                if (cache.TryGetValue(at, out var cachedAttr))
                {
                    return (T)cachedAttr;
                }
            }
            else
            {
                cache = new Dictionary<Type, Attribute>();
                mAttributeCache[provider] = cache;
            }

            // Inherited attributes count. When several match, only the first is kept, and a
            // missing attribute is cached as null.
            var attrs = provider.GetCustomAttributes(at, true);
            var attr = attrs.Length > 0 ? (T)attrs[0] : default;
            cache[at] = attr;
            return attr;
        }
        public Type GetCompType(Type type)
        {
            if (mCompTypes.TryGetValue(type, out var compType))
            {
                return compType;
            }
            // The type argument of the first IComponentProvider<> interface the type implements,
            // or null if it implements none.
            compType = type.GetInterfaces().FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IComponentProvider<>))?.GetGenericArguments()[0];
            mCompTypes[type] = compType;
            return compType;
        }
        public ConstructorInfo GetCompConstructor(Type type, Type providerType)
        {
            if (mCompConstructors.TryGetValue(type, out var constructor))
            {
                return constructor;
            }
            // Looks for a public constructor taking exactly providerType. The cache is keyed by
            // type alone, so a later call with a different providerType gets the first result.
            constructor = type.GetConstructor(new Type[] { providerType });
            mCompConstructors[type] = constructor;
            return constructor;
        }
        public void Clear()
        {
            // Empties every table in place rather than replacing it.
            mAllTypes.Clear();
            mSubtypes.Clear();
            mAttributeCache.Clear();
            mCompTypes.Clear();
            mCompConstructors.Clear();
        }
    }
}
