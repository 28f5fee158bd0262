/*
 * A daily pack activity window with one tab per day, a progress line of segments, a heart image
 * that fills as packs are bought, the selected day's reward list, and a purchase button or tip.
 * OnShown reads the activity id and config id from Data and resolves the content id. RefreshView
 * then loads the pack config ids, sizes the tab group, refreshes the line segments and heart fill,
 * and opens a starting tab. Tab clicks and gift, progress and day events drive RefreshRewardView.
 * Index i of mPackList, of the tabs and of mLineItems all refer to the same day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvSchedulePack.prefab")]
    [Identifier(-80356877)]
    public class UIActvSchedulePack : UIBase<UIActivityData>
    {
        [UINodeDescribe(typeof(UIActvSchedulePack), "Root/Animation/Content/Down/TabCtr/LayoutTab/DayTab")]
        private class DayTab : UIWidget
        {
            private long mActivityId;
            private int mIndex;

            private GameObject mGoLockNormal;
            private GameObject mGoBuyNormal;
            private GameObject mGoLockSelect;
            private GameObject mGoBuySelect;
            private GARBEZOText mTextNormal;
            private GARBEZOText mTextSelect;

            public GameObject GoLockNormal { get { return mGoLockNormal; } }
            public GameObject GoBuyNormal { get { return mGoBuyNormal; } }
            public GameObject GoLockSelect { get { return mGoLockSelect; } }
            public GameObject GoBuySelect { get { return mGoBuySelect; } }
            public GARBEZOText TextNormal { get { return mTextNormal; } }
            public GARBEZOText TextSelect { get { return mTextSelect; } }

            public DayTab()
            {
            }

            public DayTab(GameObject go)
            {
                base.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnAutoLoad()
            {
                mGoLockNormal = mGo.FindByFullPath("Normal/Lock");
                mGoBuyNormal = mGo.FindByFullPath("Normal/Buy");
                mGoLockSelect = mGo.FindByFullPath("Select/Lock");
                mGoBuySelect = mGo.FindByFullPath("Select/Buy");
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Txt");
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Txt");
            }

            /// <summary>
            /// Each tab rebuilds itself on gift refreshes and day changes, so markers stay current
            /// without the window rebinding the tab.
            /// </summary>
            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
                EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnRefreshPackGiftUI(long packID)
            {
                RefreshView();
            }

            private void OnDayUpdate()
            {
                RefreshView();
            }

            /// <summary>
            /// Called from the window's BindTabData when the tab group refreshes a bar. The index
            /// is zero-based and names the day.
            /// </summary>
            public void SetData(long activityID, int index)
            {
                mActivityId = activityID;
                mIndex = index;
                RefreshView();
            }

            /// <summary>
            /// The label shows the day one-based: index 0 displays as day 1.
            /// </summary>
            private void RefreshView()
            {
                mTextNormal.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", mIndex + 1);
                mTextSelect.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", mIndex + 1);

                // All four markers are cleared first, so a tab reused for another day or status
                // never keeps a stale marker. The UnLock status matches no case below and shows
                // none of them.
                mGoLockNormal.SetActive(false);
                mGoLockSelect.SetActive(false);
                mGoBuyNormal.SetActive(false);
                mGoBuySelect.SetActive(false);

                ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
                // The status is looked up through the day item's packCfgId for this index. The
                // window instead indexes mPackList directly.
                ActivityProgressPackDayItem activityProgressPackDayItem =
                    activityMeta.GetProgressPackPackDayItemByDay(mActivityId, mIndex);
                ActivityProgressPackDayStatus status =
                    activityMeta.GetProgressPackDayStatus(mActivityId, activityProgressPackDayItem.packCfgId);
                switch (status)
                {
                    // 锁定
                    case ActivityProgressPackDayStatus.Lock:
                        mGoLockNormal.SetActive(true);
                        mGoLockSelect.SetActive(true);
                        break;
                    // 已购买
                    case ActivityProgressPackDayStatus.Bought:
                        mGoBuyNormal.SetActive(true);
                        mGoBuySelect.SetActive(true);
                        break;
                }
            }
        }

        [UINodeDescribe(typeof(UIActvSchedulePack), "Root/Animation/Content/Reward/Line/1")]
        private class LineItem : UIWidget
        {
            private long mActivityId;
            private int mIndex;
            private GameObject mGoFilling;
            private GARBEZOImage mGARBEZOImageFilling;

            public GameObject GoFilling { get { return mGoFilling; } }
            public GARBEZOImage GARBEZOImageFilling { get { return mGARBEZOImageFilling; } }

            public LineItem()
            {
            }

            public LineItem(GameObject go)
            {
                base.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnAutoLoad()
            {
                mGoFilling = mGo.FindByFullPath("Filling");
                mGARBEZOImageFilling = mGo.GetComponent<GARBEZOImage>("Filling");
            }

            /// <summary>
            /// Shows the widget if it is hidden, because the window's RefreshView hides every
            /// segment before UpdatePackItemInfo calls this for each day in the pack list.
            /// </summary>
            public void ShowLine(long activityID, int index)
            {
                if (!IsActive)
                {
                    this.Show();
                }

                mActivityId = activityID;
                mIndex = index;
                RefreshView();
            }

            private void RefreshView()
            {
                ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
                ActivityProgressPackDayItem activityProgressPackDayItem =
                    activityMeta.GetProgressPackPackDayItemByDay(mActivityId, mIndex);
                ActivityProgressPackDayStatus status =
                    activityMeta.GetProgressPackDayStatus(mActivityId, activityProgressPackDayItem.packCfgId);
                // The filling object is active only for Bought. For Lock and UnLock the segment
                // stays empty.
                mGoFilling.SetActive(status == ActivityProgressPackDayStatus.Bought);

                if (status == ActivityProgressPackDayStatus.Bought)
                {
                    // The fill restarts from 0 and tweens to full over 0.5 seconds on every
                    // refresh, so bought segments replay the animation each time pack info
                    // updates.
                    mGARBEZOImageFilling.fillAmount = 0;
                    mGARBEZOImageFilling.DOFillAmount(1, 0.5f);
                }
            }
        }

        private UIBtnPurchase mUIBtnPurchase;
        private DailyGift mDailyGift;
        /// <summary>
        /// Pack config ids from CActvPack, in config order. Position i is day i, and it drives the
        /// tab count and the status checks.
        /// </summary>
        List<int> mPackList = new List<int>();
        /// <summary>
        /// One LineItem per child of the Line node, in hierarchy order. Entry i is assumed to match
        /// day i of mPackList.
        /// </summary>
        List<LineItem> mLineItems = new List<LineItem>();
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// Reward preview for the currently selected tab. RefreshRewardView sets it, and
        /// BindItemData reads it for each scroll cell.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItems;

        protected GameObject mGoTime;
        protected GameObject mGoLine;
        protected GameObject mGoLine1;
        protected GameObject mGoDayTab;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoDailyGift;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTime;
        protected TabGroupController mTabGroupDay;
        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mTextBuyTips;
        protected GARBEZOImage mImageHeart;
        protected GARBEZOText mTextFinalTips;
        protected EffectDisplay mEffectDisplayRole;
        protected GameObject mBtnInfo;
        protected GameObject mBtnHeart;

        /// <summary>
        /// OnAutoLoad must run first, because the widgets, the scroll factory and the line loop
        /// below all use the GameObjects it looks up.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);

            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, BindItemData,
                WidgetContainer);

            // Each bar the tab group refreshes is bound as a DayTab through BindTabData, and any
            // tab button click goes to OnClickTab.
            mTabGroupDay.AddRefreshBarEvent<DayTab>(BindTabData);
            mTabGroupDay.AddAnyButtonClickEvent(OnClickTab);

            // The list is cleared before rebuilding, so loading again does not append duplicate
            // segments.
            mLineItems.Clear();
            int lineCount = mGoLine.transform.childCount;
            for (int i = 0; i < lineCount; i++)
            {
                Transform child = mGoLine.transform.GetChild(i);
                UIWidgetHandle<LineItem> handle = WidgetContainer.AddSingle<LineItem>(child.gameObject);
                mLineItems.Add(handle);
            }
        }

        private void OnAutoLoad()
        {
            mGoTime = base.GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoLine = base.GameObject.FindByFullPath("Root/Animation/Content/Reward/Line");
            mGoLine1 = base.GameObject.FindByFullPath("Root/Animation/Content/Reward/Line/1");
            mGoDayTab = base.GameObject.FindByFullPath("Root/Animation/Content/Down/TabCtr/LayoutTab/DayTab");
            mGoUIItemTemplate = base.GameObject.FindByFullPath("Root/Animation/Content/Down/Pack/Loop Horizontal Scroll Rect/Viewport/Content/UIItemTemplate");
            mGoUIBtnPurchase = base.GameObject.FindByFullPath("Root/Animation/Content/Down/Pack/UIBtnPurchase");
            mGoDailyGift = base.GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mTextTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mTextDesc = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextTime = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mTabGroupDay = base.GameObject.GetComponent<TabGroupController>("Root/Animation/Content/Down/TabCtr");
            mLoopScrollReward = base.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Content/Down/Pack/Loop Horizontal Scroll Rect");
            mGARBEZOImageBG = base.GameObject.GetComponent<GARBEZOImage>("Root/Bg");
            mTextBuyTips = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Down/Pack/BuyTips");
            mImageHeart = base.GameObject.GetComponent<GARBEZOImage>("Root/Animation/Content/Reward/Item/Img");
            mTextFinalTips = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reward/Item/Tips");
            mEffectDisplayRole = base.GameObject.GetComponent<EffectDisplay>("Root/Animation/Content/Reward/Item/Mask/Role");
            UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/Content/Reward/Item/BtnHeart", OnBtnHeartTrigger, out mBtnHeart);
        }

        /// <summary>
        /// Data supplies the activity instance id and its config id. The config's ContentID then
        /// selects the CActvPack entry that RefreshView and the heart button read.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;

            // The red point on the heart button is keyed by the activity instance id.
            mBtnHeart.AddRedPoint<long>(RedPointType.ActivityProgressPackFinalReward, mActivityId);

            RefreshView();

            // Picks the tab to open. It walks days in order, stops at the first UnLock day, and
            // stops before the first Lock day. If every day is bought it ends on the last bought
            // day. Example: [Bought, Bought, UnLock, Lock] opens index 2; [Bought, Lock, ...]
            // opens 0; [Lock, ...] opens 0.
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            int openIndex = 0;
            for (int i = 0; i < mPackList.Count; i++)
            {
                ActivityProgressPackDayStatus status = activityMeta.GetProgressPackDayStatus(mActivityId, mPackList[i]);
                if (status == ActivityProgressPackDayStatus.UnLock)
                {
                    openIndex = i;
                    break;
                }

                if (status == ActivityProgressPackDayStatus.Lock)
                {
                    break;
                }

                openIndex = i;
            }

            // Switching the tab here (with true) is expected to trigger the tab-click path, which
            // fills the reward list for the opening day.
            mTabGroupDay.SwitchTab(openIndex, true);
        }

        /// <summary>
        /// Stops the countdown text and sets the tab count to zero. The next show rebuilds the tabs
        /// from the freshly loaded pack list.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            mTextTime.StopTiming();
            mTabGroupDay.RefreshChildCount(0);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityProgressPack, OnActivityProgressPack, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A gift refresh can change bought counts, so both the progress visuals and the selected
        /// day's purchase state are redrawn.
        /// </summary>
        private void OnRefreshPackGiftUI(long packID)
        {
            UpdatePackItemInfo();
            RefreshRewardView();
        }

        /// <summary>
        /// Only progress events for this window's activity id are handled. Events for other
        /// activities are ignored.
        /// </summary>
        private void OnActivityProgressPack(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshRewardView();
        }

        /// <summary>
        /// A day change can unlock a new day, so the whole view is rebuilt, including the tab count
        /// and pack list.
        /// </summary>
        private void OnDayUpdate()
        {
            RefreshView();
        }

        /// <summary>
        /// Rebuild order: activity header info, then the pack list from config, then hide all
        /// segments, set the tab count, and re-show segments through UpdatePackItemInfo. If the
        /// config is missing the list stays empty and no tabs are created.
        /// </summary>
        private void RefreshView()
        {
            mDailyGift.Show(Data.ActivityId);

            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mGARBEZOImageBG, mBtnInfo,
                null, mGoTime, null, mEffectDisplayRole);

            mPackList.Clear();
            CActvPackCfg cactvPackCfg = CActvPack.I(mContentID);
            if (cactvPackCfg != null)
            {
                mPackList.AddRange(cactvPackCfg.PackList);
            }

            HideAllLineItem();
            mTabGroupDay.RefreshChildCount(mPackList.Count);
            UpdatePackItemInfo();
        }

        /// <summary>
        /// Shows one line segment per pack and counts bought packs to set the heart fill. If the
        /// player has no data for this activity it returns early, and the segments hidden by
        /// RefreshView stay hidden.
        /// </summary>
        private void UpdatePackItemInfo()
        {
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            ActivityItem activityData = activityMeta.GetActivityData(mActivityId);
            if (activityData == null)
            {
                return;
            }

            int buyCount = 0;
            for (int i = 0; i < mPackList.Count; i++)
            {
                mLineItems[i].ShowLine(mActivityId, i);
                ActivityProgressPackDayStatus status =
                    activityMeta.GetProgressPackDayStatus(mActivityId, mPackList[i]);
                if (status == ActivityProgressPackDayStatus.Bought)
                {
                    buyCount++;
                }
            }

            // The heart fill is the bought fraction, tweened from 0 over 0.5 seconds. Example: 2
            // of 7 packs bought gives 2/7, about 0.286.
            mImageHeart.fillAmount = 0;
            mImageHeart.DOFillAmount((float)buyCount / (float)mPackList.Count, 0.5f);
        }

        private void HideAllLineItem()
        {
            for (int i = 0; i < mLineItems.Count; i++)
            {
                mLineItems[i].Hide();
            }
        }

        /// <summary>
        /// The tab group passes each bar's index, which the DayTab uses as its day.
        /// </summary>
        private void BindTabData(int index, DayTab model)
        {
            model.SetData(mActivityId, index);
        }

        /// <summary>
        /// Indices outside the pack list are ignored. Valid clicks refresh the reward view with
        /// true, while event-driven refreshes pass the default false.
        /// </summary>
        private void OnClickTab(int index)
        {
            if (index < 0 || index >= mPackList.Count)
            {
                return;
            }

            RefreshRewardView(true);
        }

        /// <summary>
        /// Draws the selected day: its reward list, the final-reward tip, and the purchase button
        /// or tip text. The final tip is cleared first, so it stays empty when there is no valid
        /// tab or the pack config is missing.
        /// </summary>
        private void RefreshRewardView(bool bRefill = false)
        {
            mTextFinalTips.text = String.Empty;

            int index = mTabGroupDay.ActivaIndexGet();
            if (index < 0 || index >= mPackList.Count)
            {
                return;
            }

            int packCfgId = mPackList[index];
            CPackCfg packCfgItem = CPack.I(packCfgId);
            if (packCfgItem == null)
            {
                return;
            }

            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The reward preview comes from the pack config's Content. The scroll's total count
            // must be set before RefreshCells so that BindItemData indexes inside mEndowItems.
            mEndowItems = EndowHelper.GetPreviewEndowItems(packCfgItem.Content, false);
            mLoopScrollReward.totalCount = mEndowItems.Count;
            mLoopScrollReward.RefreshCells(bRefill);

            // The final reward tip depends only on the activity, not on the selected day: one text
            // for UnLock, another for Bought, and empty otherwise.
            ActivityProgressPackDayStatus finalRewardStatus = activityMeta.GetFinalRewardStatus(mActivityId);
            switch (finalRewardStatus)
            {
                case ActivityProgressPackDayStatus.UnLock:
                    mTextFinalTips.text = LocalizationMgr.Get("Text_Actv_Pack_Reward");
                    break;
                case ActivityProgressPackDayStatus.Bought:
                    mTextFinalTips.text = LocalizationMgr.Get("Text_Mail_Battle_Report_Reward_Btn01");
                    break;
                default:
                    mTextFinalTips.text = String.Empty;
                    break;
            }

            // The day's status decides the bottom area. Lock hides the purchase button and shows a
            // tip with the one-based day number. UnLock shows the purchase button for that day's
            // giftId. Bought hides the button and shows a tip naming the pack.
            ActivityProgressPackDayStatus status =
                G.Player.GetMeta<ActivityMeta>().GetProgressPackDayStatus(mActivityId, packCfgId);
            switch (status)
            {
                // 锁定
                case ActivityProgressPackDayStatus.Lock:
                    mUIBtnPurchase.Hide();
                    mTextBuyTips.gameObject.SetActive(true);
                    mTextBuyTips.text = LocalizationMgr.Format("Text_Actv_Pack_Buy_Tips", index + 1);
                    break;
                // 购买
                case ActivityProgressPackDayStatus.UnLock:
                {
                    ActivityProgressPackDayItem cActvProgressPack =
                        activityMeta.GetProgressPackPackDayItem(mActivityId, packCfgId);
                    mUIBtnPurchase.Show(cActvProgressPack.giftId);
                    mTextBuyTips.gameObject.SetActive(false);
                }
                    break;
                // 已购买
                case ActivityProgressPackDayStatus.Bought:
                    mUIBtnPurchase.Hide();
                    mTextBuyTips.gameObject.SetActive(true);
                    string packConten = LocalizationMgr.Get(packCfgItem.Name);
                    mTextBuyTips.text = LocalizationMgr.Format("Text_Actv_Pack_Buy_First", packConten);
                    break;
            }
        }

        /// <summary>
        /// Fills one reward cell from the preview list that RefreshRewardView built for the current
        /// tab.
        /// </summary>
        private void BindItemData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItems[index]);
        }

        /// <summary>
        /// When the final reward is not claimable (any status other than UnLock), this only shows a
        /// tooltip of the configured final reward content, anchored above the heart button. When it
        /// is UnLock it requests the claim instead.
        /// </summary>
        private void OnBtnHeartTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();

            ActivityProgressPackDayStatus finalRewardStatus = activityMeta.GetFinalRewardStatus(mActivityId);
            if (finalRewardStatus != ActivityProgressPackDayStatus.UnLock)
            {
                CActvPackCfg actvPackCfg = CActvPack.I(mContentID);
                if (actvPackCfg != null)
                {
                    UIHelper.ShowEndowItemTips(actvPackCfg.FinalReward, mBtnHeart.transform as RectTransform, ArrowDir.Down);
                }

                return;
            }

            // ErrorCode is tested as a boolean. A false result pops the error tip, and a success
            // shows nothing here.
            ErrorCode errorCode = activityMeta.ReceiveFinalReward(mActivityId);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        /// <summary>
        /// Opens the rule info for the activity's config id, not its instance id.
        /// </summary>
        private void OnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
    }
}
