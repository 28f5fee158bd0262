/*
 * Pools reference-type instances by exact type so they can be reused instead of reallocated. The
 * singleton pool keeps a stack per type: Get pops an instance or creates one with Activator, and
 * Return resets the object and pushes it. The helper decides once per type whether a reset
 * instance matches a fresh one, by building a sample and inspecting every field. It caches that
 * verdict along with Clear methods, Count properties and collection-field flags, which reset uses
 * to clear collections in place and restore other fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GARBEZO;
using Game.Extensions;
using GameCommon.Reflection;
using JetBrains.Annotations;

namespace GameCommon.Pool
{
    /// <summary>可回收的对象池，可以回收类的实例，以免Struct时引发的 GC 内存问题</summary>
    /// <remarks>仅支持类类型，类类型 必须有默认构造函数</remarks>
    public class RecyclableObjectPool : Singleton<RecyclableObjectPool>
    {
        /// <summary>
        /// False by default; while false, Get only constructs new instances and Return discards
        /// what it is given.
        /// </summary>
        [PublicAPI]
        public bool IsEnabled { get; set; }

        public object Get(Type type)
        {
            if (!IsEnabled)
            {
                return Activator.CreateInstance(type);
            }

            // Non-recyclable types are still served, just built fresh each time.
            if (!RecyclableObjectHelper.IsTypeRecyclable(type))
            {
                D.I?.WarnFormatWithoutStackTrace("type {0} is not recyclable", type);
                return Activator.CreateInstance(type);
            }

            if (!mPool.TryGetValue(type, out var stack))
            {
                stack = new Stack<object>();
                mPool[type] = stack;
            }

            // An empty stack means nothing of this type has been returned yet, so a new instance
            // is built.
            if (stack.Count <= 0)
            {
                return Activator.CreateInstance(type);
            }

            return stack.Pop();
        }

        /// <summary>
        /// The new() constraint does not cover recyclability; the same checks as the Type overload
        /// apply.
        /// </summary>
        public T Get<T>() where T : new()
        {
            return (T)Get(typeof(T));
        }

        [PublicAPI]
        public void Return(object obj)
        {
            if (!IsEnabled)
            {
                return;
            }
            
            if (obj == null)
            {
                return;
            }

            if (!RecyclableObjectHelper.IsTypeRecyclable(obj.GetType()))
            {
                D.I?.WarnFormatWithoutStackTrace("type {0} is not recyclable", obj.GetType());
                return;
            }

            // An object whose reset fails is dropped rather than pooled, so a half-reset object
            // never reaches Get.
            if (!RecyclableObjectHelper.ResetObject(obj))
            {
                return;
            }

            // The stack is keyed by runtime type, so an object returned through a base-type
            // reference is handed out only for its own type.
            if (!mPool.TryGetValue(obj.GetType(), out var stack))
            {
                stack = new Stack<object>();
                mPool[obj.GetType()] = stack;
            }

            stack.Push(obj);
        }

        [PublicAPI]
        public void Clear()
        {
            // Drops pooled instances only; the helper's per-type caches stay.
            mPool.Clear();
        }

        /// <summary>
        /// Keys are Type objects stored as object; each stack hands back the most recently returned
        /// instance first.
        /// </summary>
        private Dictionary<object, Stack<object>> mPool = new Dictionary<object, Stack<object>>();
    }

    public static class RecyclableObjectHelper
    {
        /// <summary>
        /// Negative verdicts are cached too, so a rejected type's reasons are reported only on its
        /// first check, until ClearCache.
        /// </summary>
        public static bool IsTypeRecyclable(Type type)
        {
            if (sTypeRecyclableCache.TryGetValue(type, out var result))
            {
                return result;
            }

            result = CheckTypeRecyclable(type);
            sTypeRecyclableCache[type] = result;
            return result;
        }

        /// <summary>重置对象</summary>
        /// <param name="obj">对象，不能为null</param>
        /// <returns>是否成功重置对象</returns>
        public static bool ResetObject(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Calling IsTypeRecyclable here also guarantees the collection-field cache read by
            // DoResetObject is filled for this type.
            if (!IsTypeRecyclable(obj.GetType()))
            {
                return false;
            }

            try
            {
                DoResetObject(obj);
                return true;
            }
            catch (Exception e)
            {
                D.I?.WarnFormatWithoutStackTrace("object {0} -> {1} reset failed, exception: {2}",
                    obj.GetType(), obj, e);
                return false;
            }
        }

        /// <summary>
        /// Forgets every verdict and lookup; the next check of a type rebuilds them from a new
        /// sample instance.
        /// </summary>
        public static void ClearCache()
        {
            sTypeRecyclableCache.Clear();
            sClearMethodCache.Clear();
            sCountPropertyCache.Clear();
            sCollectionFieldCache.Clear();
        }

        /// <summary>
        /// Get returns either a new or a reset instance, so the two must match. Value fields must
        /// start at default, strings null or empty, plain references null and collections empty,
        /// because reset restores exactly those states. All failures are collected and reported
        /// together.
        /// </summary>
        private static bool CheckTypeRecyclable(Type type)
        {
            if (!type.IsClass || type.IsAbstract || type.IsInterface)
            {
                D.I?.ErrorFormatWithoutStackTrace("type {0} is not recyclable, reason: must be reference type and not abstract or interface", type);
                return false;
            }

            // A parameterless constructor is required because both this check and the pool build
            // instances with Activator.CreateInstance.
            ConstructorInfo defaultCtor = type.GetConstructor(Type.EmptyTypes);
            if (defaultCtor == null || !defaultCtor.IsPublic)
            {
                D.I?.ErrorFormatWithoutStackTrace("type {0} is not recyclable, reason: must have default constructor", type);
                return false;
            }

            using ObjectPool<List<string>>.PooledObject _ = ListPool<string>.Get(out var failedReasons);
            
            // 用于测试反射获取空值，并检查其字段是否满足条件
            object instance = Activator.CreateInstance(type);
            // Every field is read from one throwaway instance made by the default constructor, so
            // constructor and initializer values are what get checked.
            foreach (FieldInfo field in ReflectionUtility.GetFields(type))
            {
                Type ft = field.FieldType;
                object v = field.GetValue(instance);
                bool isCollection = false;
                
                if (ft.IsValueType || ft.IsEnum) // 结构
                {
                    // 结构体字段的值必须为其默认值
                    if (!object.Equals(v, TypeEx.DefaultValue(ft)))
                    {
                        failedReasons.Add($"field {field.Name} is value type or enum, but value is not default");
                    }
                }
                else if (ft == typeof(string))
                {
                    if (!string.IsNullOrEmpty((string)v))
                    {
                        failedReasons.Add($"field {field.Name} is string, but value is not NullOrEmpty");
                    }
                }
                else if (ft.IsArray) // 数组
                {
                    failedReasons.Add($"field {field.Name} is array which is not supported now");
                }
                else if (typeof(System.Collections.ICollection).IsAssignableFrom(ft)) // 集合
                {
                    isCollection = true;
                    // Records that the field is a collection and whether a fresh instance gives it
                    // a value; DoResetObject relies on both flags.
                    sCollectionFieldCache[field] = (true, v != null);
                    // 必须要有Clear方法
                    if (GetClearMethod(ft) == null)
                    {
                        // Without a public Clear, the collection could not be emptied in place
                        // during reset.
                        failedReasons.Add($"field {field.Name} is collection, but `public void Clear()` method is not found");
                    }

                    if (v != null)
                    {
                        var collection = (System.Collections.ICollection)v;
                        // 集合必须为空
                        if (collection.Count > 0)
                        {
                            failedReasons.Add($"field {field.Name} is collection, but count is not 0");
                        }
                    }
                }
                else if (ft.GetInterfaces().Any(x => x.IsGenericType &&
                                                     x.GetGenericTypeDefinition() == typeof(ICollection<>))) // 实现 ICollection<T> 的集合
                {
                    isCollection = true;
                    sCollectionFieldCache[field] = (true, v != null);
                    // ICollection<T> 一定要有 Clear 方法
                    // 必须要有Count方法
                    if (v != null)
                    {
                        // For an interface-typed field, Count is read through its ICollection<T>
                        // interface; a concrete type supplies its own Count.
                        if (GetCountProperty(ft.IsInterface
                                ? ft.GetInterfaces().First(x => x.IsGenericType &&
                                                                x.GetGenericTypeDefinition() == typeof(ICollection<>))
                                : ft).GetValue(v) > 0)
                        {
                            // 集合必须为空
                            failedReasons.Add($"field {field.Name} is collection, but count is not 0");
                        }
                    }
                }
                else // 引用类型
                {
                    // Any other reference must start null, because reset sets it back to null.
                    if (v != null)
                    {
                        failedReasons.Add($"field {field.Name} is reference type, but value is not null");
                    }
                }
                // 如果是只读（明确不允许设置值的，不是只读字段）字段，则必须是集合类型
                if (field.IsInitOnly && !isCollection)
                {
                    // Readonly fields pass only as collections, which reset clears in place
                    // instead of reassigning.
                    failedReasons.Add($"field {field.Name} is InitOnly, but it is not collection");
                }
            }
            
            if (failedReasons.Count > 0)
            {
                D.I?.ErrorFormatWithoutStackTrace("type {0} is not recyclable, reason: \n\t{1}", type, string.Join("\n\t", failedReasons));
                return false;
            }

            return true;
        }

        // 重置对象
        private static void DoResetObject(object obj)
        {
            // Walks the same fields as the check and reverts each one: value types to default,
            // strings and plain references to null, and collections cleared in place so their
            // instances are kept. For example an int 5 becomes 0 and a list of three items becomes
            // empty.
            foreach (FieldInfo field in ReflectionUtility.GetFields(obj.GetType()))
            {
                Type t = field.FieldType;
                object v = field.GetValue(obj);
                // Fields absent from the cache yield (false, false) and are treated as
                // non-collections.
                var collectionInfo = sCollectionFieldCache.GetValueOrDefault(field);
                if (v == null) // 引用类型且值为空或者集合类型但是没有初始值，跳过
                {
                    // 集合类型且有初始值，为了安全还是要new一个
                    if (collectionInfo is { Item1: true, Item2: true })
                    {
                        D.I?.WarnFormatWithoutStackTrace("field {0}.{1} is collection with init value must not be null when reset", field.DeclaringType, field.Name);
                        // A collection that a fresh instance had set but that is now null is
                        // replaced with a new instance of the field's declared type.
                        field.SetValue(obj, Activator.CreateInstance(t));
                    }
                    continue;
                }
                
                if (t.IsValueType || t.IsEnum) // 结构且不为null
                {
                    // 结构体字段重置为默认值
                    field.SetValue(obj, TypeEx.DefaultValue(t));
                }
                else if (t == typeof(string)) // 字符串
                {
                    field.SetValue(obj, null);
                }
                else // 其他（引用类型且不为null）
                {
                    // 都是集合类型
                    if (collectionInfo is { Item1: true })
                    {
                        // 使用IProxyMethodInfo调用ICollection的Clear方法
                        GetClearMethod(t).Invoke(v, Array.Empty<object>());
                    }
                    else
                    {
                        // Non-collection references are dropped rather than reused.
                        field.SetValue(obj, null);
                    }
                }
            }
        }

        /// <summary>
        /// A missing Clear is cached as null, so the reflection lookup is not repeated.
        /// </summary>
        private static IProxyMethodInfo GetClearMethod(Type type)
        {
            if (sClearMethodCache.TryGetValue(type, out var result))
            {
                return result;
            }

            MethodInfo methodInfo = type.GetMethod("Clear", (BindingFlags.Instance | BindingFlags.Public));
            if (methodInfo == null)
            {
                sClearMethodCache[type] = null;
                return null;
            }
            result = ReflectionHelper.CreateProxyMethodInfo(methodInfo);
            sClearMethodCache[type] = result;
            return result;
        }
        
        /// <summary>
        /// Same caching as GetClearMethod; the proxy is cast so Count is read as an int.
        /// </summary>
        private static IProxyPropertyInfo<int> GetCountProperty(Type type)
        {
            if (sCountPropertyCache.TryGetValue(type, out var result))
            {
                return result;
            }

            var prop = type.GetProperty("Count", (BindingFlags.Instance | BindingFlags.Public));
            if (prop == null)
            {
                sCountPropertyCache[type] = null;
                return null;
            }
            result = (IProxyPropertyInfo<int>) ReflectionHelper.CreateProxyPropertyInfo(prop);
            sCountPropertyCache[type] = result;
            return result;
        }
        

        private static Dictionary<Type, bool> sTypeRecyclableCache = new Dictionary<Type, bool>();
        private static Dictionary<Type, IProxyMethodInfo> sClearMethodCache = new Dictionary<Type, IProxyMethodInfo>();
        private static Dictionary<Type, IProxyPropertyInfo<int>> sCountPropertyCache = new Dictionary<Type, IProxyPropertyInfo<int>>();
        /// <summary>
        /// Filled only by CheckTypeRecyclable and keyed by FieldInfo; the tuple means (is a
        /// collection, was non-null on a fresh instance).
        /// </summary>
        private static Dictionary<FieldInfo, (bool isCollection, bool isInitialized)> sCollectionFieldCache = new Dictionary<FieldInfo, (bool, bool)>();
    }
}
