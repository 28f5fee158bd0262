/*
 * Drives a battle pass window with an activity header, gift, property and daily-gift widgets, a
 * level badge with a score slider, a scrolling list of reward rows, and one pinned row for the
 * next special reward. OnLoad finds the child objects and creates the widgets and the list
 * factory. OnShown reads the activity and config IDs from the window data, resolves the content ID
 * and calls RefreshView. RefreshView redraws the header, then RefreshContent reloads
 * mSubActivityDatas, which the list cells, the pinned row and the scroll jump all read by index.
 * Sub-activity and task refresh events for the same activity redraw the window without refilling
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace UI
{
    // Explore Battle Pass
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdBP/UIExpdBattlePass.prefab", "Window")]
    public class UIExpdBattlePass : UIBase<UIActivityData>
    {
        /// <summary>
        /// Rows for the reward list, reloaded by RefreshContent; list cells, the pinned special row
        /// and DealJumpIndex all index into it, so it must be reloaded before any of them run.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content ID taken from the online activity config; it is the key for the battle pass
        /// config and, through that config's Reward, the reward set.
        /// </summary>
        private int mContentID;

        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        private UIExpdBattlePassItem mSpecialBattlePassItem;

        #region 脚本工具生成的代码

        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoLock;
        protected GameObject mGoBattlePassItem;
        protected GameObject mGoSpecialBattlePassItem;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTime;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOText mTextValueTitle;
        protected GARBEZOText mTextValueNum;
        protected GARBEZOImage mImageBG;
        protected GARBEZOText mTextProgressScore;
        protected Slider mSliderScore;
        protected GARBEZOText mTextSlider;
        protected GameObject mBtnInfo;
        protected GameObject mBtnClaimAll;
        protected GameObject mBtnTask;
        protected GameObject mBtnAdd;
        protected GameObject mBtnPack;

        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoLock = GameObject.FindByFullPath("Root/Animation/Content/Title/Pack/Name/Lock");
            mGoBattlePassItem = GameObject.FindByFullPath("Root/Animation/Content/List/View/Content/UIExpdBattlePassItem");
            mGoSpecialBattlePassItem = GameObject.FindByFullPath("Root/Animation/Content/SpecialBattlePassItem");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/List");
            mTextValueTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Level/Txt");
            mTextValueNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Level/Num");
            mImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mTextProgressScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Level/Level/Text");
            mSliderScore = GameObject.GetComponent<Slider>("Root/Animation/Content/Level/Slider");
            mTextSlider = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Level/Slider/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/UIBtnClaimAll", OnBtnClaimAllTrigger, out mBtnClaimAll);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Task", OnBtnTaskTrigger, out mBtnTask);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Level/BtnAdd", OnBtnAddTrigger, out mBtnAdd);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Title/Pack", OnBtnPackTrigger, out mBtnPack);
        }

        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            // The pinned special row uses the same widget type as the list rows but is bound
            // separately in RefreshSpecial.
            mSpecialBattlePassItem = WidgetContainer.AddSingle<UIExpdBattlePassItem>(mGoSpecialBattlePassItem);
            // Each visible list cell is bound through BindBattlePassItemData with its cell index
            // into mSubActivityDatas.
            LoopScrollFactory.Create<UIExpdBattlePassItem>(mLoopScrollContent, mGoBattlePassItem, BindBattlePassItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // The content ID must be set before RefreshView, because every battle pass config
            // lookup below uses it.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops timing on the time text, which RefreshTopView passes to SetActivityBaseInfo.
            mTextTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshSubActivityTaskUI, OnRefreshSubActivityTaskUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;

            // Passes refill false, unlike the default refill used when the window is shown.
            RefreshView(false);
        }

        private void OnRefreshSubActivityTaskUI(long activityId)
        {
            if (activityId != mActivityId)
                return;

            RefreshView(false);
        }

        /// <summary>
        /// Scrolls the list toward the earliest reached level that still has something to claim: a
        /// reward not yet received or, if the pass is purchased, a pack reward not yet received.
        /// The loop stops at the first such level; if none is found, the target stays at the
        /// current level. Example: with curLevel 7 and level 3 unclaimed, index becomes 2 and the
        /// value passed is Clamp(0, 0, Count - 5) = 0; with curLevel 10, nothing left and 20 rows,
        /// it is Clamp(7, 0, 15) = 7.
        /// </summary>
        private void DealJumpIndex()
        {
            CActvKVKBPCfg cfg = CActvKVKBP.I(mContentID);
            if (cfg == null)
                return;

            ActivityMeta aMeta = G.Player.GetMeta<ActivityMeta>();
            ActivityItem activityData = aMeta.GetActivityData(mActivityId);
            if (activityData?.kvkBpData == null)
                return;
            
            bool isPurchased = activityData.kvkBpData.purchased;
            
            var curLevel = ActivityUtils.GetKvkBattlePassScoreLevel(activityData, out var addLevel);

            var nextIndex = 0;
            var curLevelIndex = curLevel > 0 ? curLevel - 1 : 0;
            var index = curLevelIndex;

            for (var level = 1; level <= curLevel; level++)
            {
                int rewardCfgID = ActivityUtils.NewKvkBattlePassRewardCfgID(cfg.Reward, level);
                // Levels without a reward config are skipped.
                if (CActvKVKBPReward.I(rewardCfgID) != null)
                {
                    if (!activityData.kvkBpData.receivedIds.Contains(rewardCfgID) 
                        || (isPurchased && !activityData.kvkBpData.receivedPackIds.Contains(rewardCfgID)))
                    {
                        index = level - 1;
                        break;
                    }
                }
            }

            nextIndex = Math.Min(index, curLevelIndex);

            // Subtracting two keeps a couple of rows above the target, and the upper bound Count -
            // 5, never below 0, limits the jump near the end of the list.
            mLoopScrollContent.RefreshCells(Math.Clamp(nextIndex - 2, 0 , Math.Max(0, mSubActivityDatas.Count - 5)));
        }

        private void RefreshView(bool refill = true)
        {
            // The task button's red point is bound to this activity on every refresh.
            mBtnTask.AddRedPoint(RedPointType.ActivityKvkBpTask, mActivityId);

            RefreshTopView();
            RefreshContent(refill);
        }

        private void RefreshTopView()
        {
            ActivityMeta aMeta = G.Player.GetMeta<ActivityMeta>();

            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId);
            mDailyGift.Show(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, 
                mTextTitle, 
                mTextDesc, 
                mTextTime, 
                mImageBG, 
                mBtnInfo, 
                goTime: mGoTime, 
                effectDisplay: mEffectDisplayRole);
            
            // BattlePass special
            int giftNum = G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(mActivityId);
            // When activity data is missing, the method returns before the purchase check below,
            // so this gift count alone decides the lock.
            mGoLock.SetActive(giftNum <= 0);

            CActvKVKBPCfg cfg = CActvKVKBP.I(mContentID);
            if (cfg != null)
            {
                mTextValueTitle.text = cfg.Desc;
            }

            int rewardID = CActvKVKBP.I(mContentID)?.Reward ?? 0;
            ActivityItem activityData = aMeta.GetActivityData(mActivityId);
            if (activityData == null)
                return;
            
            // A missing kvkBpData counts as not purchased.
            bool isPurchased = (activityData.kvkBpData ?? new ActivityKvkBpData()).purchased;
            mGoLock.SetActive(!isPurchased);
            
            // lv.
            var curLevel = ActivityUtils.GetKvkBattlePassScoreLevel(activityData, out var addLevel);
            // The shown level adds the extra level count that GetKvkBattlePassScoreLevel returns
            // through addLevel.
            UIHelper.SetIntText(mTextValueNum, curLevel + addLevel);
            
            // Reward sets with no recorded max level use 1.
            var max = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(rewardID, 1);
            
            // The slider reads the config of the next level, capped at max; for example, level 4
            // with max 10 reads level 5, and level 10 reads level 10.
            int min = Mathf.Min(curLevel + addLevel + 1, max);
            CActvKVKBPRewardCfg rewardCfg = CActvKVKBPReward.I(ActivityUtils.NewKvkBattlePassRewardCfgID(rewardID, min));
            if (rewardCfg != null)
            {
                var upgradeTotalCount = rewardCfg.LvIntegral;
                var maxProgress = activityData.progressScore;
                // Worked example: progressScore 350, UpgradeTotalCount 300 and LvIntegral 100 give
                // the text 50 / 100 and a slider value of 0.5.
                var minProgress = maxProgress - rewardCfg.UpgradeTotalCount;
                if (curLevel + addLevel >= max)
                {
                    // At or past max, LvIntegral and addLevel times LvIntegral are also
                    // subtracted.
                    minProgress = maxProgress - rewardCfg.UpgradeTotalCount - rewardCfg.LvIntegral - addLevel * upgradeTotalCount;
                }
                mTextSlider.text = $"{minProgress} / {upgradeTotalCount}";
                mSliderScore.value = (float)minProgress / upgradeTotalCount;

                mTextProgressScore.text = LocalizationMgr.Format("Text_KVK_BP_Level", curLevel + addLevel);
            }
        }

        private void RefreshContent(bool refill = true)
        {
            // The list is emptied first, then filled by GetSubActivityData.
            mSubActivityDatas.Clear();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            mLoopScrollContent.totalCount = mSubActivityDatas.Count;
            mLoopScrollContent.RefreshCells(refill);

            // Both the pinned row and the jump read the newly loaded list, so they must run after
            // it is filled.
            RefreshSpecial();
            DealJumpIndex();
        }

        private void RefreshSpecial()
        {
            // Hidden first, so the row stays hidden whenever the config, the battle pass data, a
            // special ID set or a matching row is missing.
            mSpecialBattlePassItem.Hide();
            CActvKVKBPCfg cfg = CActvKVKBP.I(mContentID);
            if (cfg == null)
                return;
            
            ActivityMeta aMeta = G.Player.GetMeta<ActivityMeta>();
            ActivityItem activityData = aMeta.GetActivityData(mActivityId);
            if (activityData?.kvkBpData == null)
                return;
            
            var curLevel = ActivityUtils.GetKvkBattlePassScoreLevel(activityData, out var addLevel);
            // Picks the first special reward, in Vals order, whose level is above the current
            // level. For example, with specials at 10, 20 and 30 and curLevel 15, the one at 20 is
            // picked; past all of them, the last one is used.
            if (CActvKVKBPReward.Instance.SpecialRewardIds.TryGetValue(cfg.Reward, out var cfgIds))
            {
                var nextSpecialID = 0;
                foreach (var specialId in cfgIds.Vals)
                {
                    if (ActivityUtils.KvkBattlePassRewardLevel(specialId) <= curLevel)
                        continue;
                    nextSpecialID = specialId;
                    break;
                }

                if (nextSpecialID == 0)
                {
                    nextSpecialID = cfgIds.Vals.LastOrDefault();
                }

                int index = mSubActivityDatas.FindIndex(data => data.SubActivityId == nextSpecialID);
                // False is passed here, while list cells use the default.
                if (index >= 0) mSpecialBattlePassItem.BindData(mActivityId, mSubActivityDatas, index, false);
            }
        }

        private void BindBattlePassItemData(UIExpdBattlePassItem model, int index)
        {
            model.BindData(mActivityId, mSubActivityDatas, index);
        }

        private void OnBtnClaimAllTrigger(GameObject go, PointerEventData data)
        {
            ActivityMeta aMeta = G.Player.GetMeta<ActivityMeta>();
            // Claims everything claimable first; with nothing to claim, an unpurchased pass opens
            // UIExpdBattlePassPop and a purchased one shows a tip.
            if (aMeta.CheckHasUnReceiveActivityKvkBattlePassReward(mActivityId))
            {
                aMeta.ReqReceiveActivityAllKvkBattlePassReward(mActivityId);
            }
            else  if(aMeta.GetActivityData(mActivityId)?.kvkBpData?.purchased != true)
            {
                WndMgr.Show<UIExpdBattlePassPop>(new UIExpdBattlePassPopData { ActivityId = mActivityId,});
            }
            else
            {
                UIHelper.PopTips("Text_Actv_No_Claimed_Reward");
            }
        }

        private void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIExpdBattlePassTask>(new UIExpdBattlePassTaskData
            {
                ActivityId = mActivityId,
                CfgId = mActivityCfgId,
            });            
        }

        private void OnBtnPackTrigger(GameObject go, PointerEventData data)
        {
            // A null from missing data counts as not purchased, so the popup opens.
            var isPurchased = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId)?.kvkBpData?.purchased;
            if (isPurchased != true)
            {
                WndMgr.Show<UIExpdBattlePassPop>(new UIExpdBattlePassPopData { ActivityId = mActivityId,});
            }
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            // The upgrade window receives this window's own data unchanged.
            WndMgr.Show<UIActvBattlePassUpgrade>(Data);
        }
    }

}
