/*
 * Shows the reward table for one or more rank types, a countdown to the next reset or stage
 * change, and the player's own rank. OnShown reads the window data and picks one of two paths. One
 * path is a plain list of rank types, with tabs when there are several. The other is the KingRoad
 * event path, which rebuilds the type list and adds stage tabs. Tab clicks and stage-tab changes
 * set mRankType and call Refresh, which rebuilds the reward list, restarts the timer and fetches
 * the self rank. The self rank can come back later through the OnGetSelfRankSlot event.
 */
using System.Collections.Generic;
using GameCommon;
using Logic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(866025191)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIRankReward.prefab", "Window", UILabel.None)]
    public class UIRankReward : UIBase<UIRankRewardData>
    {
        /// <summary>
        /// Rank type being displayed; every config lookup, list binding and self-rank request keys
        /// off it.
        /// </summary>
        private int mRankType;
        /// <summary>
        /// Rank key ID passed with self-rank requests and compared against incoming acks; on the
        /// event path it holds the activity ID.
        /// </summary>
        private long mRankId;
        /// <summary>
        /// Reward IDs that back the loop scroll list; ProviderData indexes into it.
        /// </summary>
        private List<int> mRankItemDatas = new List<int>();
        private StageTabs mStageTabs;
        /// <summary>
        /// Stays -1 until the first OnClickTab; ShowRefreshTime checks it for 1 on the event path.
        /// </summary>
        private int mCurrentTabIndex = -1;
        /// <summary>
        /// One-based event stage, either taken from the activity or set to stage-tab index + 1.
        /// </summary>
        private int mCurrentStage = -1;
        
        /// <summary>
        /// Switches ShowRefreshTime and OnClickTab to the event behaviour; reset on every show.
        /// </summary>
        private bool mIsActvKingRoadRank = false;

        protected GameObject mGoUIRankAwardTemplate;
        protected GameObject mGoTabs;
        protected GameObject mGoDaily;
        protected GameObject mGoStageTabs;
        protected GameObject mGoStageTabTemplate;
        protected GameObject mGoMiddle;
        protected GameObject mGoStage;
        protected TabGroupController mTabGroupControllerTabs;
        protected GARBEZOText mGARBEZOTextTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectRankList;
        protected GARBEZOText mGARBEZOTextTxtMyRank;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnRuleInfo;

        /// <summary>
        /// OnAutoLoad must run first, because the tab controller, scroll rect and stage-tab root it
        /// binds are used by the following calls.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mTabGroupControllerTabs.AddRefreshBarEvent<UIRankRewardTabSlotItem>(BindTabItemData);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            LoopScrollFactory.Create<UIRankAwardTemplate>(mLoopVerticalScrollRectRankList,
                mGoUIRankAwardTemplate, ProviderData, WidgetContainer);

            mStageTabs = new StageTabs(mGoStageTabs);
        }

        /// <summary>
        /// Binds fields to prefab nodes by hierarchy path, so renaming or moving a node in the
        /// prefab needs the matching path changed here; it also wires the close and rule-info click
        /// handlers.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRankAwardTemplate = GameObject.FindByFullPath("Root/Animation/RankList/Viewport/UIRankAwardTemplate");
            mGoTabs = GameObject.FindByFullPath("Root/Animation/Tabs");
            mGoDaily = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Daily");
            mGoStageTabs = GameObject.FindByFullPath("Root/Animation/StageTabs/StageTabs");
            mGoStageTabTemplate = GameObject.FindByFullPath("Root/Animation/StageTabs/StageTabs/tabTemplate");
            mGoMiddle = GameObject.FindByFullPath("Root/Animation/Middle");
            mGoStage = GameObject.FindByFullPath("Root/Animation/StageTabs");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Time/Text");
            mLoopVerticalScrollRectRankList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/RankList");
            mGARBEZOTextTxtMyRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Down/TxtMyRank");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Title");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Down/TxtMyRank/btnInfo", OnBtnRuleInfoTrigger, out mBtnRuleInfo);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Removing the handler before adding it keeps a single subscription even if OnShown
            // runs again without OnHidden in between.
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            mStageTabs.OnStageTabsChange += OnStageTabsChange;
            UIHelper.StopTiming(mGARBEZOTextTime);
            mGARBEZOTextTxtMyRank.gameObject.SetActive(false);

            // All optional sections start hidden, and each branch below turns on only the ones it
            // uses.
            mGoTabs.SetActive(false);
            mGoStage.SetActive(false);
            mGoMiddle.SetActive(false);
            
            mRankId = Data.RankID;
            mIsActvKingRoadRank = false;
            // A non-empty RankTypes list is used when there is no event data; the staged event
            // branch below rebuilds the list itself.
            if (Data.KingRoadRankRewardData == null && Data.RankTypes.Count > 0)
            {
                mGoMiddle.SetActive(true);
                var rankType = Data.RankTypes[0];
                var rankCfg = GameCommon.Cfg.CRankCfg.I(rankType);
                mGARBEZOTextTitle.text = rankCfg.RankRewardTitle;
                if (Data.RankTypes.Count > 1)
                {
                    // mRankType is not set in this branch, unlike the single-type branch below,
                    // which assigns it and calls Refresh directly.
                    mGoTabs.SetActive(true);
                    mTabGroupControllerTabs.RefreshChildCount(Data.RankTypes.Count, false);
                    mTabGroupControllerTabs.SwitchTab(0);
                }
                else
                {
                    mGoTabs.SetActive(false);
                    mRankType = rankType;
                    Refresh();
                }

                // Returning here keeps the event branch from running on non-event data.
                return;
            }

            // 王位争夺赛积分段数
            if (Data.KingRoadRankRewardData != null)
            {
                // The event branch fills Data.RankTypes with two entries: index 0 is the
                // score-multiplier group's rank and index 1 is the online config's rank.
                // OnClickTab and ShowRefreshTime depend on that order.
                mIsActvKingRoadRank = true;
                long activityID = Data.KingRoadRankRewardData.ActivityID;
                mRankId = activityID;
                int onlineCfgId   = Data.KingRoadRankRewardData.CfgID;
                int scoreMultiCfgId = Data.KingRoadRankRewardData.GroupID;
                int activityStage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(activityID);
                long activityEndTime = G.Player.GetMeta<ActivityMeta>().GetActivityEndTime(Data.KingRoadRankRewardData.ActivityID);
                mCurrentStage = activityStage;
                // The middle timer area shows only while the activity end time has not passed;
                // ShowRefreshTime hides it again once it finds the end has passed.
                mGoMiddle.SetActive(activityEndTime >= GameTime.Time);
                
                mGoStage.SetActive(true);
                Data.RankTypes.Clear();
                Data.RankTypes.Add(GameCommon.Cfg.CActvScoreMulti.I(scoreMultiCfgId).RankID);
                var rankCfgCfg = GameCommon.Cfg.CActvOnline.I(onlineCfgId).RankID;
                Data.RankTypes.Add(rankCfgCfg);
                
                mGoTabs.SetActive(true);
                mTabGroupControllerTabs.RefreshChildCount(Data.RankTypes.Count, false);
                mTabGroupControllerTabs.SwitchTab(0);
                
                mStageTabs.Show(activityID, onlineCfgId, activityStage, false, false);
            }
        }

        /// <summary>
        /// Stops the countdown and drops the stage-tab subscription that OnShown added.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(mGARBEZOTextTime);
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Day and week rollovers move the next-reset times, so the countdown is recomputed.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.DayUpdate, ShowRefreshTime, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.WeekUpdate, ShowRefreshTime, this);
            GameEvent.EventMgr.I.RegisterEvent<alteria.GetSelfRankSlotAck>(GameEvent.TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner in one call.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Example: index 0 gives mCurrentStage 1, so ShowRefreshTime skips the previous-stage
        /// check. The rank type comes from the group config's RankID rather than from
        /// Data.RankTypes.
        /// </summary>
        private void OnStageTabsChange(int groupId, int index)
        {
            var cfg = GameCommon.Cfg.CActvScoreMulti.I(groupId);
            mCurrentStage = index + 1;
            mRankType = cfg.RankID;
            Refresh(true);
        }

        private void OnClickTab(int obj)
        {
            // Out-of-range indices are ignored, so the tab index and rank type always point into
            // Data.RankTypes.
            if (obj < 0 || obj >= Data.RankTypes.Count)
            {
                return;
            }

            mCurrentTabIndex = obj;
            
            if (mIsActvKingRoadRank)
            {
                // Stage tabs belong only to the first (score) tab on the event path.
                mGoStage.SetActive(obj == 0);
            }

            mRankType = Data.RankTypes[obj];
            Refresh(true);
        }

        /// <summary>
        /// The rule button shows only when the config has a positive RuleTip; a missing config
        /// gives 0 through the null-conditional chain and hides it.
        /// </summary>
        private void Refresh(bool refill = false)
        {
            var ruleInfoId = GameCommon.Cfg.CRankCfg.I(mRankType)?.RuleTip ?? 0;
            mBtnRuleInfo.SetActive(ruleInfoId > 0);

            ShowRankRewards(refill);
            ShowRefreshTime();
            ReqGetSelfRankSlot();
        }

        /// <summary>
        /// Every StartTiming call passes ShowRefreshTime itself as the callback argument. On the
        /// event path, tab 1 counts down to the activity end, and any other tab counts down to
        /// stage boundaries.
        /// </summary>
        private void ShowRefreshTime()
        {
            UIHelper.StopTiming(mGARBEZOTextTime);
            long nextTime;

            if (mIsActvKingRoadRank)
            {
                var endTime = G.Player.GetMeta<ActivityMeta>().GetActivityEndTime(Data.KingRoadRankRewardData.ActivityID);
                if (endTime < GameTime.Time)
                {
                    mGoMiddle.SetActive(false);
                    return;
                }

                if (mCurrentTabIndex == 1)
                {
                    #region 排行榜
                    UIHelper.StartTiming(mGARBEZOTextTime, endTime, "Text_Speedup_left_time", null, true, ShowRefreshTime);

                    #endregion
                }
                else
                {
                    #region 获得积分
                    // Stage end times are derived from the activity start time and the online
                    // config ID.
                    var time = G.Player.GetMeta<ActivityMeta>().GetActivityStartTime(Data.KingRoadRankRewardData.ActivityID);

                    var startTime = 0L;
                    // Example: with mCurrentStage 3, startTime is the end of stage 2. If that time
                    // is still ahead, the "not started" countdown runs. Otherwise stage 3's end
                    // time decides between the finished text and the running countdown.
                    if (mCurrentStage > 1)
                    {
                        startTime = GameCommon.Activity.ActivityUtils.GetActvScoreStageEndTime(Data.KingRoadRankRewardData.CfgID, time, mCurrentStage - 1);
                    }

                    if (startTime > GameTime.Time)
                    {
                        UIHelper.StartTiming(mGARBEZOTextTime, startTime, "Text_Actv_Stage_State_3", null, true, ShowRefreshTime);
                    }
                    else
                    {
                        // 当前阶段展示文字
                        endTime = GameCommon.Activity.ActivityUtils.GetActvScoreStageEndTime(Data.KingRoadRankRewardData.CfgID, time, mCurrentStage);
                        if (endTime <= GameTime.Time)
                        {
                            // 已结束
                            mGARBEZOTextTime.text = "Text_Actv_Stage_State_1";
                        }
                        else
                        {
                            UIHelper.StartTiming(mGARBEZOTextTime, endTime, "Text_Actv_Stage_State_2", null, true, ShowRefreshTime);
                        }
                    }
                    #endregion
                }
                return;
            }

            // Data.RankEndTime is the fallback when the rank type matches none of the cases below.
            nextTime = Data.RankEndTime;
            if (GameCommon.Const.RankType.DailyRankTypes.Contains(mRankType))
            {
                nextTime = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
            }
            else if (GameCommon.Const.RankType.WeeklyRankTypes.Contains(mRankType))
            {
                nextTime = G.Player.GetMeta<BasicMeta>().NextWeekUpdateUtcTs;
            }
            else if (mRankType == 201)
            {
                nextTime = G.Player.GetMeta<ArenaMeta>().SeasonEndTime;
            }
            else if (mRankType == 202)
            {
                nextTime = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
            }

            // A non-positive target, for example a type with no matching case and RankEndTime 0,
            // blanks the text instead of starting a timer.
            if (nextTime <= 0)
            {
                mGARBEZOTextTime.text = "";
                return;
            }

            UIHelper.StartTiming(mGARBEZOTextTime, nextTime, "Text_award_tally_time", null, true, ShowRefreshTime);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnRuleInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var ruleInfoId = GameCommon.Cfg.CRankCfg.I(mRankType)?.RuleTip ?? 0;
            if (ruleInfoId > 0)
            {
                UIHelper.ShowRuleTips(ruleInfoId);
            }
        }

        /// <summary>
        /// The ack must match both the key ID and the rank type, so a reply for a previously
        /// selected tab or another rank is dropped.
        /// </summary>
        private void OnGetSelfRankSlot(alteria.GetSelfRankSlotAck ack)
        {
            if (ack.key.ID != mRankId || ack.key.rankType != mRankType)
            {
                return;
            }

            // A missing slot entry is passed on as rank -1.
            var rank = ack.selfRankSlotItemData?.rank ?? -1;
            ShowSelfRank(rank);
        }

        private void ShowSelfRank(int rank)
        {
            mGARBEZOTextTxtMyRank.gameObject.SetActive(true);
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtMyRank);
        }

        /// <summary>
        /// The 201 and 202 types take their reward group from the arena config for the current
        /// season, using RankSeason or RankDaily; all other types look up rewards by rank type.
        /// </summary>
        private void ShowRankRewards(bool refill = false)
        {
            IReadOnlyList<int> rewardIds = null;

            if (mRankType == 201 || mRankType == 202) // 赛季排行, 每日排行
            {
                var arenaCfg = GameCommon.Cfg.CArena.I(GameCommon.ArenaUtils.GetArenaCfgIDBySeason(G.Player.GetMeta<ArenaMeta>().SeasonNum));
                var rankRewardGrpId = arenaCfg.RankSeason;
                if (mRankType == 202)
                {
                    rankRewardGrpId = arenaCfg.RankDaily;
                }

                rewardIds = GameCommon.Cfg.CArenaRankReward.Instance.GroupRewardIds.GetValueOrDefault(rankRewardGrpId)?.Vals;
            }
            else
            {
                rewardIds = GameCommon.Cfg.CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType)?.Vals;
            }

            // With no reward IDs, mRankItemDatas and the scroll count stay as they were.
            if (rewardIds == null || rewardIds.Count == 0)
            {
                return;
            }

            mRankItemDatas.Clear();
            mRankItemDatas.AddRange(rewardIds);
            
            // totalCount must be updated before RefreshCells so that ProviderData is asked only
            // for valid indices; refill is passed through from the tab and stage handlers.
            mLoopVerticalScrollRectRankList.totalCount = mRankItemDatas.Count;
            mLoopVerticalScrollRectRankList.RefreshCells(refill);
        }

        private void BindTabItemData(int index, UIRankRewardTabSlotItem slot)
        {
            if (index >= Data.RankTypes.Count || index < 0)
                return;

            slot.BindData(Data.RankTypes[index]);
        }

        /// <summary>
        /// Binds one scroll row; the row receives both the current rank type and its reward ID.
        /// </summary>
        private void ProviderData(UIRankAwardTemplate item, int index)
        {
            if (index >= mRankItemDatas.Count || index < 0)
                return;

            item.BindData(mRankType, mRankItemDatas[index]);
        }

        /// <summary>
        /// Arena types read the rank straight from ArenaMeta. Other types first try RankMeta's
        /// stored value and send a request only when none is available; the answer arrives through
        /// OnGetSelfRankSlot.
        /// </summary>
        private void ReqGetSelfRankSlot()
        {
            if (mRankType == 201 || mRankType == 202)
            {
                ShowSelfRank(G.Player.GetMeta<ArenaMeta>().ArenaRank);
                return;
            }

            if (G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mRankId, out int rank))
            {
                ShowSelfRank(rank);
                return;
            }

            G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mRankId);
        }

        /// <summary>
        /// Tab button widget whose normal and selected labels both show the rank config's
        /// RankRewardTab text.
        /// </summary>
        private class UIRankRewardTabSlotItem : UIWidget
        {
            public UIRankRewardTabSlotItem() { }
            /// <summary>
            /// This constructor attaches an existing GameObject; the parameterless one leaves it
            /// unset.
            /// </summary>
            public UIRankRewardTabSlotItem(GameObject go) { GameObject = go; }

            private GARBEZOText mGARBEZONormalText;
            public GARBEZOText GARBEZONormalText
            {
                get { return mGARBEZONormalText; }
            }

            private GARBEZOText mGARBEZOSelectText;
            public GARBEZOText GARBEZOSelectText
            {
                get { return mGARBEZOSelectText; }
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnAutoLoad()
            {
                mGARBEZONormalText = mGo.GetComponent<GARBEZOText>("Normal/Text");
                mGARBEZOSelectText = mGo.GetComponent<GARBEZOText>("Select/Text");
            }

            public void BindData(int rankType)
            {
                var rankCfg = GameCommon.Cfg.CRankCfg.I(rankType);
                mGARBEZONormalText.text = rankCfg.RankRewardTab;
                mGARBEZOSelectText.text = rankCfg.RankRewardTab;
            }
        }
    }
}
