/*
 * Shows a rank mail: its title, body, reward items and ranking list, with delete and claim
 * buttons. Every refresh first hides the content and buttons and clears both lists, then asks for
 * the mail body by ID and fills the view from the callback. Claim and delete notices that name
 * this mail refresh or close the window. That is how buttons disabled after a click become usable
 * again or disappear.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using alteria;
    using GameCommon;
    using GameCommon.Mail;
    using GameEvent;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [UIDescribe("Assets/Res/UI/Prefab/Mail/UIMailRank.prefab"), IdentifierAttribute(1809270895)]
    public class UIMailRank : UIBase<UIMailRanklData>
    {
        private UITitle mUITitle;
        /// <summary>
        /// Reward items for the reward list. The cell count follows its Count, or 0 when it is
        /// null.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        /// <summary>
        /// Rank rows and the rank type used to draw each one. Both are set only when the mail
        /// carries rank extra info.
        /// </summary>
        private IReadOnlyList<RankSlotItemData> mRankSlotItemDatas;
        private int mRankType;

        protected override void OnLoad()
        {
            // OnAutoLoad fills the template and scroll references that the title and both loop
            // lists below rely on.
            this.OnAutoLoad();
            this.mUITitle = new UITitle(this.mGoUITitle);
            LoopScrollFactory.Create<UIItemTemplate>(this.mLoopScrollReward, this.mGoUIItemTemplate, this.ProvideItemData);
            LoopScrollFactory.Create<UIRankTemplateSlotItem>(this.mLoopScrollRank, this.mGoUIRankTemplate, this.ProviderRankItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        #region 自动生成代码
        /* 自动生成 注意不要删 */
        protected GameObject mGoUITitle;
        protected GameObject mGoUIRankTemplate;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoRoot;
        protected GameObject mGoContent;
        protected GameObject mGoBtns;
        protected EmojiText mTextDesc;
        protected GARBEZOText mTextDescTitle;
        protected LoopVerticalScrollRect mLoopScrollRank;
        protected LoopVerticalScrollRect mLoopScrollReward;
        protected GARBEZOText mTextRewardDesc;
        protected GARBEZOText mTextReceived;
        protected GameObject mBtnDel;
        protected GameObject mBtnReceive;
        
        private void OnAutoLoad()
        {
            this.mGoUITitle = this.GameObject.FindByFullPath("Root/UITitle");
            this.mGoUIRankTemplate = this.GameObject.FindByFullPath("Root/Content/Rank/ScrollRect/Viewport/Content/UIRankTemplate");
            this.mGoUIItemTemplate = this.GameObject.FindByFullPath("Root/Content/MailReward/LoopVer/Viewport/Content/UIItemTemplate");
            this.mGoRoot = this.GameObject.FindByFullPath("Root");
            this.mGoContent = this.GameObject.FindByFullPath("Root/Content");
            this.mGoBtns = this.GameObject.FindByFullPath("Root/Btns");
            this.mTextDesc = this.GameObject.GetComponent<EmojiText>("Root/Content/MailDesc/Scroll/Viewport/Content/TextDescribe");
            this.mTextDescTitle = this.GameObject.GetComponent<GARBEZOText>("Root/Content/MailDesc/MailTitle");
            this.mLoopScrollRank = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Rank/ScrollRect");
            this.mLoopScrollReward = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/MailReward/LoopVer");
            this.mTextRewardDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Content/MailReward/TextDesc");
            this.mTextReceived = this.GameObject.GetComponent<GARBEZOText>("Root/Btns/TextReceived");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_del", this.OnBtnDelTrigger, out this.mBtnDel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_receive", this.OnBtnReceiveTrigger, out this.mBtnReceive);
        }
        /* 自动生成 注意不要删 */
        #endregion

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<List<long>>(TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.DelMailNtf, OnDelMailNtf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnGetMailAttachmentNtf(List<long> mailIds)
        {
            // Attachment notices carry a batch of IDs; only a batch that names this mail redraws
            // it.
            if (mailIds.Contains(this.Data.MailBrief.MailId))
            {
                this.RefreshView();
            }
        }

         private void OnDelMailNtf(List<long> deletedMailIds)
        {
            // A successful delete only disables the button; the window closes when this notice
            // lists the mail.
            if (deletedMailIds.Contains(this.Data.MailBrief.MailId))
            {
                this.CloseSelf();
            }
        }

        private void ResetView()
        {
            // Buttons disabled by an earlier click are enabled again, and the content stays hidden
            // until the mail body arrives.
            UIHelper.SetEventEnabled(this.mBtnReceive, true);
            UIHelper.SetEventEnabled(this.mBtnDel, true);
            this.mGoContent.SetActive(false);
            this.mGoBtns.SetActive(false);
            this.mLoopScrollRank.ClearCells();
            this.mLoopScrollReward.ClearCells();
        }

        private void RefreshView()
        {
            this.ResetView();
            this.mUITitle.SetData(new UITitleData(), this.CloseSelf);

            // The view is filled in RefreshMailContent once the body has been fetched.
            TgsHelper.Instance.GetMailContent(this.Data.MailBrief.MailId, this.RefreshMailContent);
        }

        private void RefreshMailContent(TGS.MailDataEx mailData)
        {
            // If no body comes back for the mail, the window closes.
            if (mailData == null)
            {
                this.CloseSelf();
                return;
            }
            this.mGoContent.SetActive(true);
            this.mGoBtns.SetActive(true);
            this.mTextDescTitle.text = mailData.Title;
            this.mTextDesc.text = mailData.Content;
            this.mEndowItemDatas = mailData.MailEndowItemDatas;
            // Null reward data gives zero cells.
            this.mLoopScrollReward.totalCount = this.mEndowItemDatas?.Count ?? 0;
            this.mLoopScrollReward.RefreshCells(true);
            var detailInfo = mailData.MailTypeDetailInfo;
            // The property pattern matches only when the detail info and its rankExtraInfo are
            // both non-null. Mails without rank data leave the rank list cleared.
            if (detailInfo is { rankExtraInfo: { } })
            {
                var rankExtraInfo = mailData.MailTypeDetailInfo?.rankExtraInfo;
                this.mRankType = rankExtraInfo.rankType;
                this.mRankSlotItemDatas = rankExtraInfo.totalRanklist;
                this.mLoopScrollRank.totalCount = this.mRankSlotItemDatas.Count;
                this.mLoopScrollRank.RefreshCells(true);
            }
            this.RefreshBtns();
        }

        private void RefreshBtns()
        {
            this.mBtnDel.SetActive(true);
            // Three cases. No attachment hides both; an attachment not yet collected shows the
            // claim button; a collected one shows the received label instead.
            bool isShowReceive = MailConst.HasAttachment(this.Data.MailBrief.HasAttachment);
            bool isGet = this.Data.MailBrief.IsGetAttachment();
            this.mBtnReceive.SetActive(isShowReceive && !isGet);
            this.mTextReceived.gameObject.SetActive(isShowReceive && isGet);
        }

        private void ProvideItemData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(this.mEndowItemDatas[index]);
        }

        private void ProviderRankItemData(UIRankTemplateSlotItem model, int index)
        {
            // Every row gets the same rank type alongside its own entry.
            model.BindData(this.mRankType, this.mRankSlotItemDatas[index]);
        }

        private void OnBtnDelTrigger(GameObject go, PointerEventData data)
        {
            // A non-success code shows a tip and leaves the button clickable for another try.
            var result = TgsHelper.Instance.DeleteMail(this.Data.MailBrief.MailId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(result);
                return;
            }
            //本来应该删除后再发收到删除邮件协议再删除的，这里是追求体验的特殊做法
            UIHelper.SetEventEnabled(this.mBtnDel, false);
        }

        private void OnBtnReceiveTrigger(GameObject go, PointerEventData data)
        {
            // On success the button stays disabled until the attachment notice triggers
            // RefreshView. RefreshView enables it again and recomputes its visibility from the
            // brief.
            var result = TgsHelper.Instance.GetMailAttachment(this.Data.MailBrief.MailId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(result);
                return;
            }
            // 点击一次后设置置灰，防止用户点击多次
            //本来应该领奖后再发收到领奖协议再置灰的，这里是追求体验的特殊做法
            UIHelper.SetEventEnabled(this.mBtnReceive, false);
        }
    }
}
