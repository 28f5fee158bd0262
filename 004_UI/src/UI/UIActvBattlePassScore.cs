/*
 * Drives the score battle-pass activity window. The header shows the current level, a progress
 * bar, lock icons for the paid tiers and a claim-all button, and a recycled vertical list has one
 * UIBattlePassScoreItem row per level. OnLoad binds the prefab nodes and child widgets and hooks
 * the list's cell factory. OnShown reads the activity from Data, calls RefreshTopView to refill
 * mSubActivityDatas, then sizes the list and scrolls it to a level worth claiming. Every row
 * receives the same list instance, so a refill in RefreshTopView changes what rows read, and score
 * or sub-activity events for this activity re-run RefreshTopView while the window is open.
 */
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1109497551)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvBattlePassScore.prefab", "Window", UILabel.UnWatchable)]
    public partial class UIActvBattlePassScore : UIBase<UIActivityData>
    {
        /// <summary>
        /// Per-level entries shown by the list. RefreshTopView clears and refills them in place,
        /// and every row widget holds them by reference and writes Finished and
        /// BattlePassScoreReceived back into its own entry.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();

        /// <summary>
        /// Runtime activity instance id, used for all meta lookups and for filtering events.
        /// mActivityCfgId is its config id, and mContentID is the content id that keys
        /// CBattlePassScore.
        /// </summary>
        long mActivityId;
        private int mActivityCfgId;
        int mContentID;
        UIBtnGift mUIBtnGift;
        UIBtnProperty mUIBtnProperty;
        DailyGift mDailyGift;


        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);


            // The factory builds UIBattlePassScoreItem cells from the template node. It calls
            // BindBattlePassScoreItemData with each cell's index as the cell comes into view.
            LoopScrollFactory.Create<UIBattlePassScoreItem>(mLoopVerticalScrollRectList, mGoBattlePassScoreItem, BindBattlePassScoreItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Must be set before RefreshView, because RefreshTopView reads mContentID to find the
            // reward group.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            // Refills mSubActivityDatas, which the scroll-target loop and totalCount below depend
            // on.
            RefreshView();

            var meta = G.Player.GetMeta<ActivityMeta>();
            var uiData = meta.GetActivityData(mActivityId);
            // When pass data is missing, a default is created with only bit 1 of the purchased
            // mask set, so neither paid-tier bit (2 or 4) is on.
            uiData.battlePassScoreData ??= new ActivityBattlePassScoreData() { purchased = 1 };
            var nPurchased = uiData.battlePassScoreData.purchased;
            var receivedIds = uiData.battlePassScoreData.receivedIds;
            // Chooses the row to scroll to. It is the first finished level whose received mask
            // lacks a purchased bit; if every finished level is fully claimed, it is the last
            // finished level; if no level is finished, it stays 0.
            var autoPos = 0;
            for (int i = 0; i < mSubActivityDatas.Count; i++)
            {
                if (mSubActivityDatas[i].Finished)
                {
                    autoPos = i;
                    // Unclaimed check: with purchased 3 and received 1, 1 & 3 = 1, which is not 3.
                    // This level still has a reward to take, so the search stops here.
                    if ((receivedIds.GetValueOrDefault(mSubActivityDatas[i].SubActivityId, 0) & nPurchased) != nPurchased)
                    {
                        autoPos = i;
                        break;
                    }
                }
            }

            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            // Starts two rows above the target, but never below zero and never past the start of
            // the last five rows. With 20 rows, autoPos 10 gives 8, autoPos 1 gives 0 and autoPos
            // 19 gives 15; with 3 rows the upper bound is 0.
            mLoopVerticalScrollRectList.RefreshCells(Math.Clamp(autoPos - 2, 0, Math.Max(0, mSubActivityDatas.Count - 5)));
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hides the child widgets and stops timing on the time text, which RefreshTopView
            // hands to SetActivityBaseInfo.
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mGARBEZOTextTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Both handlers ignore other activities and refresh only the header. Rows subscribe to
            // the same events on their own.
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId != mActivityId)
                return;

            RefreshTopView();
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;

            RefreshTopView();
        }


        /// <summary>
        /// Rows get the whole shared list and their index rather than a copy of one entry. They
        /// therefore always read the entries from the latest RefreshTopView.
        /// </summary>
        void BindBattlePassScoreItemData(UIBattlePassScoreItem model, int index)
        {
            model.BindData(mActivityId, mSubActivityDatas, index);
        }


        void RefreshView()
        {
            RefreshTopView();
        }

        void RefreshTopView()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();

            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);

            // The button is grayed only when no reward is waiting and the can-buy type is None.
            // Otherwise OnBtnUIBtnClaimAllTrigger has something to do, so the button stays normal.
            UIHelper.SetGray(mBtnUIBtnClaimAll, !meta.CheckHasUnReceiveActivityBattlePassScoreReward(mActivityId) && meta.GetBattlePassScoreCanBuyRewardType(mActivityId) == ActivityBattlePassScoreRewardType.None);

            UIHelper.SetActivityBaseInfo(
                mActivityId,
                mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG,
                mGoBtnInfo, null, mGoTime, null, mEffectDisplayRole);

            // GetSubActivityData refills the cleared list through ref, so the list object stays
            // the one the rows hold.
            mSubActivityDatas.Clear();
            var uiData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            var rewardGroup = CBattlePassScore.I(this.mContentID)?.RewardGroup ?? 0;
            var battlePassScoreLevel = ActivityUtils.GetBattlePassScoreLevel(uiData);
            // If the reward group is not configured, the method stops here. The level text,
            // slider, paid-tier panels and locks keep their old state.
            if (!CBattlePassScoreReward.Instance.GroupIds.TryGetValue(rewardGroup, out var nGroupId)) return;
            // The group's last value gives the top level. The add-level button shows only below
            // that level, and only when the content config allows buying levels.
            var maxBattlePassScoreLevel = ActivityUtils.BattlePassScoreRewardLevel(nGroupId.Vals[^1]);
            mGoBtnAdd.SetActive((maxBattlePassScoreLevel > battlePassScoreLevel) && (CBattlePassScore.I(this.mContentID)?.BuyLv ?? false));

            // scoreLevelTotal is the current level config's Count. thisLevelUpTotal is the
            // UpgradeTotalCount of the config with the same id, or 0 at level 1. The text shows
            // progressScore minus thisLevelUpTotal over Count, or the Text_Max key at the top
            // level, where the slider is pinned full.
            var curCfg = CBattlePassScoreReward.I(ActivityUtils.NewBattlePassScoreRewardCfgID(rewardGroup, battlePassScoreLevel));
            var scoreLevelTotal = curCfg?.Count ?? 0;
            var thisLevelUpTotal = battlePassScoreLevel > 1 ? CBattlePassScoreReward.I(ActivityUtils.NewBattlePassScoreRewardCfgID(rewardGroup, battlePassScoreLevel))?.UpgradeTotalCount ?? 0 : 0;

            mGARBEZOTextNum.SetLongText(battlePassScoreLevel);
            mLevelGARBEZOTextText.text = LocalizationMgr.Format("Text_building_attribute_info_1", battlePassScoreLevel.ToString());
            mScoreSliderGARBEZOTextText.text = maxBattlePassScoreLevel <= battlePassScoreLevel ? $"Text_Max" : $"{uiData.progressScore - thisLevelUpTotal} / {scoreLevelTotal}";
            mSliderSlider.value = maxBattlePassScoreLevel <= battlePassScoreLevel ? 1 : (float)(uiData.progressScore - thisLevelUpTotal) / scoreLevelTotal;

            uiData.battlePassScoreData ??= new ActivityBattlePassScoreData() { purchased = 1 };
            // purchased is a bit mask. A clear bit 2 shows the lock on the advance pack panel, and
            // a clear bit 4 shows the lock on the super pack panel. For example, purchased 3 hides
            // the advance lock and shows the super lock.
            var nPurchased = uiData.battlePassScoreData.purchased;

            // 付费道具切换

            mGoAdvancePack1.SetActive(ActivityUtils.CheckBattlePassScoreHasAdvance(mActivityCfgId));
            // The second background node follows the same advance-tier check as the advance pack
            // panel above it.
            mGo2.SetActive(ActivityUtils.CheckBattlePassScoreHasAdvance(mActivityCfgId));

            mGoAdvanceLock.SetActive((nPurchased & 2) <= 0);
            mGoSuperLock.SetActive((nPurchased & 4) <= 0);
        }


        /// <summary>
        /// Opens the purchase popup for this activity's advance tier. OnBtnSuperPackTrigger below
        /// does the same for the super tier.
        /// </summary>
        void OnBtnAdvancePackTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIActvBattlePassPop>(new UIActvBattlePassPopData
            {
                activityId = mActivityId,
                FromType = UIActvBattlePassPopFromType.BattlePassScore,
                rewardType = ActivityBattlePassScoreRewardType.AdvancePack
            });
        }

        void OnBtnSuperPackTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIActvBattlePassPop>(new UIActvBattlePassPopData
            {
                activityId = mActivityId,
                FromType = UIActvBattlePassPopFromType.BattlePassScore,
                rewardType = ActivityBattlePassScoreRewardType.SuperPack
            });
        }

        void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// Passes the window's own data to the level-up window.
        /// </summary>
        void OnBtnBtnAddTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIActvBattlePassUpgrade>(Data);
        }

        void OnBtnActvScoreTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the score task list named by the content config's TaskID.
            UIHelper.ShowActivityScoreTask(CBattlePassScore.I(mContentID).TaskID);
        }

        /// <summary>
        /// Order of actions: claim any pending rewards first. Failing that, offer the purchasable
        /// tier reported by the meta, since None and Free are not purchase cases. Otherwise show a
        /// no-reward tip.
        /// </summary>
        void OnBtnUIBtnClaimAllTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            if (meta.CheckHasUnReceiveActivityBattlePassScoreReward(mActivityId))
            {
                meta.ReqReceiveActivityAllBattlePassScoreReward(mActivityId);

                return;
            }

            var type = meta.GetBattlePassScoreCanBuyRewardType(mActivityId);
            if (type != ActivityBattlePassScoreRewardType.None && type != ActivityBattlePassScoreRewardType.Free)
            {
                WndMgr.Show<UIActvBattlePassPop>(new UIActvBattlePassPopData
                {
                    activityId = mActivityId,
                    FromType = UIActvBattlePassPopFromType.BattlePassScore,
                    rewardType = type
                });
                return;
            }

            UIHelper.PopTips("Text_Actv_No_Claimed_Reward");
        }

#region Automatic field search

        protected GameObject mGoAdvancePack1;
        protected GameObject mGoSuperPack;
        protected GameObject mGoBtnAdd;
        protected GameObject mGoBattlePassScoreItem;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoAdvanceLock;
        protected GameObject mGoSuperLock;
        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGo2;
        protected GameObject mGoDailyGift;

        protected GARBEZOText mGARBEZOTextNum;
        protected Slider mSliderSlider;
        protected GARBEZOText mScoreSliderGARBEZOTextText;
        protected GARBEZOText mLevelGARBEZOTextText;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnAdvancePack;
        protected GameObject mBtnSuperPack;
        protected GameObject mBtnBtnAdd;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnActvScore;
        protected GameObject mBtnUIBtnClaimAll;

        /// <summary>
        /// Looks up each node by its path under the window root and wires the click listeners. The
        /// paths must match the prefab named in UIDescribe. This runs first in OnLoad because the
        /// child widgets and the list factory use these fields.
        /// </summary>
        void OnAutoLoad()
        {
            mGoAdvancePack1 = GameObject.FindByFullPath("Root/Animation/Content/Title/AdvancePack");
            mGoSuperPack = GameObject.FindByFullPath("Root/Animation/Content/Title/SuperPack");
            mGoBtnAdd = GameObject.FindByFullPath("Root/Animation/Content/Level/BtnAdd");
            mGoBattlePassScoreItem = GameObject.FindByFullPath("Root/Animation/Content/List/View/Content/BattlePassItem");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoAdvanceLock = GameObject.FindByFullPath("Root/Animation/Content/Title/AdvancePack/sp_Lock");
            mGoSuperLock = GameObject.FindByFullPath("Root/Animation/Content/Title/SuperPack/sp_Lock");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoBtnInfo = GameObject.FindByFullPath("Root/Animation/Top/btn_info");
            mGo2 = GameObject.FindByFullPath("Root/Animation/Content/Bg/2");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Level/Num");
            mSliderSlider = GameObject.GetComponent<Slider>("Root/Animation/Content/Level/Slider");
            mScoreSliderGARBEZOTextText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Level/Slider/Text");
            mLevelGARBEZOTextText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Level/Level/Text");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/List");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Title/AdvancePack", OnBtnAdvancePackTrigger, out mBtnAdvancePack);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Title/SuperPack", OnBtnSuperPackTrigger, out mBtnSuperPack);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Level/BtnAdd", OnBtnBtnAddTrigger, out mBtnBtnAdd);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Level/btn_Score", OnBtnActvScoreTrigger, out mBtnActvScore);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/UIBtnClaimAll", OnBtnUIBtnClaimAllTrigger, out mBtnUIBtnClaimAll);
        }
#endregion
    }
}
