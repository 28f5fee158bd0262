/*
 * Shows the GvG match schedule one stage at a time. On show, the window subscribes to stage tab
 * changes, asks for schedule data and shows the tabs preset to the current stage. The refresh
 * event for this activity copies the matched union ids and indexes the battle results by round,
 * then by left union id. A tab change runs ShowStageInfo, which builds the union pairs for that
 * stage, picks a countdown state and sets the child count. Each child row then looks up its
 * result, or gets a placeholder holding only the two union ids.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(1139014824)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildSchedule.prefab", "Window", UILabel.Window)]
    public class UIActvGuildSchedule : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;

        /// <summary>
        /// Round config ids in SortedIDs order; used both as the tab list and for finding the
        /// current stage.
        /// </summary>
        private List<int> mStageList = new List<int>();
        private List<long> mMatchUnionIds = new List<long>();
        /// <summary>
        /// Round id → left union id → battle result; if two results share a round and left union,
        /// the later one is kept.
        /// </summary>
        private Dictionary<int, Dictionary<long, GvGScheduleBattleResultInfo>> mScheduleBattleInfos
            = new Dictionary<int, Dictionary<long, GvGScheduleBattleResultInfo>>();

        // 这一阶段，我们要参与比赛的联盟ID
        private List<(long, long)> mScheduleUnionIDs = new List<(long, long)>();

        private StageTabs mStageTabs;

        protected GameObject mGoStageTabs;
        protected GARBEZOText mTextProcess;
        protected GARBEZOText mTextStart;
        protected GARBEZOText mTextOver;
        protected ChildGroupController mChildGroupContent;
        protected GameObject mBtnGroupRank;
        protected GameObject mBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Attaches the stage tab widget to its node; it raises OnStageTabsChange when the
            // stage changes.
            mStageTabs = (StageTabs) WidgetContainer.AddSingle<StageTabs>(mGoStageTabs);
            
            // The child group calls BindGuildContestVsData once for each child index up to the
            // count set in ShowStageInfo.
            mChildGroupContent.AddRefreshBarEvent<GuildContestVs>(BindGuildContestVsData);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Removing before adding keeps exactly one subscription however often the window is
            // shown; OnHidden removes it again.
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            mStageTabs.OnStageTabsChange += OnStageTabsChange;

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            
            // 刚打开界面需要主动获得下数据
            Logic.G.Player.GetMeta<ActivityMeta>().ReqPullGvGActivityScheduleInfos(mActivityId);
            
            // This runs before the response arrives; ShowStageInfo returns early while
            // mMatchUnionIds is empty.
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            // The tabs are hidden and unsubscribed so a hidden window receives no stage callbacks.
            mStageTabs.Hide();
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshGvGScheduleUI, OnRefreshGvGScheduleUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnStageTabsChange(int groupId, int index)
        {
            ShowStageInfo(groupId);
        }

        private void OnRefreshGvGScheduleUI(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            
            var activityItem = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityGvGData(mActivityId);

            mMatchUnionIds.Clear();
            mMatchUnionIds.AddRange(activityItem.matchUnionIDs);     
         
            mScheduleBattleInfos.Clear();
            foreach (var battleInfo in activityItem.scheduleBattleInfos)
            {
                var round = battleInfo.round;
                if (!mScheduleBattleInfos.TryGetValue(round, out var scheduleBattleInfo))
                {
                    scheduleBattleInfo = new Dictionary<long, GvGScheduleBattleResultInfo>();
                    mScheduleBattleInfos[round] = scheduleBattleInfo;
                }
                // Results are keyed by left union so BindGuildContestVsData can find a result from
                // a pair's first id.
                scheduleBattleInfo[battleInfo.leftUnionID] = battleInfo;
            }
            
            RefreshView();
        }

        private void RefreshView()
        {
            var activityItem = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem == null)
            {
                return;
            }
           
            mStageList.Clear();
            mStageList.AddRange(CGVGRoundTime.Instance.SortedIDs);

            // The value is a round id from mStageList, not a list position.
            var index = GetCurrentStage(activityItem.startTime);
            mStageTabs.IgnoreCheck = true;
            mStageTabs.Show(mActivityId, mActivityCfgId, index, mStageList, new Dictionary<int, long>());
        }

        private int GetCurrentStage(long startTime)
        {
            // Picks the first round whose battle end offset has not yet passed. Example:
            // BattleTime 0 and 3600, GVGBattleTime 1800 and timeDelta 2000; the first round ends
            // at 1800, the second at 5400, so the second round is chosen.
            var timeDelta = GameTime.Time - startTime;
            
            foreach (var battleTime in mStageList)
            {
                var roundTime = CGVGRoundTime.I(battleTime);
                if (timeDelta < roundTime.BattleTime + CConstCfg.Instance.GVGBattleTime)
                {
                    return battleTime;
                }
            }
            // When every round has ended, the last round is shown.
            return mStageList[^1];
        }

        private void ShowStageInfo(int stage)
        {
            // Timers are stopped first so a countdown from the previous stage cannot keep writing
            // to either text.
            UIHelper.StopTiming(mTextStart);
            UIHelper.StopTiming(mTextProcess);
            
            var activityItem = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // Without activity data or matched unions, the method stops after clearing the timers
            // and leaves the texts and child count unchanged.
            if (activityItem == null || mMatchUnionIds.Count == 0)
            {
                return;
            }
            
            mScheduleUnionIDs = GvGUtils.GetGvGMatchScheduleUnionIDs(mActivityCfgId, mMatchUnionIds, stage);
            var roundTime = CGVGRoundTime.I(stage);
            var startTime = activityItem.startTime + roundTime.BattleTime;
            var nowTime = GameTime.Time;
            // Example: startTime 1000 and GVGBattleTime 600. At 900 it counts down to 1000; at
            // 1300 it counts down to 1600; at 1700 it shows the over text.
            if (nowTime < startTime)
            {
                mTextStart.gameObject.SetActive(true);
                mTextProcess.gameObject.SetActive(false);
                mTextOver.gameObject.SetActive(false);
                UIHelper.StartTiming(mTextStart, startTime, "Text_GvG_ReadyTime");
            }
            else if (nowTime < startTime + CConstCfg.Instance.GVGBattleTime)
            {
                mTextStart.gameObject.SetActive(false);
                mTextProcess.gameObject.SetActive(true);
                mTextOver.gameObject.SetActive(false);
                UIHelper.StartTiming(mTextProcess, startTime + CConstCfg.Instance.GVGBattleTime, "Text_GvG_Progress");
            }
            else
            {
                mTextStart.gameObject.SetActive(false);
                mTextProcess.gameObject.SetActive(false);
                mTextOver.gameObject.SetActive(true);
            }
            
            // One child per union pair, each bound by its index into mScheduleUnionIDs.
            mChildGroupContent.RefreshChildCount(mScheduleUnionIDs.Count);
        }

        private void BindGuildContestVsData(int index, GuildContestVs model)
        {
            var guildVs = mScheduleUnionIDs[index];
            GvGScheduleBattleResultInfo scheduleBattleInfo = null;
            // GetValueOrDefault yields null for a round with no results, so ?. skips the lookup
            // and the result stays null.
            mScheduleBattleInfos.GetValueOrDefault(mStageTabs.Stage)?.TryGetValue(guildVs.Item1, out scheduleBattleInfo);
            if (scheduleBattleInfo == null)
            {
                // A match with no result still renders both unions through this placeholder.
                scheduleBattleInfo = new GvGScheduleBattleResultInfo()
                {
                    leftUnionID = guildVs.Item1,
                    rightUnionID = guildVs.Item2
                };
            }
            
            model.SetData(mActivityId, scheduleBattleInfo);
        }

        private void OnBtnGroupRankTrigger(GameObject go, PointerEventData data)
        {
            // Opens the rank window with this window's activity data.
            WndMgr.Show<UIActvGuildRank>(Data);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoStageTabs = GameObject.FindByFullPath("Root/Animation/StageTabs/StageTabs");
            mTextProcess = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Time/Text_Process");
            mTextStart = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Time/Text_Start");
            mTextOver = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Time/Text_Over");
            mChildGroupContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnGroupRank", OnBtnGroupRankTrigger, out mBtnGroupRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
