/*
 * Holds a mail list and a current index for paging through mail details, plus a UTC display flag
 * and an optional shared mail. ChangePrevious and ChangeNext move Index by one and clamp it to the
 * list bounds. MailBrief returns the entry at Index.
 */
using System.Collections.Generic;
using UnityEngine;
using TGS;
using Logic;

namespace UI
{
    public class UILedgerDetailData : UIData
    {
        public IReadOnlyList<MailBriefEx> MailBriefs;
        public int Index;
        public bool IsShowUtc;

        public MailDataEx SharedMailData; // 拥有SharedMailData 表示是分享消息

        public bool IsShared => SharedMailData != null;

        /// <summary>
        /// Does nothing on a null or empty list; at Index 0 it stays 0.
        /// </summary>
        public void ChangePrevious()
        {
            if (MailBriefs == null || MailBriefs.Count <= 0)
            {
                return;
            }
            Index--;
            if (Index < 0)
            {
                Index = 0;
            }
        }

        /// <summary>
        /// With 3 mails and Index 2, Index becomes 3 and is clamped back to 2.
        /// </summary>
        public void ChangeNext()
        {
            if (MailBriefs == null || MailBriefs.Count <= 0)
            {
                return;
            }
            Index++;
            if (Index >= MailBriefs.Count)
            {
                Index = MailBriefs.Count - 1;
            }
        }

        /// <summary>
        /// Returns null for a null or empty list. Index is used without a check, so only the paging
        /// methods keep it within 0 to Count-1.
        /// </summary>
        public MailBriefEx MailBrief
        {
            get
            {
                if (MailBriefs == null || MailBriefs.Count <= 0)
                {
                    return null;
                }
                return MailBriefs[Index];
            }
        }
    }
}
