namespace Services.Scene
{
    /// <summary>
    /// 场景加载结果
    /// </summary>
    public enum LoadSceneResult
    {
        /// <summary>
        /// 成功，默认值
        /// </summary>
        Success = 0,

        /// <summary>
        /// 场景名称无效
        /// </summary>
        InvalidSceneName = 1,

        /// <summary>
        /// 发生异常
        /// </summary>
        Exception = 2,

        /// <summary>
        /// 被中断，被调用了更优先的其他场景的加载
        /// </summary>
        Cancel = 3
    }

    /// <summary>
    /// 场景卸载结果
    /// </summary>
    public enum UnloadSceneResult
    {
        /// <summary>
        /// 成功，默认值
        /// </summary>
        Success = 0,

        /// <summary>
        /// 请求卸载的场景不是已加载的场景
        /// </summary>
        NotLoaded = 1,

        /// <summary>
        /// 该场景在卸载过程中出现异常
        /// </summary>
        Exception = 2,

        /// <summary>
        /// 被中断
        /// </summary>
        Cancel = 3,
    }
}
