/*
 * Marks a static method as the collect rule for one red point type.
 */
using System;

namespace Red
{
    /// <summary>
    /// 红点收集处理特性
    /// </summary>
    public class RedPointCollectAttribute : Attribute
    {
        public RedPointType redPointType;
        public RedPointCollectAttribute(RedPointType redPointType)
        {
            this.redPointType = redPointType;
        }
    }
}
