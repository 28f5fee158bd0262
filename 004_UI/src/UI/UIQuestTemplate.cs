/*
 * A row widget for one sub-activity quest. BindData stores the sub-activity, then draws the score,
 * the reward-state buttons and a horizontal list of reward items. The reward list is a recycling
 * scroll view created once in OnLoad, and each visible cell pulls its item from the cached preview
 * list through ProvideData. The claim button rechecks the reward state before asking the activity
 * meta to grant the reward, and shows an error tip when the result is not success.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using alteria;
using GameCommon;
using GameCommon.Endow;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIQuestTemplate : UIWidget
    {
        private UISubActivityData mData;

        /// <summary>
        /// Preview items built from the bound sub-activity's rewards. The scroll list's total count
        /// is set from this list, and cells read from it by index.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItems;
        
        
        private GameObject mGoBgReceived;
        private GameObject mGoBtnLocked;
        private GameObject mGoBtnClaim;
        private GameObject mGoImgReceived;
        private GameObject mGoItemTemplate;
        private GARBEZOText mGARBEZOTextTxtTitle;
        private GARBEZOText mGARBEZOTextTxtScore;
        private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        private GameObject mBtnBtnLocked;
        private GameObject mBtnBtnClaim;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The factory links the scroll rect and item template to ProvideData, so cells show
            // nothing until BindData has filled the reward list.
            LoopScrollFactory.Create<UIActvPlayerLvSlotItem>(mLoopHorizontalScrollRectRewardList, mGoItemTemplate, ProvideData);
        }

        public void BindData(UISubActivityData subActivityData)
        {
            mData = subActivityData;
            ShowScore();
            ShowState();
            ShowReward();
        }

        private void ShowState()
        {
            // All four state objects are turned off first, so only the ones for the current state
            // show. A state outside the three cases leaves everything hidden.
            var rewardState = UIHelper.GetActivityRewardState(mData);
            mBtnBtnLocked.SetActive(false);
            mBtnBtnClaim.SetActive(false);
            mGoBgReceived.SetActive(false);
            mGoImgReceived.SetActive(false);
            switch (rewardState)
            {
                case RewardState.NotAvailable:
                    mBtnBtnLocked.SetActive(true);
                    break;
                case RewardState.Available:
                    mBtnBtnClaim.SetActive(true);
                    break;
                case RewardState.Claimed:
                    mGoBgReceived.SetActive(true);
                    mGoImgReceived.SetActive(true);
                    break;
            }
        }

        private void ShowScore()
        {
        }

        private void ShowReward()
        {
            // Setting totalCount before RefreshCells makes the list rebuild its cells for the new
            // count. An empty reward list gives a count of zero.
            mEndowItems = EndowHelper.GetPreviewEndowItems(mData.Rewards); 
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItems.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells();
        }

        private void ProvideData(UIActvPlayerLvSlotItem model, int index)
        {
            // Drops indices from the scroll view that fall outside the current list, for example
            // after a rebind to fewer rewards.
            if (index < 0 || index >= mEndowItems.Count)
            {
                return;
            }

            model.SetData(mEndowItems[index]);
        }
        
        private void OnUpdateActivityScore(long activityId, long score, long oldScore)
        {
            // Score updates for other activities are ignored.
            if (mData.ActivityId != activityId)
            {
                return;
            }

            ShowScore();
        }

        private void OnBtnBtnLockedTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            // The state is read again at click time, so a click while the reward is locked or
            // already claimed does nothing.
            var rewardState = UIHelper.GetActivityRewardState(mData);
            if (rewardState != RewardState.Available)
            {
                return;
            }
            
            // Only a failing code leads to further action here. On success this widget does
            // nothing more itself.
            var err = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mData.ActivityId, mData.SubActivityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
                return;
            }
        }
        
        public UIQuestTemplate()
        {
        }

        /// <summary>
        /// Wraps an existing game object as this widget's root.
        /// </summary>
        public UIQuestTemplate(GameObject go)
        {
            GameObject = go;
        }
        
        /// <summary>
        /// Paths here are relative to the widget root, unlike the window's paths that start with
        /// Root.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBgReceived = mGo.FindByFullPath("bg_received");
            mGoBtnLocked = mGo.FindByFullPath("btn_locked");
            mGoBtnClaim = mGo.FindByFullPath("btn_Claim");
            mGoImgReceived = mGo.FindByFullPath("Img_Received");
            mGoItemTemplate = mGo.FindByFullPath("RewardList/View/ItemTemplate");
            mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("txt_title");
            mGARBEZOTextTxtScore = mGo.GetComponent<GARBEZOText>("txt_score");
            mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
            mBtnBtnLocked = mGo.FindByFullPath("btn_locked");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnLocked, OnBtnBtnLockedTrigger);
            mBtnBtnClaim = mGo.FindByFullPath("btn_Claim");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnClaim, OnBtnBtnClaimTrigger);
        }
    }
}
