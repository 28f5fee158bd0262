/*
 * Drives the battle pass activity window. On show it reads the activity id and config id from the
 * window data and resolves the battle pass content id. It then fills the header (purchase, gift,
 * property and daily gift widgets, title, description, countdown, progress score, pack lock and
 * discount tag) and reloads the per-level list that the vertical loop scroll renders through the
 * nested BattlePassItem cell. Each cell recomputes its level's finished and claimed state from
 * ActivityMeta, draws its slice of the score bar and fills the free and pack reward rows. The
 * window and every bound cell listen for progress-score and sub-activity refresh events filtered
 * by activity id, and tapping the pack opens UIActvBattlePassPop while the pass is unbought.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvBattlePass.prefab", "Window", UILabel.None)]
    public class UIActvBattlePass : UIBase<UIActivityData>
    {
        /// <summary>
        /// Runtime activity instance id used for every ActivityMeta and GiftMeta lookup and for
        /// filtering events; set in OnShown before anything is drawn.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Config id from the window data; it resolves the content id here and the rule text in the
        /// info button handler.
        /// </summary>
        private int mActivityCfgId;
        /// <summary>
        /// Content id from the online activity config, used as the CBattlePass key for the value
        /// title, pack description and discount tag.
        /// </summary>
        private int mContentID;
        /// <summary>
        /// One entry per level, cleared and reloaded by RefreshTopView. Cells receive this list at
        /// bind time and read their own entry by index, and OnShown scans it to pick the starting
        /// row.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        private UIBtnPurchase mUIBtnPurchase;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;

        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoBattlePassItem;
        protected GameObject mGoDiscount;
        protected GameObject mGoLock;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected EffectDisplay mEffectDisplayRole;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOText mTextValueTitle;
        protected GARBEZOText mTextValueNum;
        protected GARBEZOText mTextDiscount;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnPack;

        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift =  WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);

            // Registers BattlePassItem as the cell type cloned from the template row;
            // BindBattlePassItemData runs whenever a row becomes visible for an index.
            LoopScrollFactory.Create<BattlePassItem>(mLoopScrollContent, mGoBattlePassItem, BindBattlePassItemData);
        }

        /// <summary>
        /// Resolves prefab nodes by fixed paths under Root, so renaming a node in the prefab breaks
        /// the matching lookup; also wires the info button and pack area click handlers.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoBtnInfo = GameObject.FindByFullPath("Root/Animation/Top/btn_info");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Animation/Top/Btn/UIBtnPurchase");
            mGoBattlePassItem = GameObject.FindByFullPath("Root/Animation/Content/List/View/Content/BattlePassItem");
            mGoDiscount = GameObject.FindByFullPath("Root/Animation/Content/Title/Pack/Discount");
            mGoLock = GameObject.FindByFullPath("Root/Animation/Content/Title/Pack/Txt/Img");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/List");
            mTextValueTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Value/Txt");
            mTextValueNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Value/Num");
            mTextDiscount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Pack/Discount/Txt");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Title/Pack", OnBtnPackTrigger, out mBtnPack);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // The ids are cached here because later refreshes, event filters and click handlers
            // all read them instead of the window data.
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            // RefreshView runs before the scan below, so the scan sees the freshly reloaded level
            // list.
            RefreshView();
            
            //已购买并且任意一个通行证奖励未领取
            bool bye = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId)?.battlePassData?.purchased ?? false;
            // Picks the row to scroll to: the first finished level that still has something to
            // claim, otherwise the last finished level.
            int index = 0;
            // Starts at the last index so that, with nothing claimable, the Min below falls back
            // to the last finished level.
            int firstNotReceived = mSubActivityDatas.Count - 1;
            int finishedIndex = 0;
            for (int i = 0; i < mSubActivityDatas.Count; i++)
            {
                if (mSubActivityDatas[i].Finished)
                {
                    finishedIndex = i;
                    // The i < firstNotReceived test keeps the earliest match, since later indices
                    // are never smaller; a finished level counts as claimable when its free reward
                    // is unclaimed, or when the pass is bought and its pass reward is unclaimed.
                    if (i < firstNotReceived && (!mSubActivityDatas[i].Received || (bye && !mSubActivityDatas[i].BattlePassReceived)))
                    {
                        firstNotReceived = i;
                    }
                }
            }
            // Example with five levels where 0 to 2 are finished and level 1's free reward is
            // unclaimed: finishedIndex 2, firstNotReceived 1, index 1. With all three claimed,
            // firstNotReceived stays 4 and index is 2. With none finished, finishedIndex stays 0
            // and index is 0.
            index = System.Math.Min(firstNotReceived, finishedIndex);
            // totalCount is set to the list size before RefreshCells, so every row index handed to
            // BindBattlePassItemData falls inside the list.
            mLoopScrollContent.totalCount = mSubActivityDatas.Count;
            mLoopScrollContent.RefreshCells(index);
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            // Hides the header widgets and stops the timing on the countdown text, so nothing
            // keeps updating while the window is hidden.
            mUIBtnPurchase.Hide();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            // These handlers only redraw the header. Cells hold their own subscriptions to the
            // same events and redraw themselves.
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore,OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }
        
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // Events for other activities are ignored, so claims elsewhere do not reload this
            // window's list.
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshTopView();
        }
        
        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshTopView();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            RefreshTopView();
        }

        /// <summary>
        /// Rebuilds the header and reloads the level list; it runs on show and on each matching
        /// event.
        /// </summary>
        private void RefreshTopView()
        {
            // Hidden first so a tag from an earlier refresh does not stay visible when the current
            // pack has no tag.
            mGoDiscount.SetActive(false);

            mUIBtnPurchase.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG,
                mGoBtnInfo, null, mGoTime, null, mEffectDisplayRole);
            
            // Cleared first so entries from the previous refresh are not kept alongside the
            // reloaded ones.
            mSubActivityDatas.Clear();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            long progress = G.Player.GetMeta<ActivityMeta>().GetActivityProgressScore(mActivityId);
            UIHelper.SetLongText(mTextValueNum, progress);
            int payNum = G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(mActivityId);
            // The lock image shows while the purchase count of this activity's gift is zero or
            // less.
            mGoLock.SetActive(payNum <= 0);

            
            CBattlePassCfg battlePassCfg = CBattlePass.I(mContentID);
            // Without a battle pass config for the content id, the value title is left unchanged
            // and the discount badge stays hidden.
            if (battlePassCfg != null)
            {
                mTextValueTitle.text = battlePassCfg.Desc;

                CPackCfg packCfg = CPack.I(battlePassCfg.Pack);
                // The discount badge appears only when the pack config has a non-empty tag, which
                // becomes its text.
                if (packCfg != null && !string.IsNullOrEmpty(packCfg.Tag))
                {
                    mGoDiscount.SetActive(true);
                    mTextDiscount.text = packCfg.Tag;
                }
            }
        }

        private void BindBattlePassItemData(BattlePassItem model, int index)
        {
            // Passes the shared level list and the row index so the recycled cell reads the entry
            // for its current row.
            model.BindData(mActivityId, mSubActivityDatas, index);
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnPackTrigger(GameObject go, PointerEventData data)
        {
            // Purchased defaults to false when the activity or its battle pass data is absent, so
            // the popup also opens in that case; once the pass is bought, tapping the pack does
            // nothing.
            bool isPurchased = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId)?.battlePassData?.purchased ?? false;
            if (!isPurchased)
            {
                WndMgr.Show<UIActvBattlePassPop>(new UIActvBattlePassPopData{activityId = mActivityId});
            }
        }
        
        /// <summary>
        /// Cell for one level row, bound by prefab path to the template under the scroll content;
        /// the loop scroll reuses instances for different indices.
        /// </summary>
        [UINodeDescribe(typeof(UIActvBattlePass), "Root/Animation/Content/List/View/Content/BattlePassItem")]
        private class BattlePassItem : UIWidget
        {
            private long mActivityId;
            /// <summary>
            /// Set by BindData; it selects this cell's entry in the window's level list.
            /// </summary>
            private int mIndex;
            private List<UISubActivityData> mSubActivityDatas;

            /// <summary>
            /// Preview rewards of the current level, rebuilt on each refresh; the child group
            /// callbacks index into them.
            /// </summary>
            private IReadOnlyList<EndowItemData> mFreeEndowItems;
            private IReadOnlyList<EndowItemData> mPackEndowItems;

            private GameObject mGoNotReached;
            private GameObject mGoReached;
            private Slider mPassSlider;
            private GARBEZOText mTextNotReachedLv;
            private GARBEZOText mTextReachedLv;
            private ChildGroupController mChildGroupPack;
            private ChildGroupController mChildGroupFree;
            private Slider mSliderShort;

            public BattlePassItem()
            {
            }

            public BattlePassItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoNotReached => mGoNotReached;
            public GameObject GoReached => mGoReached;
            public Slider PassSlider => mPassSlider;
            public GARBEZOText TextNotReachedLv => mTextNotReachedLv;
            public GARBEZOText TextReachedLv => mTextReachedLv;
            public ChildGroupController ChildGroupPack => mChildGroupPack;
            public ChildGroupController ChildGroupFree => mChildGroupFree;
            public Slider SliderShort => mSliderShort;
            
            protected override void OnLoad()
            {
                // Registers binders for the free and pack reward rows; each binder receives a
                // child index and fills one reward slot.
                OnAutoLoad();
                mChildGroupFree.AddRefreshBarEvent<BattlePassRwdItem>(BindFreeItemData);
                mChildGroupPack.AddRefreshBarEvent<BattlePassRwdItem>(BindPackItemData);
            }

            private void OnAutoLoad()
            {
                mGoNotReached = mGo.FindByFullPath("Level/NotReached");
                mGoReached = mGo.FindByFullPath("Level/Reached");
                mPassSlider = mGo.GetComponent<Slider>("Slider");
                mTextNotReachedLv = mGo.GetComponent<GARBEZOText>("Level/NotReached/Txt");
                mTextReachedLv = mGo.GetComponent<GARBEZOText>("Level/Reached/Txt");
                mChildGroupPack = mGo.GetComponent<ChildGroupController>("Pack");
                mChildGroupFree = mGo.GetComponent<ChildGroupController>("Free");
                mSliderShort = mGo.GetComponent<Slider>("SliderShort");
            }

            protected override void RegisterEvent()
            {
                // Each cell subscribes on its own, so a claim or score change redraws the visible
                // cells without the window rebinding rows.
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore,OnUpdateActivityProgressScore, this);
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                // Unsubscribes before the base teardown, the reverse order of RegisterEvent.
                EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }

            private void OnRefreshSubActivityUI(long activityId, int subActivityId)
            {
                // The filter checks only the activity id, so any sub-activity refresh of this
                // activity redraws every bound cell, not just the claimed one.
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

            public void BindData(long activityId, List<UISubActivityData> subActivityDatas, int index)
            {
                // Called by the window for each visible row; it stores the ids and list reference,
                // then draws immediately.
                mActivityId = activityId;
                mIndex = index;
                mSubActivityDatas = subActivityDatas;

                // The first row shows the short bar and hides the full one; every other row shows
                // the full bar.
                bool isFirstItem = index == 0;
                mPassSlider.gameObject.SetActive(!isFirstItem);
                mSliderShort.gameObject.SetActive(isFirstItem);
                RefreshView();
            }

            private void RefreshView()
            {
                // Works out this level's state and bar fill from ActivityMeta and the reward
                // config, and assigns the state to the entry.
                UISubActivityData uiData = mSubActivityDatas[mIndex];
                ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
                ActivityItem activityItem = activityMeta.GetActivityData(mActivityId);
                // An unbought pass, or missing activity or pass data, counts as not purchased.
                bool purchased = activityItem?.battlePassData?.purchased ?? false;
                bool finished = activityMeta.CheckSubActivityFinished(activityId:mActivityId, subActivityId:uiData.SubActivityId);
                bool received = false;
                bool battlePassReceived = false;
                // Claim flags are looked up only for finished levels; unfinished levels keep both
                // flags false.
                if (finished)
                {
                    received = activityMeta.CheckSubActivityReceived(mActivityId, uiData.SubActivityId);
                    // Short-circuits when unpurchased, so battlePassData is dereferenced only
                    // after purchased was read as true from it; the level counts as claimed when
                    // its id is in receivedIds.
                    battlePassReceived = purchased && activityItem.battlePassData.receivedIds.Contains(uiData.SubActivityId);
                }
                uiData.Finished = finished;
                uiData.Received = received;
                uiData.BattlePassReceived = battlePassReceived;

                // lastCount is the previous level's score threshold, zero for the first row, so
                // each bar covers only the gap between thresholds.
                int lastCount = 0;
                if (mIndex > 0)
                {
                    CBattlePassRewardCfg lastCfg = CBattlePassReward.I(mSubActivityDatas[mIndex - 1].SubActivityId);
                    if (lastCfg != null)
                    {
                        lastCount = lastCfg.Count;
                    }
                }
                CBattlePassRewardCfg battlePassRewardCfg = CBattlePassReward.I(uiData.SubActivityId);
                // Without a reward config for this level, the bar, labels and reward rows keep
                // whatever they showed before.
                if (battlePassRewardCfg == null)
                {
                    return;
                }
                
                long activityScore = activityMeta.GetActivityProgressScore(mActivityId);
                // Example: previous threshold 100, this one 250, score 180 gives TotalProgress
                // 150, Progress 80 and a fill of about 0.53. Score 50 gives -50, clamped to 0.
                // Score 300 gives 200, clamped to 150, for a fill of 1.
                uiData.TotalProgress = battlePassRewardCfg.Count - lastCount;
                uiData.Progress = activityScore - lastCount;
                if (uiData.Progress > uiData.TotalProgress)
                {
                    uiData.Progress = uiData.TotalProgress;
                }
                else if (uiData.Progress < 0)
                {
                    uiData.Progress = 0;
                }
                
                mPassSlider.value = (float)uiData.Progress / uiData.TotalProgress;
                // The short bar copies the full bar's fill, so whichever bar is visible shows the
                // same progress.
                mSliderShort.value = mPassSlider.value;

                // Exactly one of the reached and not-reached badges is active, and both labels get
                // the threshold, so the visible badge is correct either way.
                mGoNotReached.SetActive(!uiData.Finished);
                mGoReached.SetActive(uiData.Finished);
                
                mTextReachedLv.text = string.Format("{0}", battlePassRewardCfg.Count);
                mTextNotReachedLv.text = string.Format("{0}", battlePassRewardCfg.Count);
                // Each reward list is assigned before its child count is refreshed, so slot
                // binding reads the current level's items.
                mFreeEndowItems = EndowHelper.GetPreviewEndowItems(battlePassRewardCfg.FreeReward);
                mChildGroupFree.RefreshChildCount(mFreeEndowItems.Count);
                mPackEndowItems = EndowHelper.GetPreviewEndowItems(battlePassRewardCfg.PackReward);
                mChildGroupPack.RefreshChildCount(mPackEndowItems.Count);
            }

            private void BindFreeItemData(int index, BattlePassRwdItem model)
            {
                // Binds the free slot at this index to the matching preview item, together with
                // this level's entry and the Free type.
                model.BindData(mActivityId, mSubActivityDatas[mIndex], mFreeEndowItems[index], BattlePassRwdItemType.Free);
            }

            private void BindPackItemData(int index, BattlePassRwdItem model)
            {
                // Same as the free binder, but reads the pack list and passes the Pack type.
                model.BindData(mActivityId, mSubActivityDatas[mIndex], mPackEndowItems[index], BattlePassRwdItemType.Pack);
            }
        }
    }
}
