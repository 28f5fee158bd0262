/*
 * Gates red points on unlocked game functions. The constructor maps each RedPointType carrying
 * RedPointFunctionAttribute to its function list and subscribes to function-state changes; Dispose
 * undoes the subscription. CheckRedCount zeroes the count and interrupts when the red-point
 * function itself or any listed function is locked; otherwise it returns None without touching the
 * count. A state change refreshes the affected red points, or all of them when the red-point
 * function itself changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameCommon.Const;
using GameCommon;
using GameEvent;
using Logic;

namespace Red
{
    /// <summary>
    /// 红点功能属性类，用于标记红点类型与功能类型的关联关系。
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class RedPointFunctionAttribute : Attribute
    {
        /// <summary>
        /// 获取与红点相关的功能类型列表。
        /// </summary>
        public FunctionType[] FunctionType { get; }

        /// <summary>
        /// 初始化RedPointFunctionAttribute类的新实例。
        /// </summary>
        /// <param name="functionType">与红点相关的功能类型列表。</param>
        public RedPointFunctionAttribute(params FunctionType[] functionType)
        {
            // With no arguments the array is empty, which CheckRedCount treats the same as having
            // no attribute.
            FunctionType = functionType;
        }
    }
    
    /// <summary>
    /// 功能条件类，用于管理和检查功能条件。
    /// </summary>
    public class RedPointFunctionCondition : IRedPointCondition, IDisposable
    {
        private Dictionary<RedPointType, FunctionType[]>  judegeDic;
        
        /// <summary>
        /// 初始化功能条件类的新实例。
        /// </summary>
        public RedPointFunctionCondition()
        {
            judegeDic = new Dictionary<RedPointType, FunctionType[]>(RedPointTypeEqualityComparer.Instance);
            var type = typeof(RedPointType);
            foreach (RedPointType item in Enum.GetValues(type))
            {
                var fieldInfo = type.GetField(item.ToString());
                if (fieldInfo == null)
                {
                    continue;
                }
                var attribute = fieldInfo.GetCustomAttribute<RedPointFunctionAttribute>();
                if (attribute == null)
                {
                    continue;
                }
                judegeDic[item] = attribute.FunctionType;
            }
            // Registered with this as owner, so Dispose can remove it by owner.
            EventMgr.I.RegisterEvent<int,bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }
        
        /// <summary>
        /// 释放资源。
        /// </summary>
        public void Dispose()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// 处理功能状态改变的方法。
        /// </summary>
        /// <param name="functionTypeInt">功能类型整数值。</param>
        /// <param name="ret">是否改变</param>
        private void OnFunctionStateChange(int functionTypeInt,bool ret)
        {
            // 如果没改变，不处理
            if (!ret)
            {
                return;
            }
            
            // 红点功能本身状态改变时，刷新全部红点。
            FunctionType functionType = (FunctionType) functionTypeInt;
            // A change to the red-point function affects every dot, so everything is refreshed and
            // the per-type scan is skipped.
            if (functionType == FunctionType.RedPoint)
            {
                Singleton<RedPointManager>.Instance.RefreshAll();
                return;
            }

            // A linear scan over every mapped type; each red-point type whose list contains the
            // changed function gets one RefreshRedPoint event.
            var redPointTypes = judegeDic.Where(functionList => functionList.Value.Contains(functionType));
            
            foreach (var kv in redPointTypes)
            {
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, kv.Key);
            }
        }

        public ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            var meta = G.Player?.GetMeta<FunctionUnlockMeta>();
            // No player, no meta or a locked red-point function all count as locked.
            var check = meta?.IsUnlock(FunctionType.RedPoint) ?? false;
            if (!check)
            {
                redCount = 0;
                return ConditionResult.Interrupt;
            }
            
            // Types with no attribute or an empty list pass through as None.
            if(judegeDic == null 
               || !judegeDic.TryGetValue(redPointType, out var functionTypes)
               || functionTypes == null 
               || functionTypes.Length == 0)
            {
                return ConditionResult.None;
            }

            foreach (var functionType in functionTypes)
            {
                // meta cannot be null here, because check was true only if meta existed. One
                // locked function is enough: with functions A and B where B is locked, the loop
                // stops at B with the count at 0.
                var uncheck = !meta.IsUnlock(functionType);
                if (uncheck)
                {
                    redCount = 0;
                    return ConditionResult.Interrupt;
                }
            }

            return ConditionResult.None;
        }
    }
}
