/*
 * Models one red-point type as a node in a graph of parent and child links, caches its
 * parameterless count and pushes that count to its registered UI units. Counts come from
 * RedPointManager's condition chain, and a node whose own check returns None sums its collectible
 * children instead. Refresh walks upward through parents and downward through children separately.
 * Every recursive walk carries the starting type so it stops if it reaches that node again. The
 * cache flag must be cleared, by Reset0ParamCheck or by the manager, before GetRedCount will
 * recompute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using UnityEngine;

namespace Red
{
    /// <summary>
    /// 红点等级数据(便于计算每个红点等级下的红点数量)
    /// </summary>
    public class RedPointDataUnit
    {
        /// <summary>
        /// Identity of the node; the private Equals compares only this value, so two units with the
        /// same type count as the same node.
        /// </summary>
        private readonly RedPointType Own;
        private readonly List<RedPointDataUnit> Parent;
        private readonly List<RedPointDataUnit> Child;
        /// <summary>
        /// UI units showing this node, keyed by Unity instance ID, so registering the same object
        /// twice keeps one entry.
        /// </summary>
        private readonly Dictionary<int, RedPointUnit> UIUnit;
        
        /// <summary>
        /// When true, mTemp0ParamRedCount already holds the parameterless count and GetRedCount
        /// returns it without asking the conditions again.
        /// </summary>
        public bool b0ParamCheck;
        private int mTemp0ParamRedCount;
        
        public RedPointDataUnit(RedPointType own)
        {
            Own    = own;
            Parent = new List<RedPointDataUnit>();
            Child  = new List<RedPointDataUnit>();
            UIUnit = new Dictionary<int, RedPointUnit>();
        }

        /// <summary>
        /// 比较是否同一节点
        /// </summary>
        /// <param name="dataUnit">要比较的数据</param>
        /// <returns></returns>
        private bool Equals(RedPointDataUnit dataUnit)
        {
            return Own == dataUnit.Own;
        }

        /// <summary>
        /// 添加关联项
        /// </summary>
        public void Add(RedPointDataUnit redPointType, bool bParent)
        {
            // Self-links are ignored, and the Any check below keeps each related node in a list at
            // most once.
            if(Equals(redPointType))
                return;
            
            var list = bParent ? Parent : Child;
            
            if(list.Any(item=>item.Equals(redPointType)))
                return;
            
            list.Add(redPointType);
        }

        public void AddUIUnit(RedPointUnit unit)
        {
            UIUnit[unit.GetInstanceID()] = unit;
        }

        /// <summary>
        /// 清除UI（资源销毁时释放）
        /// </summary>
        /// <param name="instanceID"></param>
        public void RemoveUIUnit(int instanceID)
        {
            UIUnit.Remove(instanceID);
        }
        
        public bool IsDisplaying()
        {
            // True as soon as one registered UI unit reports a Count above zero; false when none
            // are registered.
            return UIUnit.Any(unit => unit.Value.Count > 0);
        }
        
        public void Reset0ParamCheck(RedPointType endCallType = RedPointType.None)
        {
            b0ParamCheck = false;
            
            // Reaching the node the walk started from ends the recursion, which keeps cyclic child
            // links from looping forever.
            if (endCallType == Own)
                return;
            
            if (endCallType == RedPointType.None)
            {
                // The outermost call passes None, so the first node becomes the start marker for
                // all nested calls.
                endCallType = Own;
            }
            
            foreach (var child in Child)
            {
                child.Reset0ParamCheck(endCallType);
            }
        }

        /// <summary>
        /// 获取红点数量
        /// </summary>
        public int GetRedCount(RedPointType endCallType = RedPointType.None)
        {
            // Coming back to the starting node contributes zero, so a cycle is neither counted
            // twice nor recursed endlessly.
            if (endCallType == Own)
                return 0;
            
            if (endCallType == RedPointType.None)
            {
                endCallType = Own;
            }
            
            if(!b0ParamCheck)
            {
                // The flag is set before the children are visited, so a node reached again during
                // this pass returns its partial total instead of recursing.
                b0ParamCheck = true;
                mTemp0ParamRedCount = 0;
                
                // None means no condition decided this type, so the count becomes the sum over
                // children; for example, children reporting 2 and 3 give 5, and children rejected
                // by CanCollect are skipped.
                if (CheckRedPointCount(Own, null, out int ownCount) == ConditionResult.None)
                {
                    //红点聚合
                    foreach (var child in Child)
                    {
                        if (!child.CanCollect(Own)) continue;
                        mTemp0ParamRedCount += child.GetRedCount(endCallType);//这里做叠加,减少重叠类型收集
                        if (RedPointManager.RedDebug)
                            D.I?.Debug($"RedPointDebug 红点收集 {endCallType}=>{child.Own} count:{mTemp0ParamRedCount}");
                    }
                }
                else
                {
                    // Any other result, Pass or Interrupt, uses the count the condition chain
                    // produced for this type itself.
                    mTemp0ParamRedCount = ownCount;
                    if (RedPointManager.RedDebug)
                        D.I?.Debug($"RedPointDebug 红点收集 {endCallType}=>{Own} count:{mTemp0ParamRedCount}");
                }
            }
            
            return mTemp0ParamRedCount;
        }
        
        /// <summary>
        /// 刷新红点数量
        /// </summary>
        /// <param name="endCallType">因何刷新</param>
        /// <param name="bParent"></param>
        /// <param name="bChild"></param>
        public void Refresh(RedPointType endCallType = RedPointType.None, bool bParent = true, bool bChild = true)
        {
            //触发类型与自身一致时不进行刷新，红点没有发生变化（有重复）
            if (endCallType == Own)
                return;

            if (endCallType == RedPointType.None)
            {
                endCallType = Own;
            }

            //刷新UI
            foreach (var unit in UIUnit)
            {
                Refresh(unit.Value);
            }
            
            // Parents are refreshed with bChild false and children with bParent false, so each
            // branch of the walk continues in one direction only and never bounces back.
            if(bParent)
                foreach (var parent in Parent)//刷新父级节点
                    parent   .Refresh(endCallType, true,  false);
            
            if(bChild)
                foreach (var child  in Child) //刷新子级节点
                    child    .Refresh(endCallType, false, true);
        }
        
        public void Refresh(RedPointUnit unit)
        {
            if(unit == null) return;

            var param = unit.GetParam();
            // Units with no parameter or a plain RedPointParam show the shared cached node count;
            // units carrying a typed parameter get a count computed for that parameter alone,
            // without child aggregation.
            if(param == null || param is RedPointParam)
            {
                unit.ShowRedPoint(GetRedCount());
                return;
            }
            
            CheckRedPointCount(Own, param, out var count);
            
            unit.ShowRedPoint(count);
        }

        private ConditionResult CheckRedPointCount(RedPointType redPointType, RedPointParamBase param, out int redCount)
        {
            return Singleton<RedPointManager>.Instance.CheckRedPointCount(redPointType, param, out redCount);
        }
        
        /// <summary>
        /// 红点聚合检查
        /// </summary>
        public bool CanCollect(RedPointType redPointType)
        {
            // Only an Interrupt from the collect condition excludes this node from its parent's
            // sum.
            return Singleton<RedPointManager>.Instance.CollectCondition.CheckRedCollect(redPointType, Own) != ConditionResult.Interrupt;
        }
    }
}
