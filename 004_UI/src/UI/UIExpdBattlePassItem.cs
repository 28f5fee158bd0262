/*
 * Draws one level row of an activity's battle pass and lets the player claim or preview its
 * rewards. BindData stores the activity id, the row index and the caller's shared list of
 * UISubActivityData, then calls RefreshView. RefreshView reads the player's ActivityMeta and the
 * row's CActvKVKBPReward config, writes the finished, received and progress values back into the
 * shared entry, and sets sliders, level badges, lock and effect markers. Rows before the last use
 * the "Common" layout, whose free and pack reward lists are filled through ChildGroupController
 * callbacks; the last row uses the "Box" layout, with clickable boxes that show a reward tip or
 * send a claim. Score-update and sub-activity refresh events for the same activity id rerun
 * RefreshView.
 */
using alteria;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/ActvExpdBP/UIExpdBattlePassItem.prefab")]
    public class UIExpdBattlePassItem : UIWidget
    {
        /// <summary>
        /// Events carrying any other activity id are ignored by both handlers.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Row position in mSubActivityDatas: index 0 gets the short slider and the last index gets
        /// the box layout.
        /// </summary>
        private int mIndex;
        /// <summary>
        /// When false, lock and effect markers stay hidden and the box red points are added with
        /// type None.
        /// </summary>
        private bool mNeedStatus;
        /// <summary>
        /// The list is passed in by the caller, and RefreshView writes flags and progress into the
        /// entry at mIndex, so reward items bound later read the same values.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas;
        /// <summary>
        /// Rebuilt on every refresh; the free list binder and the free box tip both index into it.
        /// </summary>
        private IReadOnlyList<EndowItemData> mFreeEndowItems;
        /// <summary>
        /// Rebuilt on every refresh; the pack list binder and the pack box tip both index into it.
        /// </summary>
        private IReadOnlyList<EndowItemData> mPackEndowItems;

        private GameObject mGoSlider;
        private GameObject mGoValueCommon;
        private GameObject mGoValueSpecial;
        private GameObject mGoNotReachedCommon;
        private GameObject mGoReachedCommon;
        private GameObject mGoNotReachedSpecial;
        private GameObject mGoReachedSpecial;
        private GameObject mGoCommon;
        private GameObject mGoBox;
        private GameObject mGoSliderBox;
        private GameObject mGoNotReachedBox;
        private GameObject mGoReachedBox;
        private GameObject mGoLockFreeBox;
        private GameObject mGoEffectFreeBox;
        private GameObject mGoLockPackBox;
        private GameObject mGoEffectPackBox;
        private Slider mSliderShort;
        private Slider mPassSlider;
        private ChildGroupController mChildGroupFree;
        private ChildGroupController mChildGroupPack;
        private GARBEZOText mTextValueNotReachedCommon;
        private GARBEZOText mTextValueReachedCommon;
        private GARBEZOText mTextValueNotReachedSpecial;
        private GARBEZOText mTextValueReachedSpecial;
        private Slider mSliderShortBox;
        private Slider mPassSliderBox;
        private GARBEZOText mTextValueNotReachedBox;
        private GARBEZOText mTextValueReachedBox;
        private GameObject mBtnFreeBox;
        private GameObject mBtnPackBox;
        private GameObject mBtnEffectFreeBox;
        private GameObject mBtnEffectPackBox;

        public UIExpdBattlePassItem()
        {
        }

        public UIExpdBattlePassItem(GameObject go)
        {
            GameObject = go;
        }

        #region 生命周期

        /// <summary>
        /// Node lookup has to come first, because the two child group controllers the binders
        /// attach to are found there.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // After each RefreshChildCount, the controllers call these binders once per child with
            // its index, which selects an item from the matching preview list.
            mChildGroupFree.AddRefreshBarEvent<BattlePassRwdItem>(BindFreeItemData);
            mChildGroupPack.AddRefreshBarEvent<BattlePassRwdItem>(BindPackItemData);
        }

        private void OnAutoLoad()
        {
            mGoSlider = mGo.FindByFullPath("Common/Slider");
            mGoValueCommon = mGo.FindByFullPath("Common/Value/Common");
            mGoValueSpecial = mGo.FindByFullPath("Common/Value/Special");
            mGoNotReachedCommon = mGo.FindByFullPath("Common/Value/Common/NotReached");
            mGoReachedCommon = mGo.FindByFullPath("Common/Value/Common/Reached");
            mGoNotReachedSpecial = mGo.FindByFullPath("Common/Value/Special/NotReached");
            mGoReachedSpecial = mGo.FindByFullPath("Common/Value/Special/Reached");
            mGoCommon = mGo.FindByFullPath("Common");
            mGoBox = mGo.FindByFullPath("Box");
            mGoSliderBox = mGo.FindByFullPath("Box/Slider");
            mGoNotReachedBox = mGo.FindByFullPath("Box/Value/Box/NotReached");
            mGoReachedBox = mGo.FindByFullPath("Box/Value/Box/Reached");
            mGoLockFreeBox = mGo.FindByFullPath("Box/Content/Free/Box/Lock");
            mGoEffectFreeBox = mGo.FindByFullPath("Box/Content/Free/Box/Effect");
            mGoLockPackBox = mGo.FindByFullPath("Box/Content/Pack/Box/Lock");
            mGoEffectPackBox = mGo.FindByFullPath("Box/Content/Pack/Box/Effect");
            mSliderShort = mGo.GetComponent<Slider>("Common/Slider/SliderShort");
            mPassSlider = mGo.GetComponent<Slider>("Common/Slider/Slider");
            mChildGroupFree = mGo.GetComponent<ChildGroupController>("Common/Content/Free/Root");
            mChildGroupPack = mGo.GetComponent<ChildGroupController>("Common/Content/Pack/Root");
            mTextValueNotReachedCommon = mGo.GetComponent<GARBEZOText>("Common/Value/Common/NotReached/Txt");
            mTextValueReachedCommon = mGo.GetComponent<GARBEZOText>("Common/Value/Common/Reached/Txt");
            mTextValueNotReachedSpecial = mGo.GetComponent<GARBEZOText>("Common/Value/Special/NotReached/Txt");
            mTextValueReachedSpecial = mGo.GetComponent<GARBEZOText>("Common/Value/Special/Reached/Txt");
            mSliderShortBox = mGo.GetComponent<Slider>("Box/Slider/SliderShort");
            mPassSliderBox = mGo.GetComponent<Slider>("Box/Slider/Slider");
            mTextValueNotReachedBox = mGo.GetComponent<GARBEZOText>("Box/Value/Box/NotReached/Txt");
            mTextValueReachedBox = mGo.GetComponent<GARBEZOText>("Box/Value/Box/Reached/Txt");
            // The box root opens a reward tip, while its Effect child sends a claim request.
            mBtnFreeBox = mGo.FindByFullPath("Box/Content/Free/Box");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnFreeBox, OnBtnFreeBoxTrigger, false);
            mBtnPackBox = mGo.FindByFullPath("Box/Content/Pack/Box");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnPackBox, OnBtnPackBoxTrigger, false);
            mBtnEffectFreeBox = mGo.FindByFullPath("Box/Content/Free/Box/Effect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnEffectFreeBox, OnBtnEffectFreeBoxTrigger, false);
            mBtnEffectPackBox = mGo.FindByFullPath("Box/Content/Pack/Box/Effect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnEffectPackBox, OnBtnEffectPackBoxTrigger, false);
        }

        #endregion

        #region 事件监听

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Score changes and sub-activity refreshes both lead to a full RefreshView, so the
            // passed score values are not used.
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore,
                OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            // Drops every handler registered with this widget as owner before the base teardown
            // runs.
            EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }

        private void OnRefreshSubActivityUI(long activityId, int extra)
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

        #endregion

        #region 进度项初始化

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="subActivityDatas">活动表现数据</param>
        /// <param name="index">此入口处于顺序位置,从0开始,第0个显示简化进度条</param>
        /// <param name="needStatus">是否需要状态变化</param>
        public void BindData(long activityId, List<UISubActivityData> subActivityDatas, int index, bool needStatus = true)
        {
            // A hidden instance is made visible before its data is applied.
            if (!IsActive) Show();
            mActivityId = activityId;
            mIndex = index;
            mNeedStatus = needStatus;
            mSubActivityDatas = subActivityDatas;

            // Only the first row shows the short slider; for example index 0 turns SliderShort on
            // and Slider off, and any other index does the reverse. The box sliders are not
            // toggled here.
            bool isShowSimpleProgress = index == 0;
            mPassSlider.gameObject.SetActive(!isShowSimpleProgress);
            mSliderShort.gameObject.SetActive(isShowSimpleProgress);

            RefreshView();
        }

        private void RefreshView()
        {
            // With five entries only mIndex 4 is the last row. mIndex must be within the list, or
            // the lookup below throws.
            bool isLastItem = mIndex == mSubActivityDatas.Count - 1;
            mGoCommon.SetActive(!isLastItem);
            mGoBox.SetActive(isLastItem);
            if (isLastItem)
            {
                // 宝箱按钮红点
                RedPointComponentHelper.AddRedPoint(mBtnFreeBox,
                    mNeedStatus ? Red.RedPointType.ActivityKvkBpFreeBox : Red.RedPointType.None, mActivityId,
                    redPointMode: Red.RedPointMode.Count);
                RedPointComponentHelper.AddRedPoint(mBtnPackBox,
                    mNeedStatus ? Red.RedPointType.ActivityKvkBpPackBox : Red.RedPointType.None, mActivityId,
                    redPointMode: Red.RedPointMode.Count);
            }

            var subActivityData = mSubActivityDatas[mIndex];
            var activityMeta = Logic.G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(mActivityId);
            // 根据活动id获取活动数据
            bool battlePassPackState = activityData?.kvkBpData?.purchased ?? false;
            // Both received flags stay false for an unfinished row, whatever the server lists
            // hold.
            bool isFinished = activityMeta.CheckActivityProgressFinished(mActivityId, subActivityData.SubActivityId);
            bool isReceived = false;
            bool isBattlePassReceived = false;
            if (isFinished)
            {
                isReceived = activityData?.kvkBpData?.receivedIds.Contains(subActivityData.SubActivityId) ?? false;
                // Short-circuit evaluation means receivedPackIds is read only when the pass was
                // bought, and a true purchased flag already implies that activityData and
                // kvkBpData are non-null.
                isBattlePassReceived = battlePassPackState &&
                                       activityData.kvkBpData.receivedPackIds.Contains(subActivityData.SubActivityId);
            }

            // These flags are written before the config check, so they are updated even when the
            // row's config is missing.
            subActivityData.Finished = isFinished;
            subActivityData.Received = isReceived;
            subActivityData.BattlePassReceived = isBattlePassReceived;

            CActvKVKBPRewardCfg activityBpCfg =
                CActvKVKBPReward.I(subActivityData.SubActivityId);
            // With no config the method returns early, and sliders, labels and reward lists keep
            // whatever an earlier refresh set.
            if (activityBpCfg == null)
            {
                return;
            }

            // 活动进度
            long totalScore = activityMeta.GetActivityProgressScore(mActivityId);
            subActivityData.TotalProgress = activityBpCfg.LvIntegral;
            // Progress within this level is the total score minus UpgradeTotalCount, clamped to
            // 0..LvIntegral. For example, with UpgradeTotalCount 300 and LvIntegral 100, a score
            // of 350 gives 50, 450 gives 150 clamped to 100, and 250 gives -50 raised to 0.
            subActivityData.Progress = totalScore - activityBpCfg.UpgradeTotalCount;
            if (subActivityData.Progress > subActivityData.TotalProgress)
            {
                subActivityData.Progress = subActivityData.TotalProgress;
            }
            else if (subActivityData.Progress < 0)
            {
                subActivityData.Progress = 0;
            }

            // The lock stays up until the level is reached.
            mGoLockFreeBox.SetActive(mNeedStatus && !subActivityData.Finished);
            // The unclaimed box count is taken per activity, not per row, so the free effect stays
            // lit on a finished row while any free box of the activity is unclaimed, even after
            // this row's own free reward was received.
            int boxCount = activityMeta.GetUnclaimedActivityKvkBattlePassFreeBoxCount(mActivityId);
            mGoEffectFreeBox.SetActive(mNeedStatus && subActivityData.Finished &&
                                       ((!subActivityData.Received) || boxCount > 0));
            mGoLockPackBox.SetActive(mNeedStatus && !subActivityData.Finished);
            // The pack effect follows the same rule, using the pack-received flag and the pack box
            // count.
            int boxCount2 = activityMeta.GetUnclaimedActivityKvkBattlePassPackBoxCount(mActivityId);
            mGoEffectPackBox.SetActive(mNeedStatus && subActivityData.Finished &&
                                       ((!subActivityData.BattlePassReceived) || boxCount2 > 0));

            // The cast forces float division: 50 of 100 gives 0.5, where integer division would
            // give 0. All four sliders share the value because only one pair is visible in either
            // layout.
            mPassSlider.value = (float)subActivityData.Progress / subActivityData.TotalProgress;
            mSliderShort.value = mPassSlider.value;
            mPassSliderBox.value = mPassSlider.value;
            mSliderShortBox.value = mPassSlider.value;
            mGoNotReachedBox.SetActive(!subActivityData.Finished);
            mGoReachedBox.SetActive(subActivityData.Finished);


            // SpecialReward picks which badge group is visible; in both groups the reached and
            // not-reached texts show the same level number.
            mGoValueCommon.SetActive(!activityBpCfg.SpecialReward);
            mGoValueSpecial.SetActive(activityBpCfg.SpecialReward);
            if (activityBpCfg.SpecialReward)
            {
                mGoNotReachedSpecial.SetActive(!subActivityData.Finished);
                mGoReachedSpecial.SetActive(subActivityData.Finished);
                mTextValueReachedSpecial.text = $"{activityBpCfg.Level}";
                mTextValueNotReachedSpecial.text = $"{activityBpCfg.Level}";
            }
            else
            {
                mGoNotReachedCommon.SetActive(!subActivityData.Finished);
                mGoReachedCommon.SetActive(subActivityData.Finished);
                mTextValueReachedCommon.text = $"{activityBpCfg.Level}";
                mTextValueNotReachedCommon.text = $"{activityBpCfg.Level}";
            }

            // 这里预览免费与付费奖励项显示数量有可能不一致,所以需要在这里单独做预览商品的展示
            // 展示免费奖励内容
            mFreeEndowItems = EndowHelper.GetPreviewEndowItems(activityBpCfg.RewardFree, false);
            // The preview list must be assigned before RefreshChildCount, since the controller
            // binds children against it. The free and pack counts can differ, so each list sizes
            // its own children.
            mChildGroupFree.RefreshChildCount(mFreeEndowItems.Count);
            // 展示付费奖励内容
            mPackEndowItems = EndowHelper.GetPreviewEndowItems(activityBpCfg.RewardPack, false);
            mChildGroupPack.RefreshChildCount(mPackEndowItems.Count);
        }

        #endregion

        #region 列表奖励绑定

        private void BindFreeItemData(int index, BattlePassRwdItem model)
        {
            // The same shared entry is passed to every reward item, so the items see the flags
            // written in RefreshView.
            model.BindData(mActivityId, mSubActivityDatas[mIndex],
                mFreeEndowItems[index], BattlePassRwdItemType.Free, mNeedStatus);
        }

        private void BindPackItemData(int index, BattlePassRwdItem model)
        {
            model.BindData(mActivityId, mSubActivityDatas[mIndex],
                mPackEndowItems[index], BattlePassRwdItemType.Pack, mNeedStatus);
        }

        #endregion

        #region 按钮事件

        // 点击免费宝箱按钮显示预览奖励
        private void OnBtnFreeBoxTrigger(GameObject go, PointerEventData data)
        {
            var activityCfg =
                CActvKVKBPReward.I(mSubActivityDatas[mIndex].SubActivityId);
            if (activityCfg == null)
            {
                return;
            }

            // The tip shows the first free preview item's config id together with the whole free
            // reward id, so the preview list must hold at least one item.
            UIBubbleTip.ShowRewardItemTips(ItemUtils.GetItemCfgID(mFreeEndowItems[0].itemID), activityCfg.RewardFree,
                ArrowDir.Down, mBtnFreeBox.transform as RectTransform);
        }

        // 点击付费宝箱按钮显示预览奖励
        private void OnBtnPackBoxTrigger(GameObject go, PointerEventData data)
        {
            var activityCfg =
                CActvKVKBPReward.I(mSubActivityDatas[mIndex].SubActivityId);
            if (activityCfg == null)
            {
                return;
            }

            // The first pack preview item is used in the same way, so the pack preview list must
            // not be empty.
            UIBubbleTip.ShowRewardItemTips(ItemUtils.GetItemCfgID(mPackEndowItems[0].itemID), activityCfg.RewardPack,
                ArrowDir.Down, mBtnPackBox.transform as RectTransform);
        }

        // 点击免费宝箱按钮申请领取奖励
        private void OnBtnEffectFreeBoxTrigger(GameObject go, PointerEventData data)
        {
            // A row before the last stops once its reward is received. The last row always sends
            // the request, matching its effect marker, which stays lit while the activity still
            // counts unclaimed boxes.
            bool isLastItem = mIndex == mSubActivityDatas.Count - 1;
            var subActivityData = mSubActivityDatas[mIndex];
            if ((!isLastItem) && subActivityData.Received)
            {
                return;
            }

            var error = Logic.G.Player.GetMeta<ActivityMeta>().ReqReceiveActivityKvkBattlePassReward(mActivityId,
                subActivityData.SubActivityId,
                BattlePassRwdItemType.Free);
            // The result converts to false on failure, and the error code is then shown as a tip.
            if (!(bool)error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }

        // 点击付费宝箱按钮申请领取奖励
        private void OnBtnEffectPackBoxTrigger(GameObject go, PointerEventData data)
        {
            bool isLastItem = mIndex == mSubActivityDatas.Count - 1;
            var subActivityData = mSubActivityDatas[mIndex];
            // Same early return as the free box, here using the pack-received flag.
            if ((!isLastItem) && subActivityData.BattlePassReceived)
            {
                return;
            }

            // 检查活动是否购买未购买通行证
            var activityData =
                Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            bool battlePassPackState = activityData?.kvkBpData?.purchased ?? false;
            // Without the pass bought, the purchase popup opens for this activity instead of
            // sending a claim.
            if (!battlePassPackState)
            {
                var uiData = new UIExpdBattlePassPopData() { ActivityId = mActivityId };
                WndMgr.Show<UIExpdBattlePassPop>(uiData);
                return;
            }

            // 请求领取奖励
            var error = Logic.G.Player.GetMeta<ActivityMeta>().ReqReceiveActivityKvkBattlePassReward(mActivityId,
                subActivityData.SubActivityId,
                BattlePassRwdItemType.Pack);
            // A false result is shown as an error code tip.
            if (!(bool)error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }

        #endregion
    }
}
