/*
 * Builds a lookup from red point type to a static predicate found by reflection on
 * RedPointCollectConfig. It then answers whether a child node's collection passes, is interrupted,
 * or has no rule. The table is filled once in the constructor and is only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Sirenix.Utilities;

namespace Red
{
    public class RedPointCollectCondition
    {
        /// <summary>
        /// 具体处理者字典
        /// </summary>
        private Dictionary<RedPointType, Func<RedPointType, bool>> disptacherDic
                = new Dictionary<RedPointType, Func<RedPointType, bool>>(RedPointTypeEqualityComparer.Instance);

        public RedPointCollectCondition()
        {
            ScanRedPointEvent(typeof(RedPointCollectConfig));
        }

        /// <summary>
        /// 扫描红点收集配置
        /// </summary>
        /// <param name="classType"></param>
        private void ScanRedPointEvent(IReflect classType)
        {
            // Both public and non-public static methods are scanned; instance methods are ignored.
            foreach (MethodInfo methodInfo in classType.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                var attribute = methodInfo.GetCustomAttribute<RedPointCollectAttribute>();
                // Tagged methods with any other return type are skipped without error.
                if (attribute != null && methodInfo.ReturnType ==  typeof(bool))
                {
                    // Throws if the method's parameters are not a single RedPointType, so a
                    // wrongly shaped tagged method makes construction fail.
                    var @delegate = Delegate.CreateDelegate(typeof(Func<RedPointType, bool>), methodInfo);
                    // Assigning through the indexer means that when two methods carry the same
                    // type, only the one scanned last is kept.
                    disptacherDic[attribute.redPointType] = (Func<RedPointType, bool>)@delegate;
                }
            }
        }
        /// <summary>
        /// 通过传参获得的反射类型，反射特性方法,
        /// 当特性方法返回为 false 返回 ConditionResult.Interrupt 中断收集节点子元素
        /// 其余返回 ConditionResult.Pass
        /// </summary>
        /// <param name="redPointType"></param>
        /// <param name="child"></param>
        /// <returns></returns>
        public ConditionResult CheckRedCollect(RedPointType redPointType, RedPointType child)
        {
            if (disptacherDic == null)
            {
                return ConditionResult.None;
            }
            // A type with no tagged method yields None, so the caller can treat it as having no
            // condition.
            if (disptacherDic.TryGetValue(redPointType, out var func))
            {
                if (func != null)
                {
                    // The predicate receives the child, not the key. For example, key A with child
                    // B calls A's method with B.
                    return func.Invoke(child) ? ConditionResult.Pass : ConditionResult.Interrupt;
                }
            }
            return ConditionResult.None;
        }
    }
}
