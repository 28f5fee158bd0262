using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 飘窗显示逻辑
    /// </summary>
    public interface IFloatTipsItem<in TData>
    {
        /// <summary>
        /// init allows the object to be set only while the item is being constructed.
        /// </summary>
        GameObject GameObject { get; init; }
        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="data">数据</param>
        void Play(TData data);

        /// <summary>
        /// 停止
        /// </summary>
        void Stop();
    }
}
