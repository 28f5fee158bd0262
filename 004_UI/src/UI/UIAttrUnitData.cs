using System;

namespace UI
{
    /// <summary>
    /// 通用战力数据
    /// </summary>
    /// <example>
    /// 属性加成详情界面
    /// </example>>
    public class UIAttrUnitData : UIData, IComparable<UIAttrUnitData>
    {
        /// <summary>
        /// 标题名称
        /// </summary>
        public string Name;

        /// <summary>
        /// 正值属性值string
        /// </summary>
        public string Value;

        /// <summary>
        /// 属性icon
        /// </summary>
        public string Icon;

        /// <summary>
        /// 显示优先级
        /// </summary>
        public int Priority;

        /// <summary>
        /// Ascending priority, so lower Priority values sort first.
        /// </summary>
        public int CompareTo(UIAttrUnitData other)
        {
            return Priority.CompareTo(other.Priority);
        }
    }
}
