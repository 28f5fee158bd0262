/*
 * Attaches one read-state object to each red-point type whose enum field carries
 * RedPointFinalAttribute, and routes reads, records, clears and count checks to it. The
 * constructor reflects over RedPointType, instantiates the attribute's type, sets its RedType and
 * calls Init. Dispose calls DeInit on every object and empties the map. Every route ignores types
 * without an object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Red
{
    /// <summary>
    /// 红点最终类型属性类，用于标记红点类型与红点最终类型的关联关系。
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class RedPointFinalAttribute : Attribute
    {
        /// <summary>
        /// 获取与红点相关的最终类型。
        /// </summary>
        public Type curType { get; }

        /// <summary>
        /// 初始化RedPointFinalAttribute类的新实例。
        /// </summary>
        /// <param name="timeType">与红点相关的最终类型。</param>
        public RedPointFinalAttribute(Type timeType)
        {
            // The type needs a public parameterless constructor and must derive from ReadDataBase,
            // since RedPointFinalCondition creates it with Activator and casts it.
            curType = timeType;
        }
    }
    
    /// <summary>
    /// 红点最终类型检查，通过当前状态管理红点要计算的时机
    /// </summary>
    public class RedPointFinalCondition : IRedPointCondition, IDisposable, IRedReadManager
    {
        private readonly Dictionary<RedPointType, ReadDataBase> FinalDataBases = new Dictionary<RedPointType, ReadDataBase>(RedPointTypeEqualityComparer.Instance);
        
        /// <summary>
        /// 初始化功能条件类的新实例。
        /// </summary>
        public RedPointFinalCondition()
        {
            var type = typeof(RedPointType);
            foreach (RedPointType item in Enum.GetValues(type))
            {
                // Each enum value is mapped back to its declared field by name so the attribute
                // can be read.
                var fieldInfo = type.GetField(item.ToString());
                if (fieldInfo == null)
                {
                    continue;
                }
                var attribute = fieldInfo.GetCustomAttribute<RedPointFinalAttribute>();
                if (attribute == null)
                {
                    continue;
                }

                var data = Activator.CreateInstance(attribute.curType);
                FinalDataBases[item] = data as ReadDataBase;
                // RedType is set before Init so that Init and the later save-key building see the
                // right type.
                FinalDataBases[item].RedType = item;
                FinalDataBases[item].Init();
            }
        }

        private T GetReadData<T>(RedPointType redPointType) where T : ReadDataBase
        {
            if (FinalDataBases.TryGetValue(redPointType, out var readDataBase))
            {
                // Returns null both when no object exists and when the object is not a T.
                return readDataBase as T;
            }

            return null;
        }
        
        /// <summary>
        /// 释放资源。
        /// </summary>
        public void Dispose()
        {
            foreach (var kv in FinalDataBases)
            {
                // DeInit releases registrations made in Init, such as ReadDataNewItem's
                // storage-event subscription.
                kv.Value.DeInit();
            }
            FinalDataBases.Clear();
        }
        
        /// <summary>
        /// 处理玩家读取行为
        /// </summary>
        public void Read(RedPointType readPointType, RedPointParamBase param)
        {
            var readDataBase = GetReadData<ReadDataBase>(readPointType);
            // The null-conditional call makes these routes no-ops for types without a read object.
            readDataBase?.Read(param);
        }
        
        /// <summary>
        /// 记录玩家行为
        /// </summary>
        public void Record(RedPointType readPointType, RedPointParamBase param)
        {
            var readDataBase = GetReadData<ReadDataBase>(readPointType);
            readDataBase?.Record(param);
        }
        
        /// <summary>
        /// 清理玩家行为
        /// </summary>
        public void Clear(RedPointType readPointType, RedPointParamBase param)
        {
            var readDataBase = GetReadData<ReadDataBase>(readPointType);
            readDataBase?.Clear(param);
        }

        public ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase,
            ref int redCount)
        {
            if (FinalDataBases.TryGetValue(redPointType, out var readDataBase))
            {
                // The object's answer and its changes to redCount are passed straight through.
                return readDataBase.CheckRedCount(redPointType, paramBase, ref redCount);
            }
            
            return ConditionResult.None;
        }
    }
}
