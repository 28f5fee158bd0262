using System;
using System.Collections.Generic;
using alteria;

namespace UI
{
    /// <summary>
    /// Parameters for the item-use panel; endTimeFunc, when set, takes precedence over duration,
    /// and tips takes precedence over other text.
    /// </summary>
    public class UIItemGroupUsePanelData : UIData
    {
        /// <summary>
        /// 可使用的物品
        /// </summary>
        public List<int> canUseItemCfgIDs = new List<int>();
        
        /// <summary>
        /// 结束时间(优先使用)
        /// </summary>
        public Func<long> endTimeFunc;
        
        /// <summary>
        /// 结束时间
        /// </summary>
        public long duration;
        
        /// <summary>
        /// 是否需要界面界面(打开这个界面的界面)
        /// </summary>
        public bool needClosePanel = true;
        
        /// <summary>
        /// 使用信息
        /// </summary>
        public ShopItemUseInfo useInfo;
        
        /// <summary>
        /// 提示文字（优先显示）
        /// </summary>
        public string tips;
    }
}
