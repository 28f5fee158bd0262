/*
 * Drives the lucky wheel activity window. On show, it reads the activity's config to get the
 * ordered wheel reward ids and the cumulative milestone rewards. It fills the wheel slots and
 * milestone boxes from these and sets up the free, single, ten and hundred spin buttons. Spin
 * buttons send a request through ActivityMeta. The result arrives later as an OnStartLuckyWheel
 * event carrying reward config ids. MoveNextReward animates these one by one: it starts the arrow
 * tween, and the tween's OnFinished calls it again until all are shown. OpenRewardDisplayPanel
 * then waits, restores the buttons and shows the rewards; a CancellationTokenSource lets hiding
 * the window or tapping the mask drop a pending display.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Cysharp.Threading.Tasks;
using GameCommon.Activity;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Binds this window to its prefab and the "Window" layer; the nodes looked up in OnAutoLoad
    /// are paths inside that prefab.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvLuckyWheel.prefab", "Window")]
    [Identifier(-3398986)]
    public class UIActvLuckyWheel : UIBase<UIActivityData>
    {
        #region auto generate

        /// <summary>
        /// Node references filled by path in OnAutoLoad; each stays null if its path is missing
        /// from the prefab.
        /// </summary>
        protected GameObject mGoUIBtnFree;
        protected GameObject mGoTime;
        protected GameObject mGoJumpImg;
        protected GameObject mGoDetailed;
        protected GameObject mGoItem;
        protected GameObject mGoBox;
        protected GameObject mGoUITurntableUnit;
        protected GameObject mGoTurntableMask;
        protected GameObject mGoRed;
        protected GameObject mGoButtonRoot;
        protected GameObject mGoJump;
        protected GameObject mGoUIBtnGem;
        protected GameObject mGoUIBtnTenGem;
        protected GameObject mGoDiscount;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoOtherReward;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvRank;
        protected GameObject mGoActvRankLocal;
        protected GameObject mGoBtn2;
        protected GameObject mGoBtn100;
        protected GameObject mGoUIBtnGem100;
        protected GameObject mGoDiscount100;
        protected Utils.EffectDisplay mEffectDisplaySpine;
        protected GARBEZOImage mGARBEZOImageRoleImg;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected Slider mSliderSlider;
        protected GARBEZOText mGARBEZOTextSliderNum;
        protected GARBEZOText mGARBEZOTextDiscount;
        protected GARBEZOText mGARBEZOTextTips;
        protected GARBEZOText mGARBEZOTextRefreshTime;
        protected GARBEZOText mGARBEZOTextProgress;
        protected ChildGroupController mChildGroupControllerBox;
        protected ChildGroupController mChildGroupControllerContent;
        protected Tween.TweenRotation mTweenRotationArrow;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOImage mGARBEZOImageTurntableBg;
        protected GARBEZOImage mGARBEZOImageArrow;
        protected GARBEZOImage mGARBEZOImageBgImg;
        protected GARBEZOText mGARBEZOTextDiscountText100;
        /// <summary>
        /// Click targets returned through the out parameters of UIHelper.AddListener in OnAutoLoad.
        /// </summary>
        protected UnityEngine.GameObject mBtnSpine, mBtnInfo, mBtnOtherReward, mBtnProb, mBtnUIBtnFree, mBtnSkipAnim, mBtnTurntableMask;

        /// <summary>
        /// OnAutoLoad must run first, because every widget below is attached to a node it found.
        /// The tween's OnFinished hook is what chains one spin result to the next.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mBtnGem = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGem);
            mBtn100Gem = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGem100);
            mActvRank = (ActvRank)WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
            mActvLocalRank = (ActvRank)WidgetContainer.AddSingle<ActvRank>(mGoActvRankLocal);
            mBtnTenGem = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnTenGem);
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mChildGroupControllerBox.AddRefreshBarEvent<UIActvLuckyWheelBoxSlotItem>(BindBoxItemData);
            mChildGroupControllerContent.AddRefreshBarEvent<UITurntableUnit>(BindTurntableItemData);
            // Each time the arrow stops, MoveNextReward either starts the next rotation or, after
            // the last result, schedules the reward display.
            mTweenRotationArrow.OnFinished += MoveNextReward;
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        private void OnAutoLoad()
        {
            mGoUIBtnFree = GameObject.FindByFullPath("Root/Animation/Button/Btn1/UIBtnFree");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoJumpImg = GameObject.FindByFullPath("Root/Animation/Jump/Btn/Img");
            mGoDetailed = GameObject.FindByFullPath("Root/Animation/OtherReward/Detailed");
            mGoItem = GameObject.FindByFullPath("Root/Animation/OtherReward/Detailed/Box/Item");
            mGoBox = GameObject.FindByFullPath("Root/Animation/OtherReward/Detailed/Box");
            mGoUITurntableUnit = GameObject.FindByFullPath("Root/Animation/Turntable/Content/UITurntableUnit");
            mGoTurntableMask = GameObject.FindByFullPath("Root/Animation/Turntable/TurntableMask");
            mGoRed = GameObject.FindByFullPath("Root/Animation/Button/Btn1/Red");
            mGoButtonRoot = GameObject.FindByFullPath("Root/Animation/Button");
            mGoJump = GameObject.FindByFullPath("Root/Animation/Jump");
            mGoUIBtnGem = GameObject.FindByFullPath("Root/Animation/Button/Btn1/UIBtnGemUnlock");
            mGoUIBtnTenGem = GameObject.FindByFullPath("Root/Animation/Button/Btn2/UIBtnGemUnlock");
            mGoDiscount = GameObject.FindByFullPath("Root/Animation/Button/Btn2/Discount");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoOtherReward = GameObject.FindByFullPath("Root/Animation/OtherReward");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoActvRank = GameObject.FindByFullPath("Root/Animation/Top/ActvRank");
            mGoActvRankLocal = GameObject.FindByFullPath("Root/Animation/Top/ActvRankLocal");
            mGoBtn2 = GameObject.FindByFullPath("Root/Animation/Button/Btn2");
            mGoBtn100 = GameObject.FindByFullPath("Root/Animation/Button/Btn100");
            mGoUIBtnGem100 = GameObject.FindByFullPath("Root/Animation/Button/Btn100/UIBtnGem100");
            mGoDiscount100 = GameObject.FindByFullPath("Root/Animation/Button/Btn100/Discount100");
            mEffectDisplaySpine = GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/Role/Spine");
            mGARBEZOImageRoleImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Role/RoleImg");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mSliderSlider = GameObject.GetComponent<Slider>("Root/Animation/OtherReward/Detailed/Slider");
            mGARBEZOTextSliderNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/OtherReward/Detailed/Slider/Num");
            mGARBEZOTextDiscount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Btn2/Discount/Txt");
            mGARBEZOTextTips = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Tips");
            mGARBEZOTextRefreshTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Btn1/Time");
            mGARBEZOTextProgress = GameObject.GetComponent<GARBEZOText>("Root/Animation/OtherReward/Btn/Num/Txt");
            mChildGroupControllerBox = GameObject.GetComponent<ChildGroupController>("Root/Animation/OtherReward/Detailed/Box");
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/Turntable/Content");
            mTweenRotationArrow = GameObject.GetComponent<Tween.TweenRotation>("Root/Animation/Turntable/Arrow");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG");
            mGARBEZOImageTurntableBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Turntable/TurntableBg");
            mGARBEZOImageArrow = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Turntable/Arrow/Arrow");
            mGARBEZOImageBgImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Turntable/BgImg");
            mGARBEZOTextDiscountText100 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Btn100/Discount100/DiscountText100");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Role/Spine", OnBtnSpineTrigger, out mBtnSpine);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/OtherReward/Btn", OnBtnOtherRewardTrigger, out mBtnOtherReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Prob", OnBtnProbTrigger, out mBtnProb);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Button/Btn1/UIBtnFree", OnBtnUIBtnFreeTrigger, out mBtnUIBtnFree);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Jump/Btn", OnBtnSkipAnimTrigger, out mBtnSkipAnim);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Turntable/TurntableMask", OnBtnTurntableMaskTrigger, out mBtnTurntableMask);
        }

        #endregion

        /// <summary>
        /// Runtime id of the activity instance; every event handler compares its activity argument
        /// with this before acting.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Config row id in CActvOnline, used for the rule info and to reach the wheel content id.
        /// </summary>
        private int mActivityCfgId;

        /// <summary>
        /// Key into CActvLuckyWheel; most config reads in this window go through it.
        /// </summary>
        private int mContentID;

        /// <summary>
        /// Wheel reward config ids in slot order. A position in this list is both the child index
        /// in the content group and the angle step used by MoveNextReward.
        /// </summary>
        private IReadOnlyList<int> mWheelCfgIDs;

        /// <summary>
        /// Lazily built probability rows for the probability window; reset to null on each show so
        /// a different activity rebuilds them.
        /// </summary>
        private IReadOnlyList<(int itemId, int itemNum, string weightStr)> mWheelProbs;

        /// <summary>
        /// Local copy of the server's skip-animation flag, shown by the jump image.
        /// OnBtnSkipAnimTrigger requests its inverse.
        /// </summary>
        private bool mSkipAnim = false;

        private ActvRank mActvRank;

        private ActvRank mActvLocalRank;
        private UIBtnGemUnlock mBtnGem;
        private UIBtnGemUnlock mBtnTenGem;
        private UIBtnGemUnlock mBtn100Gem;

        /// <summary>
        /// Milestone reward ids of the OtherRewardGroup; left unchanged when ShowBoxItemInfos finds
        /// no such group.
        /// </summary>
        private IReadOnlyList<int> mWheelOtherCfgIDs;
        /// <summary>
        /// How many times each reward id has landed so far in the current multi-spin; read by
        /// BindTurntableItemData for the slot badges.
        /// </summary>
        private Dictionary<int, int> mRewardCountDic = new Dictionary<int, int>();
        /// <summary>
        /// Reward ids of the current spin in landing order; emptied when OpenRewardDisplayPanel
        /// takes a copy.
        /// </summary>
        private List<int> mRewardCfgIDs = new List<int>();

        /// <summary>
        /// Index in mRewardCfgIDs of the next result to animate.
        /// </summary>
        private int mPlayAnimIndex = 0;
        /// <summary>
        /// Full turns added before the arrow settles on a slot.
        /// </summary>
        private const int WHEEL_ROTATION_COUNT = 8;

        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        /// <summary>
        /// Owns the token of the pending delayed reward display; replaced only after CancelToke
        /// cancels and disposes the old one.
        /// </summary>
        private CancellationTokenSource mCts;
        private DailyGift mDailyGift;

        private int mRankType;
        
        private bool mShowEnd = false;

        /// <summary>
        /// True while OpenRewardDisplayPanel waits, so a mask tap does not start a second display.
        /// </summary>
        private bool mIsInRewardDisplay = false;

        /// <summary>
        /// One milestone box: tapping its icon claims the reward when the claim check passes,
        /// otherwise it shows a bubble tip for the reward.
        /// </summary>
        [UINodeDescribe(typeof(UIActvLuckyWheel), "Root/Animation/OtherReward/Detailed/Box/Item")]
        private class UIActvLuckyWheelBoxSlotItem : UIWidget
        {
            private long mActivityID;
            private int mSubActivityID;
            #region auto generate



            //auto generate do not change function name

            private GameObject mGoReceive;
            private GARBEZOText mGARBEZOTextNum;
            private ItemUnitView mItemUnitViewUIItemTemplate;

            public UIActvLuckyWheelBoxSlotItem()
            {
            }

            public UIActvLuckyWheelBoxSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoReceive => mGoReceive;
            public GARBEZOText GARBEZOTextNum => mGARBEZOTextNum;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            protected override void OnLoad()
            {
                OnAutoLoad();
                mItemUnitViewUIItemTemplate.onClick = OnBtnIconTrigger;
            }

            private void OnAutoLoad()
            {
                mGoReceive = mGo.FindByFullPath("Receive");
                mGARBEZOTextNum = mGo.GetComponent<GARBEZOText>("Num");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            }

            #endregion
            /// <summary>
            /// The red point is keyed by both activity and milestone id. The receive mark comes
            /// from ActivityMeta, and the label shows NeedTime with thousands separators.
            /// </summary>
            public void BindData(long activityID, int subActivityID)
            {
                mGo.AddRedPoint(RedPointType.ActivityLuckyWheel, activityID, subActivityID);
                mActivityID = activityID;
                mSubActivityID = subActivityID;
                var otherRewardCfg = CActvLuckyWheelOtherReward.I(mSubActivityID);
                mItemUnitViewUIItemTemplate.Refresh(otherRewardCfg.RewardID);
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                mGoReceive.SetActive(activityMeta.GetSubActivityReceived(mActivityID, mSubActivityID));
                mGARBEZOTextNum.text = otherRewardCfg.NeedTime.ThreeDigitsCommaSeparated();
            }

            private void OnBtnIconTrigger(ItemUnitView itemUnitView)
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                // Claiming takes priority; the tip is shown only when the claim check returns a
                // code other than success.
                if (activityMeta.CheckCanReceiveActivityReward(mActivityID, mSubActivityID) == ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.CheckErrorCode(activityMeta.ReceiveActivityReward(mActivityID, mSubActivityID));
                    return;
                }

                var otherRewardCfg = CActvLuckyWheelOtherReward.I(mSubActivityID);
                var data = new BubbleTipData
                {
                    title = "",
                    arrowDir = ArrowDir.Down,
                    rectTransform = itemUnitView.iconImage.transform as RectTransform,
                    rewardID = otherRewardCfg.RewardID
                };
                WndMgr.Show<UIBubbleTip>(data);
            }
        }

        /// <summary>
        /// One wheel slot, showing a reward item and an optional count badge.
        /// </summary>
        [UINodeDescribe(typeof(UIActvLuckyWheel), "Root/Animation/Turntable/Content/UITurntableUnit")]
        private class UITurntableUnit : UIWidget
        {
            #region auto generate



            //auto generate do not change function name

            private GameObject mGoNum;
            private ItemUnitView mItemUnitView;
            private GARBEZOText mNumTxt;

            public UITurntableUnit()
            {
            }

            public UITurntableUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoNum => mGoNum;
            public ItemUnitView ItemUnitView => mItemUnitView;
            public GARBEZOText NumTxt => mNumTxt;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnAutoLoad()
            {
                mGoNum = mGo.FindByFullPath("Num");
                mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mNumTxt = mGo.GetComponent<GARBEZOText>("Num/Txt");
            }

            #endregion
            public void RefreshReward(int cfgID)
            {
                var cfg = CActvLuckyWheelReward.I(cfgID);
                mItemUnitView.Refresh(cfg.ItemID, cfg.ItemNum);
            }

            /// <summary>
            /// The badge is hidden for zero, which is the value for any id absent from
            /// mRewardCountDic.
            /// </summary>
            public void SetNum(int num)
            {
                mGoNum.SetActive(num > 0);
                mNumTxt.text = num.ToString();
            }
        }

        /// <summary>
        /// Order matters here. mContentID must be set before ShowBoxItemInfos and RefreshView read
        /// config. ShowBoxItemInfos fills mWheelOtherCfgIDs, which ShowLuckyWheelInfo loops over.
        /// mWheelCfgIDs must be set before RefreshTurntableReward sizes the wheel.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var cfg = CActvOnline.I(mActivityCfgId);
            mContentID = cfg.ContentID;
            mRankType = cfg.RankID;
            var cfgId = CActvLuckyWheel.I(mContentID).RewardGroup;
            mWheelCfgIDs = CActvLuckyWheelReward.Instance.ContentIndexIds[cfgId].Vals;
            mWheelProbs = null;
            ShowBoxItemInfos();
            RefreshView();
            ShowNextRefreshTime();
            mGoRed.AddRedPoint(RedPointType.ActivityLuckyWheelFreeCount, mActivityId);
            mBtnOtherReward.gameObject.AddRedPoint(RedPointType.ActivityLuckyWheel, mActivityId, redPointMode: RedPointMode.Count);
            // The red point on the hundred-spin button is tied to a turn count of 100.
            mGoUIBtnGem100.AddRedPoint(RedPointType.ActivityLuckyWheelTurnCount, mActivityId, 100);
            RefreshTurntableReward();
            // Puts the arrow back at angle zero with the buttons visible and the mask hidden, so a
            // window reopened mid-spin starts clean.
            ResetTurntableArrow();
        }

        /// <summary>
        /// The tween is jumped to its end, and EndPlayTurntableAnim restores the buttons and clears
        /// the main-tab mask. CancelToke then drops any pending display, so no reward panel appears
        /// after the window has closed.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mGARBEZOTextTime.StopTiming();
            mGARBEZOTextRefreshTime.StopTiming();
            mTweenRotationArrow.ResetToEnd();
            EndPlayTurntableAnim();
            CancelToke();
        }

        /// <summary>
        /// The storage and resource handlers filter by the wheel's consume item id. All the others
        /// filter by activity id, and UnregisterEvent removes them all by owner.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, List<int>>(TEventType.OnStartLuckyWheel, OnStartLuckyWheel, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshLuckyWheelUI, OnRefreshLuckyWheelUI, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnActvLuckyWheelSkipAnim, OnActvLuckyWheelSkipAnim, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, ResChanged, this);
        }
        
        /// <summary>
        /// Only the changed config id is checked; the amount and text arguments are not used.
        /// </summary>
        private void ResChanged(int cfgId, long arg2, string arg3)
        {
            var cfg = CActvLuckyWheel.I(mContentID);
            if (cfgId == cfg.Consume)
            {
                RefreshCostItemBtn();
            }
        }

        /// <summary>
        /// Storage changes arrive as a set of item ids; the cost buttons refresh only when the
        /// consume item is in it.
        /// </summary>
        private void OnStorageChanged(HashSet<int> cfgIds)
        {
            var cfg = CActvLuckyWheel.I(mContentID);
            if (cfgIds.Contains(cfg.Consume))
            {
                RefreshCostItemBtn();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A milestone claim can change both the box marks and the progress, so both parts are
        /// rebuilt.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;
            ShowBoxItemInfos();
            RefreshView();
        }

        private void RefreshView()
        {
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG,
                mBtnInfo, null, mGoTime, null,mEffectDisplaySpine);
            ShowLuckyWheelInfo();
        }

        /// <summary>
        /// The wheel, pointer and background images are set from display keys even when the
        /// milestone group is missing. Only the box list depends on the group lookup.
        /// </summary>
        private void ShowBoxItemInfos()
        {
            var cfg = CActvLuckyWheel.I(mContentID);
            var rewardGroup = cfg.OtherRewardGroup;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageTurntableBg, cfg.DKTurntable);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageArrow, cfg.DKTurntablePointer);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBgImg, cfg.DKBG);
            if (!CActvLuckyWheelOtherReward.Instance.ContentIndexIds.TryGetValue(rewardGroup, out var wheelOtherCfg))
            {
                return;
            }
            mWheelOtherCfgIDs = wheelOtherCfg.Vals;
            // RefreshChildCount calls BindBoxItemData for each milestone.
            mChildGroupControllerBox.RefreshChildCount(mWheelOtherCfgIDs.Count);
        }

        /// <summary>
        /// Does nothing if the player has no data for this activity. Progress uses totalUsedCount.
        /// For example, with milestones of 10, 50 and 100 and a group maximum of 100, a count of 30
        /// gives a button text of "30/50" and a slider text of "30/100", while the slider fill
        /// comes from CalculateStageFillAmount over [10, 50, 100].
        /// </summary>
        private void ShowLuckyWheelInfo()
        {
            var cardInfo = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (cardInfo == null)
                return;
            var cfg = CActvLuckyWheel.I(mContentID);
            // Missing lucky wheel data counts as not skipping and, further down, as zero turns
            // used.
            mSkipAnim = cardInfo.luckyWheelData?.isSKipAnim ?? false;
            mGoJumpImg.SetActive(mSkipAnim);

            RefreshCostItemBtn();
            mDailyGift.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mActvRank.ShowRank(mActivityId);
            mActvLocalRank.ShowRank(mActivityId, cfg.ServerRank);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
            // With no milestone group the whole milestone area is hidden and the progress code is
            // skipped.
            if (cfg.OtherRewardGroup <= 0)
            {
                mGoOtherReward.SetActive(false);
                return;
            }

            mGoOtherReward.SetActive(true);
            var itemNum = CActvLuckyWheelOtherReward.Instance.ContentIndexMaxNum[cfg.OtherRewardGroup];
            var leftCount = cardInfo.luckyWheelData?.totalUsedCount ?? 0;
            // When the count has reached the group maximum, both texts show max/max and the slider
            // is full. For example, 120 used with a maximum of 100 gives "100/100".
            if (leftCount >= itemNum)
            {
                var tempStr = itemNum.ThreeDigitsCommaSeparated();
                mGARBEZOTextProgress.text = tempStr + "/" + tempStr;
                mSliderSlider.value = 1;
                mGARBEZOTextSliderNum.text = tempStr + "/" + tempStr;
                return;
            }

            var leftCountStr = leftCount.ThreeDigitsCommaSeparated();
            mGARBEZOTextProgress.text =
                $"{leftCountStr}/{GetNextOtherRewardCount(cfg.OtherRewardGroup, leftCount).ThreeDigitsCommaSeparated()}";
            var maxStr = itemNum.ThreeDigitsCommaSeparated();
            mGARBEZOTextSliderNum.text = $"{leftCountStr}/{maxStr}";
            // The pooled list is returned when the method exits, because of the using declaration.
            using var poolObj = ListPool<int>.Get(out var levels);
            for (int i = 0; i < mWheelOtherCfgIDs.Count; i++)
            {
                var otherRewardCfg = CActvLuckyWheelOtherReward.I(mWheelOtherCfgIDs[i]);
                levels.Add(otherRewardCfg.NeedTime);
            }

            mSliderSlider.value = UIHelper.CalculateStageFillAmount(leftCount, levels);
        }

        /// <summary>
        /// The free button replaces the single gem button while free spins remain, and the daily
        /// reset countdown shows only when none are left. The remaining turns are OneDayMax minus
        /// dailyUsedCount, floored at zero. For example, 200 minus 195 gives 5: the single button
        /// stays normal, the ten button turns gray, and the tip shows 5.
        /// </summary>
        private void RefreshCostItemBtn()
        {
            var cardInfo = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (cardInfo == null)
                return;
            var cfg = CActvLuckyWheel.I(mContentID);
            mGoDiscount.SetActive(!string.IsNullOrEmpty(cfg.TagStr));
            mGARBEZOTextDiscount.text = cfg.TagStr;
            mGoDiscount100.SetActive(!string.IsNullOrEmpty(cfg.TagStr));
            mGARBEZOTextDiscountText100.text = cfg.TagStr;
            var freeCount = ActivityHotfixUtils.GetLuckWheelFreeCount(cardInfo.luckyWheelData,mContentID);
            var hasUsedCount = cardInfo.luckyWheelData?.dailyUsedCount ?? 0;
            if (freeCount <= 0)
            {
                mGoUIBtnFree.SetActive(false);
                mGoUIBtnGem.SetActive(true);
                mGARBEZOTextRefreshTime.gameObject.SetActive(true);
            }
            else
            {
                mGoUIBtnFree.SetActive(true);
                mGoUIBtnGem.SetActive(false);
                mGARBEZOTextRefreshTime.gameObject.SetActive(false);
            }

            var surplusFreeTurnNum = Math.Max(0, cfg.OneDayMax - hasUsedCount);
            mGoUIBtnGem.SetGray(surplusFreeTurnNum <= 0);
            mGoUIBtnTenGem.SetGray(surplusFreeTurnNum < 10);
            mGARBEZOTextTips.text = LocalizationMgr.Format("Text_Lucky_Wheel_Remaining_Times", surplusFreeTurnNum.ThreeDigitsCommaSeparated());
            // With ItemNum10 at zero or below, the ten and hundred buttons stay hidden and the
            // method returns after setting up the single button.
            mGoBtn2.SetActive(cfg.ItemNum10 > 0);
            mGoBtn100.SetActive(cfg.ItemNum10 > 0);
            // Item costs for 1, 10 and 100 spins come from the LuckyNeedItemNum extension applied
            // to ItemNum and ItemNum10.
            mBtnGem.Show(cfg.Consume, 1.LuckyNeedItemNum(cfg.ItemNum, cfg.ItemNum10), ()=>ReqStartLuckyWheel(1, false));
            if (cfg.ItemNum10 <= 0)
                return;
            var needBuyCount100 = 100.LuckyNeedItemNum(cfg.ItemNum, cfg.ItemNum10);
            // The hundred button takes the ten button's place only when the stored consume item
            // count and the remaining turns both reach the hundred-spin cost.
            if (G.Player.GetMeta<StorageMeta>().GetItemNum(cfg.Consume) >= needBuyCount100 &&
                surplusFreeTurnNum >= needBuyCount100)
            {
                mGoBtn2.SetActive(false);
                mGoBtn100.SetActive(true);
            }
            else
            {
                mGoBtn2.SetActive(true);
                mGoBtn100.SetActive(false);
            }
            mBtnTenGem.Show(cfg.Consume, 10.LuckyNeedItemNum(cfg.ItemNum, cfg.ItemNum10), ()=>ReqStartLuckyWheel(10, false));
            mBtn100Gem.Show(cfg.Consume, 100.LuckyNeedItemNum(cfg.ItemNum, cfg.ItemNum10), ()=>ReqStartLuckyWheel(100, false));
        }

        /// <summary>
        /// Scans the group's milestones in stored order and returns the first NeedTime strictly
        /// above count. For example, with 10, 50 and 100, a count of 50 returns 100. If none is
        /// higher, it returns the group maximum.
        /// </summary>
        private int GetNextOtherRewardCount(int groupID, int count)
        {
            var wheelOtherCfgIds = CActvLuckyWheelOtherReward.Instance.ContentIndexIds[groupID].Vals;
            foreach (var index in wheelOtherCfgIds)
            {
                var otherCfg = CActvLuckyWheelOtherReward.I(index);
                if (count < otherCfg.NeedTime)
                {
                    return otherCfg.NeedTime;
                }
            }

            return CActvLuckyWheelOtherReward.Instance.ContentIndexMaxNum[groupID];
        }

        /// <summary>
        /// Counts down to the next daily reset and calls itself again when the countdown ends, so
        /// it moves on to the following day. If the next reset is at or after the activity's end,
        /// it shows an empty text instead.
        /// </summary>
        private void ShowNextRefreshTime()
        {
            mGARBEZOTextRefreshTime.StopTiming();
            var nextUpdateUtcTs = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
            var endTs = G.Player.GetMeta<ActivityMeta>().GetActivityEndTime(mActivityId);
            if (nextUpdateUtcTs >= endTs)
            {
                mGARBEZOTextRefreshTime.text = "";
                return;
            }
            mGARBEZOTextRefreshTime.StartTiming(nextUpdateUtcTs, "Text_Lucky_Wheel_Free_Time", onEnd: ShowNextRefreshTime);
        }

        /// <summary>
        /// The ids are copied so later changes to the event's list do not affect the animation. The
        /// index and counts are reset before the first rotation.
        /// </summary>
        private void OnStartLuckyWheel(long activityID, List<int> cardIds)
        {
            if(activityID != mActivityId)
                return;
            mRewardCfgIDs.Clear();
            mRewardCfgIDs.AddRange(cardIds);
            mPlayAnimIndex = 0;
            mRewardCountDic.Clear();
            StartPlayTurntableAnim();
        }

        private void ResetTurntableArrow()
        {
            mGoTurntableMask.SetActive(false);
            mGoButtonRoot.SetActive(true);
            mTweenRotationArrow.transform.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Rebinding every slot is how new badge counts reach the screen.
        /// </summary>
        private void RefreshTurntableReward()
        {
            mChildGroupControllerContent.RefreshChildCount(mWheelCfgIDs.Count);
        }

        /// <summary>
        /// Called once per child by RefreshChildCount, with index matching mWheelCfgIDs.
        /// </summary>
        private void BindTurntableItemData(int index, UITurntableUnit unit)
        {
            var rewardCfgID = mWheelCfgIDs[index];
            unit.RefreshReward(rewardCfgID);
            unit.SetNum(mRewardCountDic.GetValueOrDefault(rewardCfgID));
        }

        /// <summary>
        /// The turntable mask is shown so a tap on it can skip, and the main tab is masked through
        /// an event. Only the first MoveNextReward is called directly; the rest come from the
        /// tween's OnFinished.
        /// </summary>
        private void StartPlayTurntableAnim()
        {
            mGoTurntableMask.SetActive(true);
            mGoButtonRoot.SetActive(false);
            mGoJump.SetActive(false);
            mGoOtherReward.SetActive(false);
            EventMgr.I.FireEvent(TEventType.SetActivityMainTabMaskVisible,true);
            MoveNextReward();
        }

        /// <summary>
        /// The milestone area comes back only for a positive OtherRewardGroup. Counts are cleared
        /// so the next RefreshTurntableReward hides every badge.
        /// </summary>
        private void EndPlayTurntableAnim()
        {
            mPlayAnimIndex = 0;
            mGoTurntableMask.SetActive(false);
            mGoButtonRoot.SetActive(true);
            mGoJump.SetActive(true);
            var cfg = CActvLuckyWheel.I(mContentID);
            mGoOtherReward.SetActive(cfg.OtherRewardGroup > 0);
            EventMgr.I.FireEvent(TEventType.SetActivityMainTabMaskVisible,false);
            mRewardCountDic.Clear();
        }

        /// <summary>
        /// When all results have been shown, the slots are rebound to show the final counts and the
        /// display is scheduled after one second on a fresh token.
        /// </summary>
        private void MoveNextReward()
        {
            if (mPlayAnimIndex >= mRewardCfgIDs.Count)
            {
                RefreshTurntableReward();
                CancelToke();
                mCts = new();
                OpenRewardDisplayPanel(1f, mCts.Token).Forget();
                return;
            }

            // 播放动画拍下一个奖励
            RefreshTurntableReward();
            var rewardCfgID = mRewardCfgIDs[mPlayAnimIndex];
            var rewardIndex = mWheelCfgIDs.IndexOf(rewardCfgID);
            // A single spin never shows a badge.
            if (mRewardCfgIDs.Count > 1)
            {
                mRewardCountDic[rewardCfgID] = mRewardCountDic.GetValueOrDefault(rewardCfgID) + 1;
            }

            var last = mTweenRotationArrow.transform.localEulerAngles;
            // The start angle is the current z angle, truncated to an integer and reduced modulo
            // 360, so each rotation starts where the previous one stopped.
            mTweenRotationArrow.from = new Vector3(0f, 0f, (int)last.z % 360);
            // Integer degrees per slot: 45 for 8 slots, 51 for 7, with the remainder dropped.
            var oneCount = 360 / mWheelCfgIDs.Count;

            // Eight full turns in the negative direction, plus one step per slot index. For
            // example, slot 3 of 8 gives -2880 - 135 = -3015, which stops at -135 degrees.
            mTweenRotationArrow.to = new Vector3(0f, 0f, -360 * WHEEL_ROTATION_COUNT - oneCount * rewardIndex);
            mTweenRotationArrow.ResetToBegin();
            mTweenRotationArrow.PlayForward();
            // Advanced after the tween starts, so the OnFinished callback picks up the next
            // result.
            mPlayAnimIndex++;
        }

        /// <summary>
        /// With no results, the UI is restored at once. Otherwise the ids are copied into an array
        /// and the list is cleared before the wait, so a mask tap during the wait counts nothing.
        /// If the token is cancelled during the delay, the remaining steps, including showing the
        /// rewards, do not run.
        /// </summary>
        private async UniTaskVoid OpenRewardDisplayPanel(float delay, CancellationToken token)
        {
            if (mRewardCfgIDs.Count <= 0)
            {
                EndPlayTurntableAnim();
                RefreshTurntableReward();
                return;
            }

            var reward = new int[mRewardCfgIDs.Count];
            mRewardCfgIDs.CopyTo(reward);
            mRewardCfgIDs.Clear();
            
            mIsInRewardDisplay = true;
            // A delay of zero or less becomes one second.
            delay = delay <= 0 ? 1f : delay;
            await UniTask.Delay(TimeSpan.FromSeconds(delay),cancellationToken:token);//等待结果动画播完
            
            EndPlayTurntableAnim();
            RefreshTurntableReward();
            UIHelper.ShowLuckyWheelRewards(reward);
            
            mIsInRewardDisplay = false;
        }

        /// <summary>
        /// Only mirrors the flag; the request side is in OnBtnSkipAnimTrigger.
        /// </summary>
        private void OnActvLuckyWheelSkipAnim(long activityID, bool isSkip)
        {
            if (activityID != mActivityId)
                return;
            mSkipAnim = isSkip;
            mGoJumpImg.SetActive(isSkip);
        }

        private void OnRefreshLuckyWheelUI(long activityID)
        {
            if (activityID != mActivityId)
                return;
            ShowLuckyWheelInfo();
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// Toggles the milestone detail panel.
        /// </summary>
        private void OnBtnOtherRewardTrigger(GameObject go, PointerEventData data)
        {
            var isActive = mGoDetailed.activeSelf;
            mGoDetailed.SetActive(!isActive);
        }

        /// <summary>
        /// Builds rows from the wheel reward configs on first use and reuses them until the next
        /// show.
        /// </summary>
        private void OnBtnProbTrigger(GameObject go, PointerEventData data)
        {
            if (mWheelProbs == null)
            {
                var probs = new List<(int itemId, int itemNum, string weightStr)>(mWheelCfgIDs.Count);
                foreach (var index in mWheelCfgIDs)
                {
                    var cfg = CActvLuckyWheelReward.I(index);
                    probs.Add((cfg.ItemID, cfg.ItemNum, cfg.WeighStr));
                }
                mWheelProbs = probs;
            }
            WndMgr.Show<UIActvLuckyWheelProb>(new UIActvLuckyWheelProbData { Probs = mWheelProbs });
        }

        /// <summary>
        /// Asks for the opposite of the current local flag. The flag itself changes only when
        /// OnActvLuckyWheelSkipAnim arrives.
        /// </summary>
        private void OnBtnSkipAnimTrigger(GameObject go, PointerEventData data)
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var code = activityMeta.ReqSkipLuckyWheelAnim(mActivityId, !mSkipAnim);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }

        private void OnBtnUIBtnFreeTrigger(GameObject go, PointerEventData data)
        {
            ReqStartLuckyWheel(1, true);
        }

        /// <summary>
        /// Jumps the arrow to its target and counts all the current results at once, but only for a
        /// multi-spin, matching MoveNextReward. If no display is pending, any old token is dropped
        /// and the rewards show after half a second.
        /// </summary>
        private void OnBtnTurntableMaskTrigger(GameObject arg0, PointerEventData arg1)
        {
            mTweenRotationArrow.ResetToEnd();
            mRewardCountDic.Clear();
            if (mRewardCfgIDs.Count > 1)
            {
                foreach (var id in mRewardCfgIDs)
                {
                    mRewardCountDic[id] = mRewardCountDic.GetValueOrDefault(id) + 1;
                }
            }

            RefreshTurntableReward();
            if (!mIsInRewardDisplay)
            {
                CancelToke();
                mCts = new();
                OpenRewardDisplayPanel(0.5f, mCts.Token).Forget();
            }
        }

        /// <summary>
        /// Reads the config id from ActivityMeta rather than mActivityCfgId, and shows the preview
        /// only for a positive hero id.
        /// </summary>
        private void OnBtnSpineTrigger(GameObject arg0, PointerEventData arg1)
        {
            //查看英雄
            var actMeta = G.Player.GetMeta<ActivityMeta>();
            var cfg = CActvOnline.I(actMeta.GetActivityCfgID(mActivityId));
            if (cfg.Hero > 0)
                UIHelper.ShowHeroPreview(cfg.Hero);
        }

        /// <summary>
        /// Only reports a failure code; on success the animation is driven by the OnStartLuckyWheel
        /// event.
        /// </summary>
        private void ReqStartLuckyWheel(int count, bool isFree)
        {
            var actMeta = G.Player.GetMeta<ActivityMeta>();
            var code = actMeta.ReqStartLuckyWheel(mActivityId, count, isFree);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }

        /// <summary>
        /// Indexes outside the milestone list are ignored.
        /// </summary>
        private void BindBoxItemData(int index, UIActvLuckyWheelBoxSlotItem model)
        {
            if (index < 0 || index >= mWheelOtherCfgIDs.Count)
                return;

            model.BindData(mActivityId, mWheelOtherCfgIDs[index]);
        }

        /// <summary>
        /// Cancels and disposes the token source and clears the display flag, so a later mask tap
        /// can start a new display.
        /// </summary>
        private void CancelToke()
        {
            mCts?.Cancel();
            mCts?.Dispose();
            mCts = null;
            mIsInRewardDisplay = false;
        }
    }
}
