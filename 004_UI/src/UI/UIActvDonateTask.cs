/*
 * Window listing the personal reward tiers of a donation activity. OnShown reads the activity's
 * donate config and takes the reward ids of its PersonalReward group. It orders them with
 * unclaimed tiers first and claimed tiers last, then gives the count to a looping vertical list.
 * The list calls ProvideData for each visible cell, which binds a UIRewardUnit row to one reward
 * id. Each row reads its score progress and claim state from ActivityMeta and redraws when an
 * OnRefreshProgressActivityUI event names its activity and reward. A countdown text runs while the
 * window is shown.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1103660535)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDonateTask.prefab", "Window", UILabel.NO_DEFINE)]
    public class UIActvDonateTask : UIBase<UIActivityData>
    {
        /// <summary>
        /// One reward tier row, cloned by the loop list from the template at this path. An instance
        /// can be rebound to other reward ids as cells scroll.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDonateTask), @"Root/Animation/Page/List/View/UIAlliancePirateRewardUnit")]
        class UIRewardUnit : UIWidget
        {
            int mRewardId;
            long mActivityId;

            GameObject mGoBtnLocked;
            GameObject mGoBtnClaim;
            GameObject mGoImgReceived;
            GameObject mGoUIItemTemplate;
            GARBEZOText mGARBEZOTextTxtTitle;
            LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
            GARBEZOText mGARBEZOTextTextCount;
            GameObject mBtnBtnClaim;

            public UIRewardUnit()
            {
            }

            public UIRewardUnit(GameObject go)
            {
                base.GameObject = go;
            }

            public GameObject GoBtnLocked => mGoBtnLocked;
            public GameObject GoBtnClaim => mGoBtnClaim;
            public GameObject GoImgReceived => mGoImgReceived;
            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;
            public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList => mLoopHorizontalScrollRectRewardList;
            public GARBEZOText GARBEZOTextTextCount => mGARBEZOTextTextCount;
            public GameObject BtnBtnClaim => mBtnBtnClaim;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Keeps the row in step with progress changes. UnregisterEvent removes it together
                // with every other event this row owns.
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshProgressActivityUI, RefreshProgressActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Ids are stored before the config check, so even with a missing config the row still
            /// matches later refresh events. The reward item list is filled only here, because it
            /// does not depend on progress.
            /// </summary>
            public void BindData(int rewardId, long activityId)
            {
                mActivityId = activityId;
                mRewardId = rewardId;
                var rewardCfg = CActvDonatePersonalReward.I(rewardId);
                if (rewardCfg == null)
                {
                    return;
                }
                ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectRewardList.gameObject, rewardCfg.Reward);
                RefreshView();
            }

            /// <summary>
            /// Re-reads the config and the activity data on each call, so the row follows the
            /// current meta state.
            /// </summary>
            private void RefreshView()
            {
                var rewardCfg = CActvDonatePersonalReward.I(mRewardId);
                if (rewardCfg == null)
                {
                    return;
                }
                var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityItem == null)
                {
                    return;
                }
                mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_Actv_DailyTask_Desc", rewardCfg.ScoreCondition);
                // Missing donate data counts as score 0.
                long score = activityItem.donateData?.score ?? 0L;
                // Uses the green key when the score reaches the condition and the red key
                // otherwise. With ScoreCondition 100, a score of 120 picks green and 80 picks red.
                mGARBEZOTextTextCount.text = LocalizationMgr.Format(score >= rewardCfg.ScoreCondition ? "Text_Actv_Wonder_Task_Green" : "Text_Actv_Wonder_Task_Red", score, rewardCfg.ScoreCondition);
                // A reward id missing from finishProgressItems counts as neither finished nor
                // received.
                bool finished = activityItem.finishProgressItems.GetValueOrDefault(mRewardId)?.finished ?? false;
                bool received = activityItem.finishProgressItems.GetValueOrDefault(mRewardId)?.received ?? false;
                // Locked shows while unfinished, Claim once finished but unclaimed, Received once
                // finished and claimed. For example, finished true and received false shows only
                // Claim.
                GoBtnLocked.SetActive(!finished && !received);
                GoBtnClaim.SetActive(finished && !received);
                mGoImgReceived.SetActive(finished && received);
            }

            private void RefreshProgressActivityUI(long activityId, int rewardId)
            {
                // Events for other activities are ignored. A rewardId of 0 or below redraws every
                // row of this activity; a positive one redraws only the matching row. For example,
                // (A, 7) redraws row 7 of activity A and leaves row 3 alone.
                if (activityId != mActivityId || (rewardId != mRewardId && rewardId > 0))
                {
                    return;
                }
                RefreshView();
            }

            private void OnBtnBtnLockedTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
            }

            private void OnBtnBtnClaimTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // The row is not redrawn here. On failure the only response is the error tips.
                var errorCode = G.Player.GetMeta<ActivityMeta>().ReceiveActivityProgressReward(mActivityId, mRewardId);
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }

            private void OnAutoLoad()
            {
                mGoBtnLocked = GameObjectExtensions.FindByFullPath(mGo, "Root/btn_locked");
                mGoBtnClaim = GameObjectExtensions.FindByFullPath(mGo, "Root/btn_Claim");
                mGoImgReceived = GameObjectExtensions.FindByFullPath(mGo, "Root/Img_Received");
                mGoUIItemTemplate = GameObjectExtensions.FindByFullPath(mGo, "Root/RewardList/View/Content/UIItemTemplate");
                mGARBEZOTextTxtTitle = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/txt_title");
                mLoopHorizontalScrollRectRewardList = GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(mGo, "Root/RewardList");
                mGARBEZOTextTextCount = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/text_count");
                // Same node as mGoBtnClaim, so the player can only click it while RefreshView
                // shows Claim.
                mBtnBtnClaim = GameObjectExtensions.FindByFullPath(mGo, "Root/btn_Claim");
                UIHelper.AddListener(EventTriggerType.Click, mBtnBtnClaim, OnBtnBtnClaimTrigger, false);
            }
        }

        //活动Id
        long mActivityId;

        //活动配置
        int mContentID;

        /// <summary>
        /// Reward ids in display order, indexed by ProvideData and rebuilt on each show.
        /// </summary>
        List<int> mRewardIds = new List<int>();

        protected GameObject mGoRewardUnit;
        protected GARBEZOText mGARBEZOTextTxtTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GameObject mBtnBtnClose;

        /// <summary>
        /// OnAutoLoad must run first, because the factory needs the list and the row template that
        /// it resolves.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            //列表数据
            LoopScrollFactory.Create<UIRewardUnit>(mLoopVerticalScrollRectList, mGoRewardUnit, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            mContentID = actvMeta.GetContentId(mActivityId);
            var curActvDonateCfg = CActvDonate.I(mContentID);
            var curActivityItem = actvMeta.GetActivityData(mActivityId);
            // When either the config or the activity data is missing, the list rebuild, the
            // countdown and the cell refresh are all skipped.
            if (curActvDonateCfg == null || curActivityItem == null)
            {
                return;
            }
            mRewardIds.Clear();
            List<int> receivedList = new List<int>();
            // Example: a group with ids 1, 2, 3 where only 2 is received gives mRewardIds 1, 3, 2.
            // Within each part the order follows the group.
            if (CActvDonatePersonalReward.Instance.Group2IDs.TryGetValue(curActvDonateCfg.PersonalReward, out var list))
            {
                foreach (var rewardId in list.Vals)
                {
                    //未领取在前面
                    if (curActivityItem.finishProgressItems.TryGetValue(rewardId, out var item) && item.received)
                    {
                        receivedList.Add(rewardId);
                    }
                    else
                    {
                        mRewardIds.Add(rewardId);
                    }
                }
                //已领取在后面
                mRewardIds.AddRange(receivedList);
                // Set only when the group exists. ProvideData drops any index beyond the end of
                // mRewardIds.
                mLoopVerticalScrollRectList.totalCount = mRewardIds.Count;
            }
            //刷新倒计时
            var time = Singleton<Utils.ClockManager>.Instance.GetNextFireTime(1003);
            // Counts down to the next fire time the clock manager reports for id 1003, formatted
            // with Text_Actv_DailyTask_CD.
            UIHelper.StartTiming(mGARBEZOTextTxtTime, time,
                "Text_Actv_DailyTask_CD", null, true);
            //全部刷新
            mLoopVerticalScrollRectList.RefreshCells();
        }


        protected override void OnHidden()
        {
            base.OnHidden();
            // Pairs with the StartTiming call in OnShown.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }


        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            //关闭界面
            CloseSelf();
        }

        #region 活动奖励      
        private void ProvideData(UIRewardUnit rewardUnit, int index)
        {

            // The loop list can ask for indexes outside the current list; those cells are left
            // unbound.
            if (index < 0 || index >= mRewardIds.Count)
            {
                return;
            }
            rewardUnit.BindData(mRewardIds[index], mActivityId);
        }

        #endregion

        private void OnAutoLoad()
        {
            // Child nodes are resolved from the window root. The close listener call also hands
            // the button object back through mBtnBtnClose.
            mGoRewardUnit = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Page/List/View/UIAlliancePirateRewardUnit");
            mGARBEZOTextTxtTime = GameObjectExtensions.GetComponent<GARBEZOText>(base.GameObject, "Root/Animation/txt_time");
            mLoopVerticalScrollRectList = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(base.GameObject, "Root/Animation/Page/List");
            UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/BG/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
