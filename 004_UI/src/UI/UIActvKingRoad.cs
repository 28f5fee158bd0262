/*
 * Shows a multi-stage score activity: a header with title, timer, hero, gift, property, daily gift
 * and rank widgets, plus a stage tab strip and a scrolling list of score tasks for the chosen
 * stage. OnLoad finds the nodes and creates the widgets. OnShown takes the activity ids from Data
 * and calls RefreshView, which fills the header and shows the tabs at the player's current stage.
 * A tab change sets mGroupId, and ShowStageInfo then fills the stage title, countdown, score and
 * rank and rebuilds mSubActivityDatas, which the loop list reads row by row. Event handlers drop
 * messages for other activity ids, and rank replies must also match mRankType.
 */
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Services.Effect;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1200100998)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvKingRoad.prefab", "Window", UILabel.Window)]
    public class UIActvKingRoad : UIBase<UIActivityData>
    {
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>(); // 排序后的任务列表

        /// <summary>
        /// Activity instance id taken from Data; every event handler compares against it so updates
        /// for other activities are dropped.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Config id used to look up the CActvOnline row and to compute stage end times.
        /// </summary>
        private int mActivityCfgId;
        /// <summary>
        /// CActvScoreMulti id of the selected stage tab, set only in OnStageTabsChange; stage info,
        /// task details and the rank window all read it.
        /// </summary>
        private int mGroupId;
        /// <summary>
        /// Rank id of the selected stage, set in ShowStageInfo; self-rank replies with another rank
        /// type are ignored.
        /// </summary>
        private int mRankType;
        private StageTabs mStageTabs;
        private EffectManager.EffectHandler mSpineHandler;
        /// <summary>
        /// Current-stage score seen by the last RefreshView, used to decide whether the rank must
        /// be fetched again.
        /// </summary>
        private long mOldScore;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        /// <summary>
        /// True while the activity is in its end-show state, in which the Animation node (stage
        /// title, tabs and list) is hidden.
        /// </summary>
        private bool mShowEnd;
        private DailyGift mDailyGift;
        private ActvRank mActvRank;

        protected GameObject mGoTabTemplate;
        protected GameObject mGoActvTaskTemplate;
        protected GameObject mGoStageTabs;
        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoAnimation;
        protected GameObject mGoHero;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvRank;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextHero;
        protected GARBEZOImage mGARBEZOImageImgHead;
        protected GARBEZOText mGARBEZOTextSatgeTitle;
        protected GARBEZOText mGARBEZOTextStageRank;
        protected GARBEZOText mGARBEZOTextStageScore;
        protected GARBEZOText mGARBEZOTextStageTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnInfo;
        protected GameObject mBtnTaskDetailInfo;
        protected GameObject mBtnHeroFrame;

        /// <summary>
        /// Node lookups must run first, because every widget below is created on a GameObject found
        /// by OnAutoLoad; each visible list row is filled through BindTaskUnitData.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoActvTaskTemplate, BindTaskUnitData, null);
            mStageTabs = WidgetContainer.AddSingle<StageTabs>(mGoStageTabs);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mActvRank = WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Removing before adding keeps a single subscription even if the window is shown again
            // without being hidden.
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            mStageTabs.OnStageTabsChange += OnStageTabsChange;
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Reset per showing, so a nonzero score on the first refresh always forces a server
            // rank request.
            mOldScore = 0;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mStageTabs.Hide();
            mActvRank.Hide();
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            // Timers are stopped so their countdown callbacks no longer write into a hidden
            // window.
            UIHelper.StopTiming(mGARBEZOTextTime);
            UIHelper.StopTiming(mGARBEZOTextStageTime);
            mSpineHandler.Release(true);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnUpdateActivityStage, OnUpdateActivityStage, this);
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Refill is passed as true, so the task list is rebuilt for the newly chosen stage rather
        /// than only redrawn.
        /// </summary>
        private void OnStageTabsChange(int groupId, int index)
        {
            mGroupId = groupId;
            ShowStageInfo(true);
        }

        private void OnUpdateActivityStage(long activityId, int stage)
        {
            if (activityId != mActivityId)
                return;
            RefreshView();
        }

        /// <summary>
        /// If the changed sub-activity belongs to the score group of the selected stage, only the
        /// stage panel is redrawn, without refill; anything else redraws the whole view.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;

            // Null when the sub-activity has no score-group config; comparing an int with null is
            // false, so that case falls through to RefreshView.
            int? scoreGroup = CActvScoreGroup.I(subActivityId)?.ScoreGroup;
            if (CActvScoreMulti.I(mGroupId).ScoreGroup == scoreGroup)
            {
                ShowStageInfo(false);
                return;
            }
            RefreshView();
        }

        private void RefreshView()
        {
            // The previous hero spine is released first, so repeated refreshes do not stack hero
            // models.
            mSpineHandler.Release(true);
            mUIBtnGift.ShowGift(mActivityId);
            mActvRank.ShowRank(mActivityId, OnBtnBtnRankTrigger);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime, null, null, null, null, null);

            var onlineCfg = CActvOnline.I(mActivityCfgId);
            if (onlineCfg.Hero > 0)
            {
                UIHelper.SetHeroBasicInfo(onlineCfg.Hero, mGARBEZOTextHero, false, mGARBEZOImageImgHead, null, null, false, null, null);
                mSpineHandler = UIHelper.CreateHeroSpine(onlineCfg.Hero, mGoRole, null);
            }
            mGoHero.SetActive(onlineCfg.Hero > 0);

            mShowEnd = G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            mGoAnimation.SetActive(!mShowEnd);
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Down);

            int stage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityId);
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // Progress of the current stage, or 0 when there is no activity data or no entry for
            // that stage.
            long score = activityData?.stageItems.GetValueOrDefault(stage)?.progress ?? 0;
            // Only a changed score forces a server rank request here, e.g. old 0 and new 1500
            // requests, while 1500 and 1500 does not.
            if (score != mOldScore)
            {
                ReqGetSelfRankSlot(true);
            }
            mOldScore = score;
            // The stage panel below the tabs is filled only by ShowStageInfo, reached through tab
            // changes and sub-activity refreshes.
            mStageTabs.Show(mActivityId, mActivityCfgId, stage, true, true);
        }

        private void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            // Indexes outside the current task list leave the row untouched instead of throwing.
            if (index < 0 || index >= mSubActivityDatas.Count)
                return;
            unit.BindData(mSubActivityDatas[index]);
        }

        /// <summary>
        /// Returns without any change when the selected group id has no CActvScoreMulti row.
        /// </summary>
        private void ShowStageInfo(bool refill = false)
        {
            var stageCfg = CActvScoreMulti.I(mGroupId);
            if (stageCfg == null)
                return;

            int stage = stageCfg.Stage;
            // The format gets the stage number and the localized stage name.
            mGARBEZOTextSatgeTitle.text = LocalizationMgr.Format("Text_Actv_Stage_Name", new object[] { stageCfg.Stage, LocalizationMgr.Get(stageCfg.StageName) });
            mRankType = stageCfg.RankID;
            ShowStageTime(stage);

            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // The rank is forced from the server only when the viewed stage is the activity's
            // current stage; for other stages a rank cached in RankMeta is shown when it exists.
            ReqGetSelfRankSlot(activityData != null && activityData.stage == stage);
            long score = activityData?.stageItems.GetValueOrDefault(stage)?.progress ?? 0;
            mGARBEZOTextStageScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", new object[] { UIHelper.ThreeDigitsCommaSeparated(score) });

            // The list is rebuilt and totalCount set before RefreshCells, so rows bind against the
            // new data and count.
            CalcSubActivityData(stage);
            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells(refill);
        }

        /// <summary>
        /// Past stages show the state-1 text; the current stage counts down to its own end; a later
        /// stage counts down to the end of the stage before it. E.g. current 2 and viewing 3 counts
        /// to stage 2's end, and when any countdown finishes the text switches to the state-1 key.
        /// </summary>
        private void ShowStageTime(int stage)
        {
            int curStage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityId);
            // Stops the countdown of a previously viewed tab before a new one may start.
            UIHelper.StopTiming(mGARBEZOTextStageTime);
            if (curStage > stage)
            {
                mGARBEZOTextStageTime.text = "Text_Actv_Stage_State_1";
                return;
            }

            if (curStage == stage)
            {
                long endTime = GetStageEndTime(stage);
                UIHelper.StartTiming(mGARBEZOTextStageTime, endTime, "Text_Actv_Stage_State_2", null, true, () =>
                {
                    mGARBEZOTextStageTime.text = "Text_Actv_Stage_State_1";
                }, null, false, 1f, null, 1L);
                return;
            }

            long stageEndTime = GetStageEndTime(stage - 1);
            UIHelper.StartTiming(mGARBEZOTextStageTime, stageEndTime, "Text_Actv_Stage_State_3", null, true, () =>
            {
                mGARBEZOTextStageTime.text = "Text_Actv_Stage_State_1";
            }, null, false, 1f, null, 1L);
        }

        /// <summary>
        /// Maps content id to the stage's config id, then to its score group, then to that group's
        /// sub-activity ids. The list stays empty when there is no activity data or the content id
        /// has no stage map. Unreceived tasks come first in ascending AimScore, then received ones
        /// in ascending AimScore; e.g. aims 100 (received), 300 and 200 give 200, 300, 100.
        /// </summary>
        private void CalcSubActivityData(int stage)
        {
            mSubActivityDatas.Clear();
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityData == null)
                return;

            int contentId = CActvOnline.I(mActivityCfgId).ContentID;
            if (!CActvScoreMulti.Instance.MultiActvScoreStageInfos.TryGetValue(contentId, out var stageInfos))
                return;

            var stageItem = activityData.stageItems.GetValueOrDefault(stage);
            var stageCfg = CActvScoreMulti.I(stageInfos.Sid2IDs[stage]);
            var subActivityIds = CActvScoreGroup.Instance.ContentIndexIds[stageCfg.ScoreGroup];

            // The pooled temporary list goes back to the pool when the using block ends.
            using (ListPool<UISubActivityData>.Get(out var receivedList))
            {
                foreach (int subActivityId in subActivityIds.Vals)
                {
                    bool finished = false;
                    bool received = false;
                    // A task with no entry in finishSubItems counts as neither finished nor
                    // received.
                    if (stageItem != null && stageItem.finishSubItems.TryGetValue(subActivityId, out var subItem))
                    {
                        finished = subItem.finished;
                        received = subItem.received;
                    }
                    // Every task gets the stage's total progress, measured against its own
                    // AimScore as TotalProgress.
                    long progress = stageItem?.progress ?? 0;
                    var groupCfg = CActvScoreGroup.I(subActivityId);
                    var data = new UISubActivityData
                    {
                        ActivityId = mActivityId,
                        SubActivityId = subActivityId,
                        Finished = finished,
                        Received = received,
                        Rewards = new List<int> { groupCfg.Reward },
                        Progress = progress,
                        TotalProgress = groupCfg.AimScore,
                        Stage = stage
                    };
                    if (received)
                        receivedList.Add(data);
                    else
                        mSubActivityDatas.Add(data);
                }

                mSubActivityDatas.Sort((a, b) => CActvScoreGroup.I(a.SubActivityId).AimScore.CompareTo(CActvScoreGroup.I(b.SubActivityId).AimScore));
                receivedList.Sort((a, b) => CActvScoreGroup.I(a.SubActivityId).AimScore.CompareTo(CActvScoreGroup.I(b.SubActivityId).AimScore));
                mSubActivityDatas.AddRange(receivedList);
            }
        }

        /// <summary>
        /// The end time comes from the activity's start time and config; ShowStageTime passes stage
        /// - 1 to get the time a later stage opens.
        /// </summary>
        private long GetStageEndTime(int stageId)
        {
            long startTime = G.Player.GetMeta<ActivityMeta>().GetActivityStartTime(mActivityId);
            return ActivityUtils.GetActvScoreStageEndTime(mActivityCfgId, startTime, stageId);
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// Opens the rank window for this activity with the selected stage group id as its
        /// argument.
        /// </summary>
        private void OnBtnBtnRankTrigger(int rankType)
        {
            UIHelper.ShowActivityRank(mActivityId, new object[] { mGroupId });
        }

        private void OnBtnTaskDetailInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityScoreTask(CActvScoreMulti.I(mGroupId).TaskID);
        }

        private void OnBtnHeroFrameTrigger(GameObject go, PointerEventData data)
        {
            var onlineCfg = CActvOnline.I(mActivityCfgId);
            if (onlineCfg.Hero > 0)
            {
                UIHelper.ShowHeroPreview(onlineCfg.Hero, 0, false);
            }
        }

        private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            // Replies without a key, or for another activity or rank type, leave the rank text as
            // it is.
            if (ack.key == null)
                return;
            if (ack.key.ID != mActivityId || ack.key.rankType != mRankType)
                return;

            // A reply with no slot data is shown as rank -1.
            int rank = ack.selfRankSlotItemData?.rank ?? -1;
            ShowSelfRank(rank);
        }

        private void ShowSelfRank(int rank)
        {
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextStageRank);
        }

        /// <summary>
        /// On any rank list reply, the rank cached for the current rank type is shown; nothing
        /// changes when the cache holds none.
        /// </summary>
        private void OnPullRankList(PullRankListAck ack)
        {
            if (G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
            }
        }

        /// <summary>
        /// Without force, a rank cached in RankMeta is shown at once and no request is sent; with
        /// force, or with no cache, a request goes out and its reply comes back through
        /// OnGetSelfRankSlot.
        /// </summary>
        private void ReqGetSelfRankSlot(bool force = false)
        {
            if (!force && G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
                return;
            }
            G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mActivityId, 0, 0);
        }

        /// <summary>
        /// The paths must match the prefab's hierarchy; each AddListener call hooks a click handler
        /// and returns the clicked node through its out parameter.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTabTemplate = GameObject.FindByFullPath("Root/Animation/StageTabs/tabTemplate");
            mGoActvTaskTemplate = GameObject.FindByFullPath("Root/Animation/List/View/ActvTaskTemplate");
            mGoStageTabs = GameObject.FindByFullPath("Root/Animation/StageTabs");
            mGoRole = GameObject.FindByFullPath("Root/Role");
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Top/UIBtnProperty");
            mGoAnimation = GameObject.FindByFullPath("Root/Animation");
            mGoHero = GameObject.FindByFullPath("Root/Top/Hero");
            mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
            mGoActvRank = GameObject.FindByFullPath("Root/Top/ActvRank");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
            mGARBEZOTextHero = GameObject.GetComponent<GARBEZOText>("Root/Top/Hero/txt");
            mGARBEZOImageImgHead = GameObject.GetComponent<GARBEZOImage>("Root/Top/Hero/HeroFrame/Img_head");
            mGARBEZOTextSatgeTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/txt_title");
            mGARBEZOTextStageRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/txt_rank");
            mGARBEZOTextStageScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/txt_score");
            mGARBEZOTextStageTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/txt_time");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/List");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            // mBtnInfo is also passed to SetActivityBaseInfo in RefreshView.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Title/btn_info", OnBtnTaskDetailInfoTrigger, out mBtnTaskDetailInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Top/Hero/HeroFrame", OnBtnHeroFrameTrigger, out mBtnHeroFrame);
        }

        /// <summary>
        /// Tab slot widget on the tab template node; on load it finds the texts under its close,
        /// open and lock state children and exposes them through read-only properties.
        /// </summary>
        [UINodeDescribe(typeof(UIActvKingRoad), "Root/Animation/StageTabs/tabTemplate")]
        private class UIActvKingRoadTabSlotItem : UIWidget
        {
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private GARBEZOText mGARBEZOCloseText;
            private GARBEZOText mGARBEZOOpenText;
            private GARBEZOText mGARBEZOStateText;
            public GARBEZOText GARBEZOCloseText { get { return mGARBEZOCloseText; } }
            public GARBEZOText GARBEZOOpenText { get { return mGARBEZOOpenText; } }
            public GARBEZOText GARBEZOStateText { get { return mGARBEZOStateText; } }

            public UIActvKingRoadTabSlotItem() { }
            /// <summary>
            /// Binds the widget to an existing GameObject at construction.
            /// </summary>
            public UIActvKingRoadTabSlotItem(GameObject go) { GameObject = go; }

            private void OnAutoLoad()
            {
                mGARBEZOCloseText = mGo.GetComponent<GARBEZOText>("State_Close/Text");
                mGARBEZOOpenText = mGo.GetComponent<GARBEZOText>("State_Open/Text");
                mGARBEZOStateText = mGo.GetComponent<GARBEZOText>("State_Lock/Text");
            }
        }
    }
}
