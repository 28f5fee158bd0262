namespace UI
{
    /// <summary>
    /// 通用战力属性数据 属性2数值(if(要进行数值变动))
    /// </summary>
    public class UIAttrDiffUnitData
    {
        /// <summary>
        /// 标题名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 标题图标
        /// </summary>
        public string Icon;
        /// <summary>
        /// 属性值
        /// </summary>
        public string Value;
        /// <summary>
        /// 数值变动
        /// </summary>
        public string DiffValue;
    }
}
