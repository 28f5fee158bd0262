/*
 * Holds the item shown in a goods info view and, when an ID list is set, steps backward or forward
 * through it, wrapping around at either end.
 */
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// 商品信息界面数据
    /// </summary>
    public class UIGoodsInfoData : UIData
    {
        public long ItemID = 0;
        public long ChangePreCfgID()
        {
            // Without a list, the current ItemID is returned unchanged.
            if (ItemIDs == null)
            {
                return ItemID;
            }
            // With three IDs and CurIndex 0, stepping back wraps to index 2.
            CurIndex--;
            if (CurIndex < 0)
            {
                CurIndex = ItemIDs.Count - 1;
            }
            ItemID = ItemIDs[CurIndex];
            return ItemID;
        }

        public long ChangeNextCfgID()
        {
            if (ItemIDs == null)
            {
                return ItemID;
            }
            CurIndex++;
            if (CurIndex >= ItemIDs.Count)
            {
                CurIndex = 0;
            }
            ItemID = ItemIDs[CurIndex];
            return ItemID;
        }

        public List<long> ItemIDs = null;
        public int CurIndex { get; set; } = 0;
    }
}
