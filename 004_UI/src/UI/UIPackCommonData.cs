/*
 * Describes a gift pack that cycles through a list of gift infos around a current index. SetIndex
 * is the single place that copies the selected entry's ID, cfgID and object into the current-gift
 * properties. ShowNextGift, ShowPrevGift and RemoveGiftInfo all end by calling it. The list is
 * created on first read when none was assigned. Packs sort by descending Priority.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace UI
{
    public class UIPackCommonData : UIData, IComparable<UIPackCommonData>
    {
        public int Priority;

        private System.Collections.Generic.List<alteria.GiftInfo> mGiftInfos;

        public int CurCfgID { get; set; }
        public long CurGiftID { get; set; }
        public alteria.GiftInfo GiftInfoData { get; set; }
        public int CurIndex { get; private set; }
        public bool HideCloseUI { get; set; } = false;

        /// <summary>
        /// With no list assigned, the getter wraps GiftInfoData in a one-item list and resets
        /// CurIndex to 0. A null GiftInfoData therefore yields a list holding one null.
        /// </summary>
        public List<GiftInfo> GiftInfos
        {
            set
            {
                mGiftInfos = value;
            }
            get
            {
                if (mGiftInfos != null)
                {
                    return mGiftInfos;
                }

                mGiftInfos = new List<alteria.GiftInfo> { GiftInfoData };
                CurIndex = 0;
                return mGiftInfos;
            }
        }

        public void SetIndex(int index)
        {
            // An out-of-range index is ignored, leaving all current-gift fields as they were.
            if (index < 0 || index >= GiftInfos.Count) return;
            CurIndex = index;
            CurGiftID = GiftInfos[index].ID;
            CurCfgID = GiftInfos[index].cfgID;
            GiftInfoData = GiftInfos[index];
        }

        public void ShowNextGift()
        {
            // Wraps forward: with 3 gifts, index 2 moves to 0.
            CurIndex++;
            if (CurIndex >= GiftInfos.Count)
            {
                CurIndex = 0;
            }

            SetIndex(CurIndex);
        }

        public void ShowPrevGift()
        {
            // Wraps backward: index 0 moves to Count - 1.
            CurIndex--;
            if (CurIndex < 0)
            {
                CurIndex = GiftInfos.Count - 1;
            }

            SetIndex(CurIndex);
        }

        public int CompareTo(UIPackCommonData other)
        {
            // Higher Priority sorts first: this 2 against other 5 returns 3, placing other ahead.
            return other.Priority - this.Priority;
        }

        public void RemoveGiftInfo(alteria.GiftInfo giftInfo)
        {
            // Reads mGiftInfos directly, so a pack whose list was never built is left untouched.
            if (mGiftInfos != null && mGiftInfos.Contains(giftInfo))
            {
                int index = mGiftInfos.IndexOf(giftInfo);
                mGiftInfos.Remove(giftInfo);

                // 如果移除的索引在当前展示索引之前，需要调整当前索引
                if (index < this.CurIndex)
                {
                    this.CurIndex--;
                }

                // Removing the last item while it is shown moves CurIndex back onto the list;
                // an emptied list clears the current gift fields.
                if (this.CurIndex >= mGiftInfos.Count)
                {
                    this.CurIndex = Math.Max(0, mGiftInfos.Count - 1);
                }

                if (mGiftInfos.Count == 0)
                {
                    CurGiftID = 0;
                    CurCfgID = 0;
                    GiftInfoData = null;
                }

                // On an emptied list, index 0 fails SetIndex's range check, so the cleared fields
                // stay cleared.
                SetIndex(this.CurIndex);
            }
        }
    }
}
