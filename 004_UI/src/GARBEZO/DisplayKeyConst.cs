namespace GARBEZO
{
    /// <summary>
    /// 显示词条 常量
    /// </summary>
    public static class DisplayKeyConst
    {
        /// <summary>
        /// 主分组
        /// </summary>
        public const string MAIN_GROUP = "main";

        /// <summary>
        /// 词条前缀
        /// </summary>
        public const string NAME_PREFIX = "DK_";

        /// <summary>
        /// 展示词条 无效词条标识
        /// </summary>
        public const string INVALID_DISPLAY_KEY = "待配置";

        /// <summary>
        /// 默认类型
        /// </summary>
        public const string DEFAULT_TYPE = "Other";
    }
}
