using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// 音频系统的声道类型
    /// </summary>
    public enum AudioChannelType
    {
        /// <summary>
        /// Values are explicit and start at 0, so they can be used as indexes into a per-channel
        /// table.
        /// </summary>
        UI = 0,
        CITY = 1,
        CITY_BUILDING = 2,
        WORLD = 3,
        LOADING = 4,
        DIALOGUE = 5,
    }

    /// <summary>
    /// 音频播放模式
    /// </summary>
    public enum AudioPlayMode
    {
        /// <summary>
        /// 常规播放
        /// </summary>
        Normal,

        /// <summary>
        /// 基于AudioSource的独占播放，播放时正在播放中的AudioSource将被停止
        /// </summary>
        Unique,

        /// <summary>
        /// 抢占式播放，音效自身ID与AudioSource正在播放的音效ID如果相同，则该AudioSource将重置音效
        /// </summary>
        Preemptive
    }
}
