/*
 * Shows the mail window: one tab per entry in MailConst.SUPPORT_BOX_TYPES, and a virtualized
 * vertical list of the selected tab's mail briefs. OnShown rebuilds the tab data, redraws the tab
 * bar through BindTabData and jumps to the first tab with a red-point count. Clicking a tab loads
 * that box's briefs from TgsHelper into mShowMailBriefs, sorts them and sizes the loop scroll,
 * whose cells read the list through ProvideItemData. Mail events redraw the tab bar, re-evaluate
 * the one-key button and fire a red-point refresh. The buttons delete the whole box, mark mail
 * read and collect attachments in one go, or close the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO.UI;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Mail;
using Logic;
using GARBEZO;
using Red;
using Const = GameCommon.Const;

//--------------------------------------
// 此文件声明的内容以及脚本请勿删除或改名, 重新自动生成会被覆盖到默认状态
// 建议在新建的脚本中继承UIBase, 并开发功能
//--------------------------------------

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Mail/UIMail.prefab", "Window", (UILabel)3)]
    [Identifier(1193808291)]
    public class UIMail : UIBase
    {
        /// <summary>
        /// Paths are relative to this window's root and must follow the prefab layout.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoGridBtn = GameObject.FindByFullPath("content/centre_other/content/grid_btn");
            mGoItem = GameObject.FindByFullPath("content/centre_other/content/LoopVer/Viewport/Content/item");
            mTabGroup = GameObject.GetComponent<TabGroupController>("content/centre_other/TabCtr");
            mLoopScroll = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("content/centre_other/content/LoopVer");
            mTextEmptyTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("content/centre_other/content/NotInformation/Txt");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "content/centre_other/content/grid_btn/btnDelete", OnBtnDeleteTrigger, out mBtnDelete);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "content/centre_other/content/grid_btn/sp_new_mail", OnBtnNewMailTrigger, out mBtnNewMail);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "content/centre_other/bottom/btn_back", OnBtnBackTrigger, out mBtnBack);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "content/centre_other/content/grid_btn/btnOneKey", OnBtnOneKeyTrigger, out mBtnOneKey);
        }

        /// <summary>
        /// OnAutoLoad has to run first because the tab and loop scroll setup below uses the fields
        /// it fills. Tab clicks pass through ButtonCheck, with the Gray button style.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroup.AddRefreshBarEvent<UIMailTab>(BindTabData);
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            TabControllerHelper.AddAnyButtonCheckEvent(mTabGroup, ButtonStyle.Gray, ButtonCheck);
            LoopScrollFactory.Create<UIMailItem>(mLoopScroll, mGoItem, ProvideItemData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // The list is cleared first so reopening the window does not append a second set of
            // tabs.
            mMailTabDatas.Clear();
            foreach (var id in MailConst.SUPPORT_BOX_TYPES)
            {
                mMailTabDatas.Add(new MailTabData { MailBoxType = id });
            }

            RefreshView();

            // Picks the lowest-index tab whose box has a red count; for example, counts 0, 3, 2
            // select index 1. If none is found, or that tab is already active, the current tab
            // stays.
            int redPointIndex = -1;
            for (int i = 0; i < mMailTabDatas.Count; i++)
            {
                if (MailConst.GetMailBoxTypeRedNum(mMailTabDatas[i].MailBoxType) > 0)
                {
                    redPointIndex = i;
                    break;
                }
            }
            var index = mTabGroup.ActivaIndexGet();
            if (redPointIndex != -1 && index != redPointIndex)
            {
                mTabGroup.SwitchTab(redPointIndex);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Drops the list cells while the window is hidden.
            mLoopScroll.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.DelMailNtf, OnDelMailNtf, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SetReadFlags, OnSetReadFlags, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.NewMailNtf, OnNewMailNtf, this);
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregisters using the same owner, this, that RegisterEvent passed for all four
            // handlers.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        private void OnDelMailNtf(List<long> deletedMailIds)
        {
            RefreshView();
        }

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

        private void OnGetMailAttachmentNtf(List<long> mailIds)
        {
            // Enables one-key when the current list holds any unread mail or any uncollected
            // attachment. The list itself is not reloaded here.
            var hasAttachment = mShowMailBriefs.Any(mailBrief => !mailBrief.IsRead() || (MailConst.HasAttachment(mailBrief.HasAttachment) && !mailBrief.IsGetAttachment()));
            UIHelper.SetEventEnabled(mBtnOneKey, hasAttachment);

            OnRefreshRedPointMail();
        }

        private void OnRefreshRedPointMail()
        {
            // Lets red-point listeners recount the mail indicator.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.Mail);
        }

        private void BindTabData(int index, UIMailTab model)
        {
            model.Show(mMailTabDatas[index]);
        }

        /// <summary>
        /// Gate for tab switching, where index[0] is the requested tab. Empty input or an index
        /// past the tab list is refused. The alliance box also needs the Union function unlocked,
        /// with tips passed on to that check. All other boxes pass.
        /// </summary>
        private bool ButtonCheck(List<int> index, bool tips)
        {
            if (index == null || index.Count <= 0)
            {
                return false;
            }

            var tabIndex = index[0];
            if (tabIndex >= mMailTabDatas.Count)
            {
                return false;
            }

            var boxId = mMailTabDatas[tabIndex].MailBoxType;
            if (boxId == AllianceMailBoxType)
            {
                return G.Player.GetMeta<Logic.FunctionUnlockMeta>().IsUnlock(Const.FunctionType.Union, tips);
            }

            return true;
        }

        private void ProvideItemData(UIMailItem model, int index)
        {
            model.Show(mShowMailBriefs, index);
        }

        private void OnClickTab(int index)
        {
            // Rebuilds mShowMailBriefs from scratch for the chosen box.
            var boxId = mMailTabDatas[index].MailBoxType;
            mShowMailBriefs.Clear();
            var dict = Singleton<TgsHelper>.Instance.GetMailBriefs(boxId);
            mShowMailBriefs.AddRange(dict.Values);

            if (boxId == MassMailBoxType)//如果是大喇叭邮件，把活动结束的邮件一起加上
            {
                dict = Singleton<TgsHelper>.Instance.GetMailBriefs(ActivityOverMailBoxType);
                mShowMailBriefs.AddRange(dict.Values);
            }
            // totalCount must match the list before RefreshCells so each cell index has a brief;
            // for example, three mass briefs plus two activity-over briefs give five cells.
            SortMailBriefs();

            mLoopScroll.totalCount = mShowMailBriefs.Count;
            mLoopScroll.RefreshCells();

            var hasAttachment = mShowMailBriefs.Any(mailBrief => !mailBrief.IsRead() || (MailConst.HasAttachment(mailBrief.HasAttachment) && !mailBrief.IsGetAttachment()));
            UIHelper.SetEventEnabled(mBtnOneKey, hasAttachment);

            // The action buttons show only when mail is present. The empty-tips label shows the
            // box's text, or the dictionary default when the box has no entry, and is visible only
            // when the list is empty.
            mGoGridBtn.SetActive(mShowMailBriefs.Count > 0);
            mTextEmptyTips.text = ClientText.ClientTextConst.MailTipsKey.GetValueOrDefault(boxId);
            mTextEmptyTips.gameObject.SetActive(mShowMailBriefs.Count == 0);
        }

        private void SortMailBriefs()
        {
            // Unread mail sorts before read mail; within the same read state, the newest
            // CreateTime comes first. For example, unread at 5, read at 10 and unread at 9 sort as
            // unread 9, unread 5, read 10.
            mShowMailBriefs.Sort((a, b) =>
            {
                if (a.IsRead() == b.IsRead())
                {
                    return -a.CreateTime.CompareTo(b.CreateTime);
                }

                if (!a.IsRead())
                {
                    return -1;
                }

                return 1;
            });
        }

        private void RefreshView()
        {
            // Resizes the tab bar to the tab data count; BindTabData supplies each tab's
            // MailTabData.
            mTabGroup.RefreshChildCount(mMailTabDatas.Count);
        }

        private void OnBtnNewMailTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }

        private void OnBtnDeleteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Deletes every mail in the active tab's box. For the mass box, the activity-over box
            // is deleted too, and the code checked below is the one returned by that second call.
            var boxId = mMailTabDatas[mTabGroup.ActivaIndexGet()].MailBoxType;
            var errorCode = Singleton<TgsHelper>.Instance.DeleteBoxMail(boxId);
            if (boxId == MassMailBoxType)//如果是大喇叭邮件，把已结束活动的大喇叭邮件一起删了
            {
                errorCode = Singleton<TgsHelper>.Instance.DeleteBoxMail(ActivityOverMailBoxType);
            }
            if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        private void OnBtnOneKeyTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var boxId = mMailTabDatas[mTabGroup.ActivaIndexGet()].MailBoxType;
            // Only unread briefs of the active box that have no attachments are marked read here,
            // so activity-over mails listed in the mass tab are not included. Mails with
            // attachments are left to the attachment step below.
            var noReadList = mShowMailBriefs.Where(mailBrief => !mailBrief.IsRead() && mailBrief.BoxId == boxId && !MailConst.HasAttachment(mailBrief.HasAttachment)).Select(mailBrief => mailBrief.MailId).ToList();
            if (noReadList.Count > 0)
            {
                Singleton<TgsHelper>.Instance.SetReadFlags(noReadList);
            }

            // Collection is requested for the active box type only when some listed mail still has
            // an uncollected attachment; a failure pops an error tip.
            if (mShowMailBriefs.Any(mailBrief => MailConst.HasAttachment(mailBrief.HasAttachment) && !mailBrief.IsGetAttachment()))
            {
                var mailType = mMailTabDatas[mTabGroup.ActivaIndexGet()].MailBoxType;
                var errorCode = Singleton<TgsHelper>.Instance.GetAllMailAttachment(mailType);
                if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
        }

        private void OnBtnBackTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #region UI Node Declaration

        protected GameObject mGoGridBtn;
        protected GameObject mGoItem;
        protected TabGroupController mTabGroup;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScroll;
        protected GARBEZO.UI.GARBEZOText mTextEmptyTips;
        protected GameObject mBtnDelete;
        protected GameObject mBtnNewMail;
        protected GameObject mBtnBack;
        protected GameObject mBtnOneKey;

        #endregion

        #region Expand Area

        /// <summary>
        /// Box type ids compared with MailTabData.MailBoxType. The mass tab also lists and deletes
        /// ActivityOverMailBoxType mail, and AllianceMailBoxType is gated by the Union function.
        /// </summary>
        private const int MassMailBoxType = 4;
        private const int AllianceMailBoxType = 6;
        private const int ActivityOverMailBoxType = 10;

        /// <summary>
        /// One entry per supported box type, in tab order; rebuilt on every OnShown.
        /// </summary>
        private List<MailTabData> mMailTabDatas = new List<MailTabData>();
        /// <summary>
        /// Briefs of the selected tab in display order. Its Count sizes the loop scroll, and
        /// ProvideItemData indexes into it.
        /// </summary>
        private List<TGS.MailBriefEx> mShowMailBriefs = new List<TGS.MailBriefEx>();

        #endregion
    }
}
