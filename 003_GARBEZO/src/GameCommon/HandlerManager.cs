/*
 * Finds attributed handler methods by reflection and indexes them for lookup by key. ScanHandler
 * walks the subtypes of a base type and hands each matching method to a preprocessor that builds a
 * HandlerEntry. It then stores the entries under attribute type, base type and key. The GM,
 * message and numeric-watcher regions each supply their own key rule and Get method over that one
 * shared map, and the GM parameter summary is a cache filled from the map on first request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GameCommon.GM;
using GameCommon.Numeric;
using GARBEZO;

namespace GameCommon
{
    public abstract class HandlerEntry<TKey> : IHandlerEntry
    {
        public TKey Key { get; }
        public Type DeclaringType { get; }
        private Reflection.IProxyMethodInfo mMethod;
        private MethodInfo mMethodInfo;

        protected HandlerEntry(TKey key, Type declaringType, MethodInfo method)
        {
            Key = key;
            DeclaringType = declaringType;
            mMethodInfo = method;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual object Invoke(object target, params object[] args)
        {
            // The proxy is built on the first call from the stored MethodInfo and kept in mMethod;
            // subclasses that override Invoke, like GMHandlerEntry, never build it.
            mMethod ??= CreateMethod();
            return mMethod.Invoke(target, args);
        }

        private Reflection.IProxyMethodInfo CreateMethod()
        {
            return Reflection.ReflectionHelper.CreateProxyMethodInfo(GetMethodInfo());
        }

        protected MethodInfo GetMethodInfo()
        {
            return mMethodInfo;
        }
    }

    public class HandlerManager : Singleton<HandlerManager>
    {
        /// <summary>
        /// Maps attribute type to base type to key to entry. Keys are stored as object, so a long
        /// key is boxed and only matches a lookup with a boxed long: a boxed int 5 does not find
        /// long 5.
        /// </summary>
        private Dictionary<Type, Dictionary<Type, Dictionary<object, IHandlerEntry>>> mHandlerMap = new();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public THandler GetHandler<TAttribute, THandler, TKey>(Type baseType, TKey key)
            where TAttribute : Attribute where THandler : HandlerEntry<TKey>
        {
            // A missing level at any step returns null rather than throwing, and the final as-cast
            // also yields null when the stored entry is of another handler type.
            if (!mHandlerMap.TryGetValue(typeof(TAttribute), out var scope))
            {
                return default;
            }

            if (!scope.TryGetValue(baseType, out var handlerHolder))
            {
                return default;
            }

            if (!handlerHolder.TryGetValue(key, out var handlerEntry))
            {
                return default;
            }

            return handlerEntry as THandler;
        }

        public void ScanHandler<TAttribute, TKey>(Type baseType, Func<MethodInfo, TAttribute, HandlerEntry<TKey>> preprocessor)
            where TAttribute : Attribute
        {
            long startTime = TimeUtility.FastTime;
            if (!mHandlerMap.TryGetValue(typeof(TAttribute), out var holder))
            {
                holder = new Dictionary<Type, Dictionary<object, IHandlerEntry>>();
                mHandlerMap[typeof(TAttribute)] = holder;
            }

            // The base type's table is replaced whole, so a rescan drops entries from earlier
            // scans instead of merging with them.
            holder.Remove(baseType);
            var handlerHolder = new Dictionary<object, IHandlerEntry>();
            holder[baseType] = handlerHolder;
            IEnumerable<TypeManager.TypeHolder> types = TypeManager.Instance.CollectSubtypes(baseType, true);
            var interfaces = baseType.GetInterfaces();
            // If the base type implements IComponentProvider<T>, subtypes of T are scanned too and
            // share the same key table, so keys must be unique across both sets.
            var providerInterface = interfaces.FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IComponentProvider<>));
            Type componentType = providerInterface?.GetGenericArguments()[0];
            if (componentType!=null)
            {
                types = types.Concat(TypeManager.Instance.CollectSubtypes(componentType, true));
            }
            foreach (var type in types)
            {
                var typeInfo = type.type;
                // Only non-public instance methods are examined; public and static methods are
                // ignored even with the attribute. Protected or internal methods are also returned
                // for each scanned subtype that inherits them, so one key can come up more than
                // once.
                var methods = typeInfo.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (var method in methods)
                {
                    var attr = method.GetCustomAttribute<TAttribute>();
                    if (attr == null)
                    {
                        continue;
                    }

                    var entry = preprocessor(method, attr);
                    if (entry == null)
                    {
                        continue;
                    }

                    if (entry.Key == null)
                    {
                        D.I?.Error($"Handler {entry} Key can not be null", true);
                        continue;
                    }

                    // On a duplicate key the first entry is kept and the later one is only logged,
                    // so which method wins depends on type enumeration order.
                    if (!handlerHolder.TryAdd(entry.Key, entry))
                    {
                        D.I?.Error($"Handler {entry.Key} already exists", true);
                    }
                }
            }

            long endTime = TimeUtility.FastTime;
            D.I?.Info($"ScanHandler<{typeof(TAttribute).Name}, {typeof(TKey).Name}> {baseType.Name} count: {handlerHolder.Count} usedTime: {endTime - startTime}ms");
        }

        public void Clear()
        {
            // Clears the scanned handlers and the GM caches, so scans must run again before any
            // Get call returns a handler.
            mHandlerMap.Clear();
            mCmdParamInfos.Clear();
            sGmCnNames.Clear();
            sCmd2Type.Clear();
        }

        #region GM

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GMHandlerEntry GetGMHandler(Type baseType, string cmdName)
        {
            // Keys are lowercased method names and this lookup does not lowercase, so callers must
            // pass a lowercase name: a method AddItem is found only as additem.
            return GetHandler<GMHandlerAttribute, GMHandlerEntry, string>(baseType, cmdName);
        }

        public void ScanGMHandler(Type baseType)
        {
            ScanHandler<GMHandlerAttribute, string>(baseType, FilterGMHandler);
        }
        
        public static string GetCmd2Type(string cmdName)=>sCmd2Type.GetValueOrDefault(cmdName);
        
        /// <summary>
        /// Builds the parameter cache on first use from whatever GM handlers have been scanned by
        /// then. Later scans are not seen unless HandleCmdParamsInfos runs again.
        /// </summary>
        public bool IsLocalGM(string cmdName)
        {
            //处理所有gm命令参数信息，已有则跳过
            if (mCmdParamInfos == null || mCmdParamInfos.Count == 0)
            {
                GetCmdParamsInfos();
            }

            return mCmdParamInfos.ContainsKey(cmdName);
        }

        private static HashSet<string> sGmCnNames = new();
        private static Dictionary<string,string> sCmd2Type = new();
        
        private static GMHandlerEntry FilterGMHandler(MethodInfo method, GMHandlerAttribute attribute)
        {
            ParameterInfo[] parameters = method.GetParameters();
            string cmdName = method.Name.ToLower();
            // CmdParamInfo starts with the attribute's Detail, then one item per parameter (type
            // name, lowercased name, default), joined by "| ". A method (string Name, int count =
            // 1) with Detail d gives "d| String name  | Int32 count 1"; the double space comes
            // from the single space used when there is no default.
            var cmdParamInfoList = new List<string>()
            {
                attribute.Detail
            };
            foreach (var parameterInfo in parameters)
            {
                Type type = parameterInfo.ParameterType;
                string name = parameterInfo.Name.ToLower();
                string defaultValue = parameterInfo.HasDefaultValue ? $"{parameterInfo.DefaultValue}" : " ";
                cmdParamInfoList.Add($"{type.Name} {name} {defaultValue}");
            }
            return new GMHandlerEntry(cmdName, method.DeclaringType, method)
            {
                MenuType = attribute.MenuType,
                Detail = attribute.Detail,
                CmdParamInfo = string.Join("| ", cmdParamInfoList)
            };
        }

        /// <summary>
        /// 返回GM键值对
        /// </summary>
        public Dictionary<string, string> GetCmdParamsInfos()
        {
            // An empty cache counts as unbuilt, so while no GM handlers are scanned it is rebuilt
            // on every call.
            if (mCmdParamInfos == null || mCmdParamInfos.Count == 0)
            {
                HandleCmdParamsInfos();
            }

            return mCmdParamInfos;
        }

        private Dictionary<string, string> mCmdParamInfos = new();

        public void HandleCmdParamsInfos()
        {
            // A new dictionary replaces the old one, so a reference returned earlier by
            // GetCmdParamsInfos keeps the old contents.
            mCmdParamInfos = new Dictionary<string, string>();
            if (mHandlerMap.TryGetValue(typeof(GMHandlerAttribute), out var scope))
            {
                foreach (var kv in scope)
                {
                    var type = kv.Key;
                    var typeName = type.Name;
                    var handlerHolder = kv.Value;
                    foreach (var value in handlerHolder.Values)
                    {
                        var handler = value as GMHandlerEntry;
                        var cmdName = handler.Key;
                        // The cache is flat across all base types, so a command name found under
                        // two of them keeps whichever is enumerated first and logs the other.
                        if (mCmdParamInfos.ContainsKey(cmdName))
                        {
                            D.I?.Error("GMHandler-" + cmdName + " already exists", true);
                            continue;
                        }
                        mCmdParamInfos[cmdName] = handler.CmdParamInfo;
                    }
                }
            }
        }

        #endregion

        #region Msg

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public MsgHandlerEntry GetMsgHandler(Type baseType, Type msgType)
        {
            return GetHandler<MsgHandlerAttribute, MsgHandlerEntry, string>(baseType, msgType.FullName);
        }

        public void ScanMsgHandler(Type baseType)
        {
            ScanHandler<MsgHandlerAttribute, string>(baseType, FilterMsgHandler);
        }

        private MsgHandlerEntry FilterMsgHandler(MethodInfo method, MsgHandlerAttribute attribute)
        {
            ParameterInfo[] parameters = method.GetParameters();
            int parametersLength = parameters.Length;
            // The message type is the last parameter, so a handler must take at least one
            // parameter or this indexing throws.
            ParameterInfo parameterInfo = parameters[parametersLength - 1];
            bool isResponseType = false;
            // Exactly two parameters mark the handler as IsResponseType; one parameter, or three
            // or more, leave it false.
            if (parametersLength == 2)
            {
                isResponseType = true;
            }

            bool serverOnly = attribute.ScopeType == MsgScopeType.Server;
            bool clientOnly = attribute.ScopeType == MsgScopeType.Client;
            // NeedLogin from the attribute only counts for client-scoped handlers; server and
            // other scopes always get false.
            bool needLogin = clientOnly && attribute.NeedLogin;

            return new MsgHandlerEntry(parameterInfo.ParameterType.FullName, method.DeclaringType, method,
                parameterInfo.ParameterType)
            {
                IsResponseType = isResponseType,
                ServerOnly = serverOnly,
                ClientOnly = clientOnly,
                NeedLogin = needLogin,
            };
        }

        #endregion


        #region NumericWatcher

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public NumericHandlerEntry GetNumericHandler(Type baseType, long numericType)
        {
            return GetHandler<NumericWatcherAttribute, NumericHandlerEntry, long>(baseType, numericType);
        }

        public void ScanNumericHandler(Type baseType)
        {
            ScanHandler<NumericWatcherAttribute, long>(baseType, FilterNumericHandler);
        }

        private NumericHandlerEntry FilterNumericHandler(MethodInfo method, NumericWatcherAttribute attribute)
        {
            // Keyed by the attribute's numeric type, so two watchers for the same value under one
            // base type collide, and the later one is dropped.
            return new NumericHandlerEntry(attribute.NumericType, method.DeclaringType, method);
        }

        #endregion
    }

    public class GMHandlerEntry : HandlerEntry<string>
    {
        public GMMenuType MenuType { get; init; }
        public string Detail { get; init; }
        public string CmdParamInfo { get; init; }

        private GMMethod mGMMethod;

        public GMHandlerEntry(string name, Type declaringType, MethodInfo method) : base(name, declaringType, method)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Threading.Tasks.Task<(ErrorCode, string)> ExecuteAsync(object target, List<string> args)
        {
            // The GMMethod is created on the first call from the key, method info, menu type and
            // detail, and it is reused after that.
            mGMMethod ??= CreateGMMethod();

            return mGMMethod.ExecuteAsync(target, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override object Invoke(object target, params object[] args)
        {
            // Each argument is converted with ToString so the call takes the same string path as
            // ExecuteAsync, and a null args array gives an empty list. The object returned is the
            // Task, not its result, so callers must await it.
            using var _ = Pool.ListPool<string>.Get(out var param);
            if (args != null)
            {
                foreach (var value in args)
                {
                    param.Add(value.ToString());
                }
            }

            return ExecuteAsync(target, param);
        }

        private GMMethod CreateGMMethod()
        {
            return GMMethod.Create(Key, GetMethodInfo(), MenuType, Detail);
        }
    }

    public class MsgHandlerEntry : HandlerEntry<string>
    {
        public Type MsgType { get; init; }
        public bool ServerOnly { get; init; }
        public bool NeedLogin { get; init; }
        public bool IsResponseType { get; init; }

        public bool ClientOnly { get; init; }

        public MsgHandlerEntry(string key, Type declaringType, MethodInfo method, Type msgType) : base(
            key, declaringType, method)
        {
            MsgType = msgType;
        }
    }

    public class NumericHandlerEntry : HandlerEntry<long>
    {
        public NumericHandlerEntry(long key, Type declaringType, MethodInfo method) : base(key, declaringType, method)
        {
        }
    }
}
