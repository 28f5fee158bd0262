/*
 * Fills one row of the level-growth list for a single node. The row shows a countdown or status
 * text for the node's limited-time part, a title and a button set chosen by its reward state, and
 * two horizontal reward lists, one for the normal reward and one for the limited-time reward. The
 * owning list calls BindData for each row; BindData stores the node data and rebuilds the item
 * lists that both ProvideData methods read. The claim button checks the reward state again before
 * asking ActivityMeta to grant the reward.
 */
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using Logic;

namespace UI
{
    [UINodeDescribe(typeof(UIActvPlayerLv), "Panel/List/View/TemplateQuest")]
    public class UIActvPlayerLvUnit : UIWidget
    {
        /// <summary>
        /// Node bound by the last BindData; the click handlers read it.
        /// </summary>
        private UISubActivityData mData;
        
        /// <summary>
        /// Preview items of the node's Reward and LimitedTimeReward, rebuilt on each BindData and
        /// indexed by the two list providers.
        /// </summary>
        private IReadOnlyList<alteria.EndowItemData> mEndowItems;
        private IReadOnlyList<alteria.EndowItemData> mExtraRewardEndowItems;
        /// <summary>
        /// Passed by ref on each locked-button click, so whatever ItemObtainJump writes into it
        /// carries over to the next click.
        /// </summary>
        private ItemObtainSourceData mSourceData;
        public UIActvPlayerLvUnit()
        {
        }

        public UIActvPlayerLvUnit(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRewardList, mGoItemTemplate, ProvideData);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectExtraRewardList, mGoUIItemTemplateExtraReward, ProvideExtraRewardData);
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Stops the countdown so it does not keep updating the text of a hidden row.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
        }

        /// <summary>
        /// finished is the extra-finish flag from the list, not the node's own Finished; begined
        /// says whether the preceding node is finished.
        /// </summary>
        public void BindData(UISubActivityData subActivityData, long endTime, bool finished, bool begined)
        {
            mData = subActivityData;
            var cfg = CActvGrowth.I(mData.SubActivityId);
            if (cfg == null)
            {
                // With no config the row keeps whatever it showed before.
                D.I?.Error($"CActvGrowth.I({mData.SubActivityId}) == null");
                return;
            }

            var playerLevel = G.Player.GetMeta<BasicMeta>().Level;
            // Cancels any countdown from an earlier BindData on this row before one may start
            // again; the two markers below are reset for the same reason.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
            mGoImgReceived1.SetActive(false);
            var now = GameTime.Time;
            mGoTxtOutdate.SetActive(false);
            if (!begined)
            {
                mGARBEZOTextTxtTime.text = "Text_Actv_CD_Not_Turn_On";
            }
            else if (endTime < now || finished)
            {
                // Reached once the node has begun and is either expired or finished; an end time
                // of -1, as passed for finished nodes, counts as expired whenever now is not
                // negative. The outdated marker appears only when the node expired without the
                // finished flag.
                mGARBEZOTextTxtTime.text = "Text_WT_stage_finish";
                if (!finished)
                {
                    mGoTxtOutdate.SetActive(true);
                }
            }
            else
            {
                // Counts down to endTime; when it runs out, the callback switches to the same
                // finished text and outdated marker as the expired branch.
                UIHelper.StartTiming(mGARBEZOTextTxtTime, endTime, null, null, true, () =>
                {
                    mGARBEZOTextTxtTime.text = "Text_WT_stage_finish";
                    mGoTxtOutdate.SetActive(true);
                });
            }

            // The reward state picks which of the lock button, claim button and received marks
            // show. The title shows the node's level and the player's level, with a red key when
            // locked and a green key otherwise.
            var state = UIHelper.GetActivityRewardState(mData);
            switch (state)
            {
                //节点红线
                case RewardState.NotAvailable:
                    mBtnLocked.SetActive(true);
                    mBtnClaim.SetActive(false);
                    mGoImgReceived.SetActive(false);
                    mTextTitle.text = LocalizationMgr.Format("Text_Actv_Levelup_Task_Title_Red", cfg.Level, playerLevel, cfg.Level);
                    mGoBgReceived.SetActive(false);
                    break;
                //绿
                case RewardState.Available:
                    mBtnLocked.SetActive(false);
                    mBtnClaim.SetActive(true);
                    mGoImgReceived.SetActive(false);
                    mTextTitle.text = LocalizationMgr.Format("Text_Actv_Levelup_Task_Title_Green", cfg.Level, playerLevel, cfg.Level);
                    mGoBgReceived.SetActive(false);
                    break;
                //已领取
                case RewardState.Claimed:
                    // The limited-reward received mark shows only for a claimed node that also has
                    // the finished flag.
                    mGoImgReceived1.SetActive(finished);
                    mBtnLocked.SetActive(false);
                    mBtnClaim.SetActive(false);
                    mGoImgReceived.SetActive(true);
                    mTextTitle.text = LocalizationMgr.Format("Text_Actv_Levelup_Task_Title_Green", cfg.Level, playerLevel, cfg.Level);
                    mGoBgReceived.SetActive(true);
                    break;
            }

            // Counts are reset before refreshing, so the providers below are asked only for
            // indexes within the new lists.
            mEndowItems = EndowHelper.GetPreviewEndowItems(cfg.Reward);
            mLoopScrollRewardList.totalCount = mEndowItems.Count;
            mLoopScrollRewardList.RefreshCells(true);
            
            mExtraRewardEndowItems = EndowHelper.GetPreviewEndowItems(cfg.LimitedTimeReward);
            mLoopHorizontalScrollRectExtraRewardList.totalCount = mExtraRewardEndowItems.Count;
            mLoopHorizontalScrollRectExtraRewardList.RefreshCells(true);
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            // Guards against indexes beyond the current list.
            if (index < 0 || index >= mEndowItems.Count)
            {
                return;
            }

            model.ItemUnitView.Refresh(mEndowItems[index]);
        }
        
        private void ProvideExtraRewardData(UIItemTemplate model, int index)
        {
            if (index < 0 || index >= mExtraRewardEndowItems.Count)
            {
                return;
            }

            model.ItemUnitView.Refresh(mExtraRewardEndowItems[index]);
        }
        
        private void OnBtnLockedTrigger(GameObject go, PointerEventData data)
        {
            // Sends the player to an item-obtain destination given by a fixed id.
            UIHelper.ItemObtainJump(ref mSourceData, 1014);
        }

        private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            // Checked again at click time, so a claim is only sent for a node that is available
            // now, not as it was when bound.
            if (UIHelper.GetActivityRewardState(mData) == RewardState.Available)
            {
                var code = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mData.ActivityId, mData.SubActivityId);
                // Any code other than success is shown as an error tip; on success nothing here
                // changes the row, which changes only when the list binds it again.
                if (code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                }
            }
        }


        [SerializeField]
        protected GameObject mGoImgReceived = null;

        [SerializeField]
        protected GameObject mGoBgReceived = null;

        [SerializeField]
        protected GameObject mGoItemTemplate = null;

        [SerializeField]
        protected GameObject mGoTier = null;

        [SerializeField]
        protected GameObject mGoImgReceived1 = null;

        [SerializeField]
        protected GameObject mGoTxtOutdate = null;

        [SerializeField]
        protected GameObject mGoUIItemTemplateExtraReward = null;

        [SerializeField]
        protected LoopHorizontalScrollRect mLoopScrollRewardList = null;

        [SerializeField]
        protected GARBEZOText mTextTitle = null;

        [SerializeField]
        protected GARBEZOImage mImageBgBP = null;

        [SerializeField]
        protected GARBEZOImage mImageItemBg = null;

        [SerializeField]
        protected GARBEZOImage mImageItemIcon = null;

        [SerializeField]
        protected GARBEZOText mTextItemNum = null;

        [SerializeField]
        protected GARBEZOText mTextTier = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTextTxtTime = null;

        [SerializeField]
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectExtraRewardList = null;

        [SerializeField]
        protected GameObject mBtnLocked = null;

        [SerializeField]
        protected GameObject mBtnClaim = null;

        /// <summary>
        /// Looks up the row's children by path under its root and wires the locked and claim button
        /// clicks. OnLoad runs it before creating the two reward lists, which need the template and
        /// scroll fields set.
        /// </summary>
        private void OnAutoLoad()
        {
            // field
            mGoImgReceived = mGo.FindByFullPath("Img_Received");
            mGoBgReceived = mGo.FindByFullPath("bg/bg_received");
            mGoItemTemplate = mGo.FindByFullPath("RewardList/View/ItemTemplate");
            mGoTier = mGo.FindByFullPath("RewardList/View/ItemTemplate/bg_BP/Tier");
            mGoImgReceived1 = mGo.FindByFullPath("LimitedReward/Img_Received");
            mGoTxtOutdate = mGo.FindByFullPath("LimitedReward/txt_outdate");
            mGoUIItemTemplateExtraReward = mGo.FindByFullPath("LimitedReward/RewardList/View/UIItemTemplate");
            mLoopScrollRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
            mTextTitle = mGo.GetComponent<GARBEZOText>("txt_title");
            mImageBgBP = mGo.GetComponent<GARBEZOImage>("RewardList/View/ItemTemplate/bg_BP");
            mImageItemBg = mGo.GetComponent<GARBEZOImage>("RewardList/View/ItemTemplate/bg_normal");
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("RewardList/View/ItemTemplate/img_item");
            mTextItemNum = mGo.GetComponent<GARBEZOText>("RewardList/View/ItemTemplate/txt_num");
            mTextTier = mGo.GetComponent<GARBEZOText>("RewardList/View/ItemTemplate/bg_BP/Tier/txt");
            mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZOText>("LimitedReward/txt_time");
            mLoopHorizontalScrollRectExtraRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("LimitedReward/RewardList");
            // logic code
            mBtnLocked = mGo.FindByFullPath("btn_locked");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnLocked, OnBtnLockedTrigger);
            mBtnClaim = mGo.FindByFullPath("btn_Claim");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnClaim, OnBtnClaimTrigger);
        }
    }
}
