/*
 * Shows a window that lists mail briefs in a looping vertical scroll list, with one tab for each
 * mailbox type in SUPPORT_LEDGER_BOX_TYPES. On show it rebuilds the tab data and picks a starting
 * tab. It then reads the per-role UTC preference and calls RefreshView to switch to that tab.
 * OnClickTab loads and sorts the chosen box's briefs into mShowMailBriefs, which the scroll
 * callback, the one-key button and the item rows all read. Mail events from the event manager
 * trigger a rebuild and a red-point refresh. The time-format toggle is sent to every row through
 * MailChangeShowTime and saved on hide only if it changed.
 */
using GARBEZO;
using GARBEZO.UI;
using System.Collections.Generic;
using System;
using System.Linq;

namespace UI
{
    [GameCommon.Identifier(468414037)]
    [UIDescribe("Assets/Res/UI/Prefab/Mail/UILedger.prefab", "Window", UILabel.Window)]
    public class UILedger : UIBase
    {
        /// <summary>
        /// Shown only when the current tab has no briefs; OnClickTab always sets it opposite to
        /// mGoGridBtn.
        /// </summary>
        protected UnityEngine.GameObject mGoEmptyTips;

        /// <summary>
        /// Template row that LoopScrollFactory clones for each visible cell.
        /// </summary>
        protected UnityEngine.GameObject mGoItem;

        protected UnityEngine.GameObject mGoGridBtn;

        protected TabGroupController mTabGroup;

        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;

        protected GARBEZOText mTextChange;

        protected UnityEngine.GameObject mBtnBack;

        protected UnityEngine.GameObject mBtnDelete;

        protected UnityEngine.GameObject mBtnOneKey;

        protected UnityEngine.GameObject mBtnChange;

        /// <summary>
        /// One entry per supported mailbox type, in the order of SUPPORT_LEDGER_BOX_TYPES, so a tab
        /// index doubles as an index into this list.
        /// </summary>
        private List<MailTabData> mMailTabDatas = new List<MailTabData>();

        /// <summary>
        /// Holds null until OnClickTab first assigns it; after that it is a sorted copy of the
        /// current box's briefs.
        /// </summary>
        private List<TGS.MailBriefEx> mShowMailBriefs;

        /// <summary>
        /// Tab chosen on show or by the last tab click; RefreshView switches back to it after mail
        /// events.
        /// </summary>
        private int mTabIndex;

        private bool mIsShowUtc;

        /// <summary>
        /// Value read on show; OnHidden compares it with mIsShowUtc so an unchanged preference is
        /// not written again.
        /// </summary>
        private bool mOrigIsShowUtc;

        /// <summary>
        /// Per-role preference key; a missing value reads as true, so UTC display is the default.
        /// </summary>
        private const string LEDGER_SHOW_UTC = "Ledger_Show_Utc";

        #region //Auto

        /// <summary>
        /// Looks up child objects by fixed hierarchy paths, so renaming a node in the prefab breaks
        /// the matching lookup. Each AddListener call also returns the button object through its
        /// out parameter.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoEmptyTips = this.GameObject.FindByFullPath("content/centre_other/content/EmptyTips");
            mGoItem = this.GameObject.FindByFullPath("content/centre_other/content/LoopVer/Viewport/Content/item");
            mGoGridBtn = this.GameObject.FindByFullPath("content/centre_other/content/grid_btn");
            mTabGroup = this.GameObject.GetComponent<TabGroupController>("content/centre_other/TabCtr");
            mLoopScrollContent = this.GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("content/centre_other/content/LoopVer");
            mTextChange = this.GameObject.GetComponent<GARBEZOText>("content/centre_other/ChangeBtn/Txt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,"content/centre_other/bottom/btn_back", OnBtnBackTrigger, out mBtnBack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,"content/centre_other/content/grid_btn/UIBtnDelete", OnBtnDeleteTrigger, out mBtnDelete);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,"content/centre_other/content/grid_btn/UIBtnCommon", OnBtnOneKeyTrigger, out mBtnOneKey);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,"content/centre_other/ChangeBtn/Btn", OnBtnChangeTrigger, out mBtnChange);
        }

        #endregion

        #region life

        /// <summary>
        /// OnAutoLoad has to run first, because the next lines use mTabGroup, mLoopScrollContent
        /// and mGoItem, which it assigns.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroup.AddRefreshBarEvent<UIMailTab>(BindTabData);
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            LoopScrollFactory.Create<UILedgerItem>(mLoopScrollContent, mGoItem, ProvideItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Cleared first so that tabs do not pile up each time the window is shown again.
            mMailTabDatas.Clear();
            foreach (int mailBoxType in GameCommon.Mail.MailConst.SUPPORT_LEDGER_BOX_TYPES)
            {
                mMailTabDatas.Add(new MailTabData {MailBoxType = mailBoxType});
            }

            // Starts on the first tab that has a red-point count above zero, else on tab 0. For
            // example, counts 0, 2, 5 give index 1.
            mTabIndex = 0;
            for (int i = 0; i < mMailTabDatas.Count; i++)
            {
                if (GameCommon.Mail.MailConst.GetMailBoxTypeRedNum(mMailTabDatas[i].MailBoxType) > 0)
                {
                    mTabIndex = i;
                    break;
                }
            }

            mOrigIsShowUtc = GamePlayerPrefs.GetBoolByRole(LEDGER_SHOW_UTC, true);
            mIsShowUtc = mOrigIsShowUtc;
            RefreshView();
        }

        protected override void OnHidden()
        {
            // Writes the preference only if the toggle was pressed an odd number of times while
            // the window was open.
            if (mOrigIsShowUtc != mIsShowUtc)
            {
                GamePlayerPrefs.SetByRole(LEDGER_SHOW_UTC, mIsShowUtc);
            }

            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each handler is registered with this window as owner, which lets UnregisterEvent
            // drop them in one call.
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.DelMailNtf, OnDelMailNtf, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SetReadFlags, OnSetReadFlags, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.NewMailNtf, OnNewMailNtf, this);
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Deletion changes the set of briefs, so the whole tab is reloaded and not just patched.
        /// </summary>
        private void OnDelMailNtf(List<long> deletedMailIds)
        {
            RefreshView();
        }

        /// <summary>
        /// Read flags change both the sort order and the red-point state, so both are refreshed.
        /// </summary>
        private void OnSetReadFlags()
        {
            RefreshView();
            OnRefreshRedPointMail();
        }

        private void OnNewMailNtf()
        {
            RefreshView();
            OnRefreshRedPointMail();
        }

        /// <summary>
        /// Re-checks only the one-key button and the red point; each row refreshes itself through
        /// its own GetMailAttachmentNtf handler.
        /// </summary>
        private void OnGetMailAttachmentNtf(List<long> mailIds)
        {
            // && binds tighter than ||, so the button stays enabled if any brief is unread or has
            // an attachment that has not been collected.
            bool hasAttachment = mShowMailBriefs.Any(mailBrief =>
                !mailBrief.IsRead() || GameCommon.Mail.MailConst.HasAttachment(mailBrief.HasAttachment) && !mailBrief.IsGetAttachment()
            );
            UIHelper.SetEventEnabled(mBtnOneKey, hasAttachment);
            OnRefreshRedPointMail();
        }

        private void OnRefreshRedPointMail()
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.Ledger);
        }

        #endregion

        /// <summary>
        /// Scroll-list callback for each cell index; it passes the whole list and the index so the
        /// row can open the detail view with paging.
        /// </summary>
        private void ProvideItemData(UILedgerItem model, int index)
        {
            model.Show(mShowMailBriefs, index, mIsShowUtc);
        }

        private void BindTabData(int index, UIMailTab model)
        {
            model.Show(mMailTabDatas[index]);
        }

        private void OnClickTab(int index)
        {
            mTabIndex = index;
            int mailBoxType = mMailTabDatas[index].MailBoxType;
            // The dictionary values are copied into a list because the scroll list needs index
            // access and a stable sorted order.
            IReadOnlyDictionary<long, TGS.MailBriefEx> mailBriefs = Singleton<TgsHelper>.Instance.GetMailBriefs(mailBoxType);
            mShowMailBriefs = mailBriefs.Values.ToList();
            SortMailBriefs();

            // totalCount is set before RefreshCells so the list rebuilds to the new length.
            mLoopScrollContent.totalCount = mShowMailBriefs.Count;
            mLoopScrollContent.RefreshCells(true);

            bool hasAttachment = mShowMailBriefs.Any(mailBrief =>
                !mailBrief.IsRead() || GameCommon.Mail.MailConst.HasAttachment(mailBrief.HasAttachment) && !mailBrief.IsGetAttachment()
            );
            UIHelper.SetEventEnabled(mBtnOneKey, hasAttachment);
            mGoGridBtn.SetActive(mShowMailBriefs.Count > 0);
            mGoEmptyTips.SetActive(mShowMailBriefs.Count == 0);
        }

        /// <summary>
        /// Unread briefs come first, then newer CreateTime within the same read state. For example,
        /// A unread t=5, B read t=9 and C unread t=7 sort to C, A, B.
        /// </summary>
        private void SortMailBriefs()
        {
            // 未读信存在最上面
            mShowMailBriefs.Sort((a, b) =>
            {
                if (a.IsRead() == b.IsRead())
                {
                    return b.CreateTime.CompareTo(a.CreateTime);
                }

                return !a.IsRead() ? -1 : 1;
            });
        }

        private void RefreshView()
        {
            // The label names the mode the button switches to, not the one currently shown.
            mTextChange.text = mIsShowUtc ? "Text_Show_Local_Time" : "Text_Show_UTC_Time";
            // The child count is set before switching, so mTabIndex falls within the tabs that
            // exist.
            mTabGroup.RefreshChildCount(mMailTabDatas.Count);
            mTabGroup.SwitchTab(mTabIndex, true);
        }

        #region 按钮事件

        private void OnBtnBackTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnBtnDeleteTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Reads the box type from the tab group's active index, not from mTabIndex.
            int mailBoxType = mMailTabDatas[mTabGroup.ActivaIndexGet()].MailBoxType;
            var errorCode = Singleton<TgsHelper>.Instance.DeleteBoxMail(mailBoxType);
            if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        private void OnBtnOneKeyTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Marks as read only unread briefs without an attachment; briefs with attachments are
            // left to GetAllMailAttachment below.
            List<long> setReadFlagMailIds = mShowMailBriefs.Where(mailBrief =>
                !mailBrief.IsRead() && !GameCommon.Mail.MailConst.HasAttachment(mailBrief.HasAttachment)
            ).Select(mailBrief => mailBrief.MailId).ToList();
            if (setReadFlagMailIds.Count > 0)
            {
                Singleton<TgsHelper>.Instance.SetReadFlags(setReadFlagMailIds);
            }

            // The attachment request is sent for the whole box type, and only if at least one
            // shown brief still has an attachment to collect.
            bool canGetAttachment = mShowMailBriefs.Any(mailBrief =>
                GameCommon.Mail.MailConst.HasAttachment(mailBrief.HasAttachment) && !mailBrief.IsGetAttachment()
            );
            if (canGetAttachment)
            {
                int mailBoxType = mMailTabDatas[mTabGroup.ActivaIndexGet()].MailBoxType;
                var errorCode = Singleton<TgsHelper>.Instance.GetAllMailAttachment(mailBoxType);
                if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
        }

        /// <summary>
        /// Does not re-sort or rebuild the list; each row reformats only its time text through the
        /// MailChangeShowTime event.
        /// </summary>
        private void OnBtnChangeTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            mIsShowUtc = !mIsShowUtc;
            mTextChange.text = mIsShowUtc ? "Text_Show_Local_Time" : "Text_Show_UTC_Time";
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.MailChangeShowTime, mIsShowUtc);
        }

        #endregion

        /// <summary>
        /// Scroll-list row that shows one mail brief and opens the detail window when clicked.
        /// </summary>
        private class UILedgerItem : UIWidget
        {
            private UnityEngine.GameObject mGoBGReaded;

            private GARBEZOText mTextTitle;

            private GARBEZOText mTextDesc;

            private GARBEZOText mTextTime;

            private GARBEZOImage mImageIcon;

            /// <summary>
            /// The list and index are kept only so a click can pass them to the detail window.
            /// </summary>
            private IReadOnlyList<TGS.MailBriefEx> mMailBriefs;

            private TGS.MailBriefEx mMailBrief;

            private int mIndex;

            private bool mIsShowUtc;

            public UILedgerItem()
            {
            }

            public UILedgerItem(UnityEngine.GameObject go)
            {
                this.GameObject = go;
            }

            public UnityEngine.GameObject GoBGReaded => mGoBGReaded;

            public GARBEZOText TextTitle => mTextTitle;

            public GARBEZOText TextDesc => mTextDesc;

            public GARBEZOText TextTime => mTextTime;

            public GARBEZOImage ImageIcon => mImageIcon;

            #region //Auto

            private void OnAutoLoad()
            {
                mGoBGReaded = this.mGo.FindByFullPath("BG_Readed");
                mTextTitle = this.mGo.GetComponent<GARBEZOText>("Title");
                mTextDesc = this.mGo.GetComponent<GARBEZOText>("Desc");
                mTextTime = this.mGo.GetComponent<GARBEZOText>("Time");
                mImageIcon = this.mGo.GetComponent<GARBEZOImage>("Img");
                // The listener is on the row's root object, so a click anywhere on the row opens
                // the detail window.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mGo, OnBtnItemTrigger);
            }

            #endregion

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Unlike the window, this override does not call the base method.
            /// </summary>
            protected override void UnregisterEvent()
            {
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            protected override void RegisterEvent()
            {
                // Called from Show every time the cell is bound to data, including when the scroll
                // list reuses a cell.
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SetReadFlags, OnSetReadFlags, this);
                GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
                GameEvent.EventMgr.I.RegisterEvent<bool>(GameEvent.TEventType.MailChangeShowTime, OnMailChangeShowTime, this);
            }

            private void OnSetReadFlags()
            {
                RefreshView();
            }

            private void OnGetMailAttachmentNtf(List<long> mailIds)
            {
                // Refreshes only when this row's mail is among the notified ids.
                if (mailIds.Contains(mMailBrief.MailId))
                {
                    RefreshView();
                }
            }

            private void OnMailChangeShowTime(bool showUtc)
            {
                mIsShowUtc = showUtc;
                ShowTime(showUtc);
            }

            /// <summary>
            /// Used by the scroll list: it keeps the list and index for paging, then shows the
            /// brief at that index.
            /// </summary>
            public void Show(IReadOnlyList<TGS.MailBriefEx> mailBriefs, int index, bool isShowUtc)
            {
                mMailBriefs = mailBriefs;
                mIndex = index;
                Show(mailBriefs[index], isShowUtc);
            }
            
            /// <summary>
            /// Runs RefreshView before RegisterEvent, so the row is filled in before any event
            /// handler can touch it.
            /// </summary>
            public void Show(TGS.MailBriefEx mailBrief, bool isShowUtc)
            {
                mMailBrief = mailBrief;
                mIsShowUtc = isShowUtc;
                RefreshView();
                RegisterEvent();
            }

            private void RefreshView()
            {
                mTextTitle.text = mMailBrief.Title;
                mTextDesc.text = mMailBrief.BriefDesc;
                // The read background marks briefs the player has already read.
                mGoBGReaded.SetActive(mMailBrief.IsRead());
                ShowTime(mIsShowUtc);

                var config = GameCommon.Cfg.CMailType.I(mMailBrief.MailType);
                if (config != null)
                {
                    // Mail types whose config UIType is 17 use the config's avatar display key;
                    // all others use one fixed ledger image. If there is no config, the icon is
                    // left unchanged.
                    string displayKey = config.UIType == 17 ? config.DKTypeAvatar : "DK_img_ledger_bg_taizhangliebiao_shengli";
                    UIHelper.SetImageWithDisplayKey(mImageIcon, displayKey);
                }
            }
            
            private void ShowTime(bool showUtc)
            {
                // CreateTime is cast to long for the formatter; showUtc chooses between UTC and
                // local display.
                mTextTime.text = UIHelper.GetFormatDateTime((long)mMailBrief.CreateTime, showUtc, "CustomFormatLongDateShortTime");
            }

            private void OnBtnItemTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // Passes the current time mode so the detail view matches the list.
                UILedgerDetailData uiData = new UILedgerDetailData
                {
                    MailBriefs = mMailBriefs,
                    Index = mIndex,
                    IsShowUtc = mIsShowUtc
                };
                WndMgr.Show<UILedgerDetail>(uiData);
            }
        }
    }
}
