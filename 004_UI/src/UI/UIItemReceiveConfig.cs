using UnityEngine;

namespace UI
{
    /// <summary>
    /// 物品领取界面配置
    /// </summary>
    [DisallowMultipleComponent]
    public class UIItemReceiveConfig : MonoBehaviour
    {
        /// <summary>
        /// 单个物品动画名称
        /// </summary>
        public string itemAnimID;
        
        /// <summary>
        /// 单个物品动画播放间隔
        /// </summary>
        public float itemAnimInterval;
    }
}
