using System;

namespace GameCommon.Pool
{
    /// <summary>
    /// Statistics and idle-cache control for one pool of ElementType. Per the summaries, only idle
    /// instances are kept for reuse, up to MaxIdleCount, and Clear releases only those.
    /// </summary>
    public interface IObjectPool
    {
        /// <summary>
        /// 已分配（创建）的实例数量
        /// </summary>
        int AllocatedCount { get; }
        
        /// <summary>
        /// 已分配并且已激活的实例数量
        /// </summary>
        int ActiveCount { get; }
        
        /// <summary>
        /// 已分配并且已激活的峰值记录
        /// </summary>
        int MaxActiveCount { get; }
        
        /// <summary>
        /// 空闲实例数量，从这个池获取实例会直接分配空闲池中的实例。
        /// </summary>
        int IdleCount { get; }
        
        /// <summary>
        /// 最大空闲实例数量，当已存在的空闲实例小于这个值，会把放回池中的实例存放下来用于下次分配。
        /// </summary>
        int MaxIdleCount { get; set; }
        
        /// <summary>
        /// 该池存放的元素类型
        /// </summary>
        Type ElementType { get; }

        /// <summary>
        /// 释放所有空闲实例。
        /// </summary>
        void Clear();
    }
}
