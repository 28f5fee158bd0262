/*
 * Quick-buy data that keeps a cursor into a list of three-int item tuples. ChangePrevious and
 * ChangeNext wrap around at either end. RemoveItem deletes the first tuple whose first int equals
 * a config ID and then moves the cursor back into range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameCommon;
using System.Linq;
using Logic;

namespace UI
{
    /// <summary>
    /// 快速购买
    /// </summary>
    public class UIFastBuyData : UIData
    {
        public int CurIndex { get; set; }
        public List<(int, int, int)> ItemInfos;
        public (int, int, int) CurItemInfo
        {
            get
            {
                // A null or empty list yields (0, 0, 0); an index past the end, as after a
                // removal, is wrapped to 0 by ChangeNext before the read, so this getter can
                // change CurIndex.
                if (ItemInfos == null || ItemInfos.Count == 0)
                    return (0, 0, 0);
                if (CurIndex >= ItemInfos.Count)
                    ChangeNext();
                return ItemInfos[CurIndex];
            }
        }

        public void ChangePrevious()
        {
            if (ItemInfos == null || ItemInfos.Count == 0)
                return;
            CurIndex--;
            if (CurIndex < 0)
                CurIndex = ItemInfos.Count - 1;
        }

        public void ChangeNext()
        {
            if (ItemInfos == null || ItemInfos.Count == 0)
                return;

            CurIndex++;
            if (CurIndex >= ItemInfos.Count)
                CurIndex = 0;
        }

        public void RemoveItem(int cfgID)
        {
            if (ItemInfos == null || ItemInfos.Count == 0)
                return;

            for (int i = 0; i < ItemInfos.Count; i++)
            {
                var item = ItemInfos[i];
                if (item.Item1 == cfgID)
                {
                    // Only the first match goes; e.g. removing index 2 of 3 while CurIndex is 2
                    // wraps the cursor to 0, and if the list empties CurIndex is left alone and
                    // CurItemInfo returns (0, 0, 0).
                    ItemInfos.RemoveAt(i);
                    if (CurIndex >= ItemInfos.Count)
                        ChangeNext();
                    break;
                }
            }
        }
    }
}
