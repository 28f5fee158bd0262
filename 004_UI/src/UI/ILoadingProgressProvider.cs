using System;

namespace UI
{
    /// <summary>
    /// 加载进度提供者
    /// </summary>
    public interface ILoadingProgressProvider
    {
        /// <summary>
        /// 进度变化时触发
        /// </summary>
        event Action<float, bool> OnProgressChanged;

        /// <summary>
        /// 进度
        /// </summary>
        float Progress { get; }
    }
}
