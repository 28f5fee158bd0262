namespace GARBEZO
{
    /// <summary>
    /// 显示词库 接口
    /// </summary>
    public interface IDisplayKeyUser
    {
        /// <summary>
        /// Holds the key used to look up display text, and can be read and written.
        /// </summary>
        string DisplayKey { get; set; }
    }
}
