/*
 * Marks a handler for one red point type's events.
 */
using System;
namespace Red
{
    /// <summary>
    /// 红点事件处理特性
    /// </summary>
    public class RedPointEventAttribute : Attribute
    {
        public RedPointType redPointType;
        public RedPointEventAttribute(RedPointType redPointType)
        {
            this.redPointType = redPointType;
        }
    }
}
