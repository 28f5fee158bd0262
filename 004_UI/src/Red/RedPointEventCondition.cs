/*
 * Holds int-returning red-point callbacks keyed by red-point type and by the exact parameter class
 * they accept. The constructor registers every static method on RedPointEventConfig that carries
 * RedPointEventAttribute and returns int. Callers can add more through the typed AddRedPointEvent
 * overloads, which all funnel into one private method. CheckRedCount picks the callback whose key
 * matches the runtime type of the supplied parameter and runs it through that object. It adds the
 * result to the count; int.MinValue is reserved to zero the count and interrupt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sirenix.Utilities;

namespace Red
{
    /// <summary>
    /// 事件条件类，用于管理和检查基于事件的红点条件。
    /// </summary>
    public class RedPointEventCondition : IRedPointCondition
    {
        /// <summary>
        /// The outer key is the red-point type and the inner key is the RedPointParam class a
        /// callback expects, so a type can have one callback per parameter shape.
        /// </summary>
        private Dictionary<RedPointType, Dictionary<Type, Delegate>> disptacherDic = 
            new Dictionary<RedPointType, Dictionary<Type, Delegate>>(RedPointTypeEqualityComparer.Instance);

        /// <summary>
        /// 初始化事件条件类的新实例。
        /// </summary>
        public RedPointEventCondition()
        {
            ScanRedPointEvent(typeof(RedPointEventConfig));
        }

        /// <summary>
        /// 扫描指定类型中的红点事件方法。
        /// </summary>
        /// <param name="classType">扫描事件方法的类型。</param>
        private void ScanRedPointEvent(IReflect classType)
        {
            // Public and non-public static methods are scanned; instance methods are not picked
            // up.
            var methodInfos = classType.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var methodInfo in methodInfos)
            {
                var redPointEventAttribute = methodInfo.GetCustomAttribute<RedPointEventAttribute>();
                // Methods without the attribute, or returning anything other than int, are skipped
                // silently.
                if (redPointEventAttribute == null || methodInfo.ReturnType != typeof(int))
                {
                    continue;
                }
                
                Type[] parameterTypes = methodInfo.GetParameters().Select((parameter) => parameter.ParameterType).ToArray();
                Type paramType = RedPointParamHelper.GetParamType(parameterTypes);
                // The delegate type is built from the parameter types, so it must match the method
                // signature or CreateDelegate throws.
                Delegate callback = Delegate.CreateDelegate(RedPointParamHelper.GetDelegateType(parameterTypes), methodInfo);
                AddRedPointEvent(redPointEventAttribute.redPointType, paramType, callback);
            }
        }
        
        /// <summary>
        /// 添加无参数的红点事件。
        /// </summary>
        /// <param name="pointType">红点类型。</param>
        /// <param name="callback">事件回调函数。</param>
        public void AddRedPointEvent(RedPointType pointType, Func<int> callback)
        {
            // No-argument callbacks are keyed by plain RedPointParam, which is also what
            // CheckRedCount substitutes for a null parameter.
            var type = typeof(RedPointParam);
            AddRedPointEvent(pointType, type, callback);
        }

        /// <summary>
        /// 添加带一个泛型参数的红点事件。
        /// </summary>
        /// <typeparam name="T">泛型参数类型。</typeparam>
        /// <param name="pointType">红点类型。</param>
        /// <param name="callback">事件回调函数。</param>
        public void AddRedPointEvent<T>(RedPointType pointType, Func<T, int> callback)
        {
            // The key is the closed generic, e.g. RedPointParam<int> for Func<int, int>, so only a
            // parameter object of exactly that class reaches this callback.
            var type = typeof(RedPointParam<T>);
            AddRedPointEvent(pointType, type, callback);
        }

        /// <summary>
        /// 添加带两个泛型参数的红点事件。
        /// </summary>
        /// <typeparam name="T1">第一个泛型参数类型。</typeparam>
        /// <typeparam name="T2">第二个泛型参数类型。</typeparam>
        /// <param name="pointType">红点类型。</param>
        /// <param name="callback">事件回调函数。</param>
        public void AddRedPointEvent<T1, T2>(RedPointType pointType, Func<T1, T2, int> callback)
        {
            var type = typeof(RedPointParam<T1, T2>);
            AddRedPointEvent(pointType, type, callback);
        }

        /// <summary>
        /// 添加带三个泛型参数的红点事件。
        /// </summary>
        /// <typeparam name="T1">第一个泛型参数类型。</typeparam>
        /// <typeparam name="T2">第二个泛型参数类型。</typeparam>
        /// <typeparam name="T3">第三个泛型参数类型。</typeparam>
        /// <param name="pointType">红点类型。</param>
        /// <param name="callback">事件回调函数。</param>
        public void AddRedPointEvent<T1, T2, T3>(RedPointType pointType, Func<T1, T2, T3, int> callback)
        {
            var type = typeof(RedPointParam<T1, T2, T3>);
            AddRedPointEvent(pointType, type, callback);
        }

        /// <summary>
        /// 添加带四个泛型参数的红点事件。
        /// </summary>
        /// <typeparam name="T1">第一个泛型参数类型。</typeparam>
        /// <typeparam name="T2">第二个泛型参数类型。</typeparam>
        /// <typeparam name="T3">第三个泛型参数类型。</typeparam>
        /// <typeparam name="T4">第四个泛型参数类型。</typeparam>
        /// <param name="pointType">红点类型。</param>
        /// <param name="callback">事件回调函数。</param>
        public void AddRedPointEvent<T1, T2, T3, T4>(RedPointType pointType, Func<T1, T2, T3, T4, int> callback)
        {
            var type = typeof(RedPointParam<T1, T2, T3, T4>);
            AddRedPointEvent(pointType, type, callback);
        }

        /// <summary>
        /// 添加带五个泛型参数的红点事件。
        /// </summary>
        /// <typeparam name="T1">第一个泛型参数类型。</typeparam>
        /// <typeparam name="T2">第二个泛型参数类型。</typeparam>
        /// <typeparam name="T3">第三个泛型参数类型。</typeparam>
        /// <typeparam name="T4">第四个泛型参数类型。</typeparam>
        /// <typeparam name="T5">第五个泛型参数类型。</typeparam>
        /// <param name="pointType">红点类型。</param>
        /// <param name="callback">事件回调函数。</param>
        public void AddRedPointEvent<T1, T2, T3, T4, T5>(RedPointType pointType, Func<T1, T2, T3, T4, T5, int> callback)
        {
            var type = typeof(RedPointParam<T1, T2, T3, T4, T5>);
            AddRedPointEvent(pointType, type, callback);
        }
        
        /// <summary>
        /// 添加红点事件。
        /// </summary>
        /// <param name="pointType">红点类型。</param>
        /// <param name="type">参数类型。</param>
        /// <param name="callback">事件回调函数。</param>
        private void AddRedPointEvent(RedPointType pointType, Type type, Delegate callback)
        {
            if (!disptacherDic.TryGetValue(pointType, out var actions))
            {
                actions = new Dictionary<Type, Delegate>();
                disptacherDic[pointType] = actions;
            }

            // Assignment rather than Add: registering the same red-point type and parameter class
            // again replaces the earlier callback.
            actions[type] = callback;
        }

        /// <summary>
        /// 检查红点条件是否满足。
        /// </summary>
        /// <param name="redPointType">红点类型。</param>
        /// <param name="param">参数基类。</param>
        /// <param name="redCount">红点计数。</param>
        /// <returns>条件检查结果。</returns>
        public ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase param, ref int redCount)
        {
            if (disptacherDic == null)
            {
                return ConditionResult.None;
            }

            // A null parameter is replaced so that no-argument callbacks are found.
            param ??= new RedPointParam();
            if (disptacherDic.TryGetValue(redPointType, out var actions)
                && actions != null
                && actions.TryGetValue(param.GetType(), out var action)
                && action != null)
            {
                // The callback runs through the parameter object's Invoke.
                int param1 = param.Invoke(action);
                // int.MinValue is a sentinel: instead of being added, it zeroes the running count
                // and returns Interrupt. Any other value, negatives included, is added; a count of
                // 2 and a result of 3 gives 5 and Pass.
                if (param1 == int.MinValue)
                {
                    redCount = 0;
                    return ConditionResult.Interrupt;
                }

                redCount += param1;
                return ConditionResult.Pass;
            }

            // With no callback for this red-point type and parameter class, the count is
            // unchanged.
            return ConditionResult.None;
        }
    }
}
