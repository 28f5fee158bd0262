/*
 * Ranks performance tiers from Frozen at 0 to High at 50 in steps of ten, so comparing values
 * follows the declared order.
 */
using UnityEngine;
using Utils;

namespace GARBEZO.Optimization
{
    public enum PerformanceState
    {
        Frozen = 0,
        
        /// <summary>
        /// 低端机
        /// </summary>
        Low = 10,
        
        Flat = 20,
        
        Normal = 30,

        Mid = 40,

        /// <summary>
        /// 性能不错的
        /// </summary>
        High = 50,
    }
}
