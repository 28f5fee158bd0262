/*
 * Draws one milestone of an activity's progress-score reward track: a slider segment, the
 * milestone score, reached/not-reached marks and a horizontal list of its rewards. BindData gives
 * the row the activity id, the shared milestone list and its own index. RefreshView then reads the
 * player's ActivityMeta for the current score and this milestone's finished and received state. It
 * runs again whenever a score or progress-UI event names the same activity. Milestone scores and
 * reward ids come from the wonder-score or bounty reward configs, depending on the activity type.
 * Clicking any reward cell sends the claim request for the milestone.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using GARBEZO;
using GARBEZO.Localization;
using GameCommon.Cfg;
using static GameCommon.ErrCodeCommon;
using GameEvent;
using GameCommon.Endow;
using TGS;
using alteria;

namespace UI
{

    [UINodeDescribe("Assets/Res/UI/Prefab/ActvExpdBounty/UIBountyRewardItem.prefab")]
    public partial class UIBountyRewardItem : UIWidget
    {
        #region life cycle


        #region member

        //纭繚杩樺湪娲诲姩鏈熼棿鎵嶆墜鍔ㄦ洿鏂?
        long mActivityId;
        /// <summary>
        /// Position in mSubActivityDatas. Index 0 uses the short slider and has no previous
        /// milestone.
        /// </summary>
        int mIndex;
        /// <summary>
        /// Entry for this row. It is reread from the list on every RefreshView and given the
        /// player's finished and received flags there.
        /// </summary>
        UISubActivityData mSubActivityData;
        List<UISubActivityData> mSubActivityDatas;

        public UIBountyRewardItem()
        {
        }

        public UIBountyRewardItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad(); // ctrl+c 自动生成
                               // 在这之后，你可能会用到的
                               //  (AUGOLoad 发现新的后，生成在这里)
            LoopScrollFactory.Create<UIItemRewardTemplate>(mLoopHorizontalScrollRectLoopHorizontalScrollRect, mGoUIItemTemplate, ProvideData, WidgetContainer);
        }

        //注册事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Score changes and progress refreshes both lead to RefreshView, but only for
            // mActivityId.
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshProgressActivityUI, (activityId, a) =>
            {
                OnRefreshProgressActivityUI(activityId, a);
            }, this);
        }
        protected override void UnregisterEvent()
        {

            EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }

        #endregion


        #region event

        private void OnRefreshProgressActivityUI(long activityId, int a)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// Reward preview items for this milestone. RefreshView rebuilds them and ProvideData reads
        /// them by index.
        /// </summary>
        List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

        private partial class UIItemRewardTemplate : UIItemTemplate
        {
            protected override void OnLoad()
            {
                this.OnAutoLoad(); // ctrl+c 自动生成
                                   // 在这之后，你可能会用到的
                                   //  (AUGOLoad 发现新的后，生成在这里)
                base.OnLoad();
            }

            public void BindData(EndowItemData endowItemData, bool received, bool finished)
            {
                this.ItemUnitView.Refresh(endowItemData);
                this.ItemUnitView.SetReceived(received);
                // The effect marks a reward that can be claimed now, meaning finished but not yet
                // received.
                mGoEffect.SetActive(finished && !received);
            }
        }
        #endregion

        void ProvideData(UIItemRewardTemplate model, int index)
        {
            if (index < 0 || index >= mEndowItemDatas.Count)
            {
                return;
            }
            // Reassigned on every bind so a reused cell always calls this row's claim handler.
            model.ItemUnitView.onClick = OnItemUnitClick;
            // Every cell gets the milestone's flags because rewards are claimed per milestone, not
            // per item.
            model.BindData(mEndowItemDatas[index], mSubActivityData.Received, mSubActivityData.Finished);
        }

        public void BindData(long activityId, List<UISubActivityData> subActivityDatas, int index)
        {
            mActivityId = activityId;
            mIndex = index;
            mSubActivityDatas = subActivityDatas;

            // The first milestone shows the short slider and later ones show the full slider.
            bool isFirst = index == 0;
            this.mSliderSlider.gameObject.SetActive(!isFirst);
            this.mSliderSliderShort.gameObject.SetActive(isFirst);
            RefreshView();
        }


        private void RefreshView()
        {
            // RefreshView needs BindData to have run, since it reads the shared list at mIndex.
            mSubActivityData = mSubActivityDatas[mIndex];
            Logic.ActivityMeta meta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            ActivityItem activityItem = meta.GetActivityData(mActivityId);
            if (activityItem == null)
            {
                return;
            }
            ActivityProgressItem progressItem;
            // With no progress entry, the milestone counts as neither finished nor received.
            if (!activityItem.finishProgressItems.TryGetValue(mSubActivityData.SubActivityId, out progressItem))
            {
                mSubActivityData.Finished = false;
                mSubActivityData.Received = false;
            }
            else
            {
                mSubActivityData.Finished = progressItem.finished;
                mSubActivityData.Received = progressItem.received;
            }

            int lastIntegral = 0;
            // The previous milestone's score is where this segment starts; the first segment
            // starts at 0.
            if (mIndex > 0)
            {
                int need;
                GetConfigData(mSubActivityDatas[mIndex - 1].SubActivityId, out lastIntegral, out need);
            }
            GetConfigData(mSubActivityData.SubActivityId, out int integral, out int reward);
            // Only a negative reward id stops here. A missing activity config yields 0 and the
            // refresh carries on.
            if (reward < 0)
            {
                return;
            }
            long curScore = meta.GetActivityProgressScore(mActivityId);
            int range = integral - lastIntegral;
            // Clamps progress into the segment. Example: previous 100, this 300, score 250 gives
            // range 200, value 150 and slider 0.75. A score of 50 gives 0 and a score of 400 gives
            // 1.
            var value = Math.Min(Math.Max(curScore - lastIntegral, 0), range);
            // An empty or reversed segment is drawn as full.
            if (range <= 0)
                this.mSliderSlider.value = 1f;
            else
                this.mSliderSlider.value = (float)value / (float)range;
            // Both sliders get the same value, and BindData has left only one of them visible.
            this.mSliderSliderShort.value = this.mSliderSlider.value;
            this.mGoNotReached.SetActive(!mSubActivityData.Finished);
            this.mGoReached.SetActive(mSubActivityData.Finished);
            this.mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(integral);
            mEndowItemDatas.Clear();
            mEndowItemDatas.AddRange(EndowHelper.GetPreviewEndowItems(reward));
            // The count is set before RefreshCells so ProvideData is called for each reward.
            this.mLoopHorizontalScrollRectLoopHorizontalScrollRect.totalCount = mEndowItemDatas.Count;
            this.mLoopHorizontalScrollRectLoopHorizontalScrollRect.RefreshCells();
        }

        /// <summary>
        /// Both outputs start at 0, which is what callers get when the activity config is missing.
        /// </summary>
        private void GetConfigData(int subId, out int integral, out int reward)
        {
            GameCommon.Cfg.CActvOnlineCfg actvConfig = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityCfg(this.mActivityId);
            integral = 0;
            reward = 0;
            if (actvConfig == null)
            {
                return;
            }
            // WonderScore activities read wonder reward configs, and every other activity type is
            // read as a bounty reward.
            if (actvConfig.ActvType == ActivityType.WonderScore)
            {
                CActvWonderRewardCfg config1 = CActvWonderReward.I(subId);
                integral = config1.Integral;
                reward = config1.Reward;
            }
            else
            {
                CActvBountyRewardCfg config = CActvBountyReward.I(subId);
                integral = config.Integral;
                reward = config.Reward;
            }
            
        }
        private void OnItemUnitClick(ItemUnitView obj)
        {
            // Claims this row's milestone, whichever reward cell was clicked.
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReceiveActivityProgressReward(mActivityId, mSubActivityData.SubActivityId);
        }

        #endregion

    }
}
