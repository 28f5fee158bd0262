/*
 * Names the item to delete by instance and config ID, plus a close callback.
 */
using System;

namespace UI
{
    /// <summary>
    /// 删除物品的界面数据
    /// </summary>
    public class UIDeleteItemData : UIData
    {
        public long ItemID;
        public int ItemCfgID;

        public Action OnClose;
    }
}
