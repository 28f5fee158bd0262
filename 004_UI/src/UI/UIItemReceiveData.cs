using System.Collections.Generic;
using alteria;

namespace UI {
    /// <summary>
    /// 物品领取界面参数
    /// </summary>
    public class UIItemReceiveData : UIData {
        /// <summary>
        /// 来源
        /// </summary>
        public enum Source {
            /// <summary>
            /// 通用物品赠送
            /// </summary>
            Endow,
            /// <summary>
            /// 英雄升级
            /// </summary>
            LevelUp,
            /// <summary>
            /// 解锁采集馆
            /// </summary>
            UnlockGathering,
            /// <summary>
            /// 英雄传奇
            /// </summary>
            HeroStory,
            /// <summary>
            /// 约会
            /// </summary>
            DateMemory
        }
        
        /// <summary>
        /// 来源
        /// </summary>
        public Source source;

        /// <summary>
        /// 物品参数
        /// </summary>
        public IReadOnlyList<EndowItemData> items;

        /// <summary>
        /// 采集馆配置表id
        /// </summary>
        public int gatheringCfgID;

        /// <summary>
        /// 芯片数量
        /// </summary>
        public int chipCount;

        /// <summary>
        /// 是否需要过场动画
        /// </summary>
        public bool hasTransition;
    }
}
