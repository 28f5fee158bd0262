/*
 * Wraps up to five arguments for a red point check in a struct and calls a delegate with them;
 * RedPointParamHelper builds the matching struct and Func types from runtime argument types.
 * Invoke casts the delegate to the Func whose parameters equal the struct's type arguments and
 * whose return type is int. A delegate of another shape, or null, yields 0 instead of throwing.
 * The helper's two methods line up by count, so GetParamType and GetDelegateType called with the
 * same types give a struct and a delegate type that fit each other.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Red
{
    public struct RedPointParam : RedPointParamBase
    {
        public int Invoke(Delegate func)
        {
            return (func as Func<int>)?.Invoke() ?? 0;
        }
    }

    public struct RedPointParam<T1> : RedPointParamBase
    {
        public T1 param1;

        public RedPointParam(T1 value1)
        {
            param1 = value1;
        }

        public int Invoke(Delegate func)
        {
            return (func as Func<T1, int>)?.Invoke(param1) ?? 0;
        }
    }

    public struct RedPointParam<T1, T2> : RedPointParamBase
    {
        public T1 param1;
        public T2 param2;

        public RedPointParam(T1 v1, T2 v2)
        {
            param1 = v1;
            param2 = v2;
        }

        public int Invoke(Delegate func)
        {
            return (func as Func<T1, T2, int>)?.Invoke(param1, param2) ?? 0;
        }
    }

    public struct RedPointParam<T1, T2, T3> : RedPointParamBase
    {
        public T1 param1;
        public T2 param2;
        public T3 param3;

        public RedPointParam(T1 v1, T2 v2, T3 v3)
        {
            param1 = v1;
            param2 = v2;
            param3 = v3;
        }

        public int Invoke(Delegate func)
        {
            return (func as Func<T1, T2, T3, int>)?.Invoke(param1, param2, param3) ?? 0;
        }

        /// <summary>
        /// Builds the delegate from reflection on each call. Unlike the Delegate overload, a method
        /// that does not bind to Func&lt;T1, T2, T3, int&gt; makes CreateDelegate throw
        /// ArgumentException rather than returning 0.
        /// </summary>
        public int Invoke(MethodInfo info)
        {
            var func = info.CreateDelegate(typeof(Func<T1, T2, T3, int>));
            return (func as Func<T1, T2, T3, int>)?.Invoke(param1, param2, param3) ?? 0;
        }
    }

    public struct RedPointParam<T1, T2, T3, T4> : RedPointParamBase
    {
        public T1 param1;
        public T2 param2;
        public T3 param3;
        public T4 param4;

        public RedPointParam(T1 v1, T2 v2, T3 v3, T4 v4)
        {
            param1 = v1;
            param2 = v2;
            param3 = v3;
            param4 = v4;
        }

        public int Invoke(Delegate func)
        {
            return (func as Func<T1, T2, T3, T4, int>)?.Invoke(param1, param2, param3, param4) ?? 0;
        }
    }

    public struct RedPointParam<T1, T2, T3, T4, T5> : RedPointParamBase
    {
        public T1 param1;
        public T2 param2;
        public T3 param3;
        public T4 param4;
        public T5 param5;

        public RedPointParam(T1 v1, T2 v2, T3 v3, T4 v4, T5 v5)
        {
            param1 = v1;
            param2 = v2;
            param3 = v3;
            param4 = v4;
            param5 = v5;
        }

        public int Invoke(Delegate func)
        {
            return (func as Func<T1, T2, T3, T4, T5, int>)?.Invoke(param1, param2, param3, param4, param5) ?? 0;
        }
    }

    public static class RedPointParamHelper
    {
        /// <summary>
        /// Both tables map an argument count from 0 to 5 to an open generic type, or to the
        /// non-generic RedPointParam for 0. They are static and filled lazily on the first call.
        /// </summary>
        private static Dictionary<int, Type> mTypeInfos;
        private static Dictionary<int, Type> mDelegateTypes;

        /// <summary>
        /// Example: GetParamType(typeof(int), typeof(string)) finds RedPointParam&lt;,&gt; under
        /// count 2 and closes it to RedPointParam&lt;int, string&gt;. With no types it returns the
        /// plain RedPointParam, and with more than five it returns null.
        /// </summary>
        public static Type GetParamType(params Type[] types)
        {
            if (mTypeInfos == null)
            {
                mTypeInfos = new Dictionary<int, Type>();
                mTypeInfos.Add(0, typeof(RedPointParam));
                mTypeInfos.Add(1, typeof(RedPointParam<>));
                mTypeInfos.Add(2, typeof(RedPointParam<,>));
                mTypeInfos.Add(3, typeof(RedPointParam<,,>));
                mTypeInfos.Add(4, typeof(RedPointParam<,,,>));
                mTypeInfos.Add(5, typeof(RedPointParam<,,,,>));
            }
            var count = types.Length;
            if (mTypeInfos.TryGetValue(count, out var tempType))
            {
                if (tempType != null)
                {
                    // Only the count-0 entry is not a generic definition, so it is returned as is.
                    if (!tempType.IsGenericTypeDefinition)
                    {
                        return tempType;
                    }
                    return tempType.MakeGenericType(types);
                }
            }
            return null;
        }

        /// <summary>
        /// Appends int as the return type. Example: (int, string) becomes Func&lt;int, string,
        /// int&gt;, and with no types the open Func&lt;&gt; is closed over int alone, giving
        /// Func&lt;int&gt;. More than five types returns null.
        /// </summary>
        public static Type GetDelegateType(params Type[] types)
        {
            if (mDelegateTypes == null)
            {
                mDelegateTypes = new Dictionary<int, Type>();
                mDelegateTypes.Add(0, typeof(Func<>));
                mDelegateTypes.Add(1, typeof(Func<,>));
                mDelegateTypes.Add(2, typeof(Func<,,>));
                mDelegateTypes.Add(3, typeof(Func<,,,>));
                mDelegateTypes.Add(4, typeof(Func<,,,,>));
                mDelegateTypes.Add(5, typeof(Func<,,,,,>));
            }
            var count = types.Length;
            var tempTypes = new Type[count + 1];
            for (var i = 0; i < count; i++)
            {
                tempTypes[i] = types[i];
            }
            tempTypes[count] = typeof(int);
            if (mDelegateTypes.TryGetValue(count, out var tempType))
            {
                if (tempType != null)
                {
                    if (!tempType.IsGenericTypeDefinition)
                    {
                        return tempType;
                    }
                    return tempType.MakeGenericType(tempTypes);
                }
            }
            return null;
        }
    }
}
