namespace UI
{
    /// <summary>
    /// 滚动条的方向
    /// </summary>
    public enum ScrollDirection
    {
        /// <summary>
        /// Vertical is 0 and so is the default value.
        /// </summary>
        Vertical ,  // 垂直
        Horizontal, // 水平
    }
}
