/*
 * Shows a daily ranking activity window as a looping vertical list: cell 0 is a header with
 * activity info, score tasks, reward chests and a progress slider, and each later cell is one
 * ranked player. On show, the window reads the activity by id. Without a rank type it hides the
 * list and shows an empty panel with a countdown; with one, it asks the activity meta to pull rank
 * players. The pulled list arrives through the DailyRankUpdatePlayerInfos event, where it is
 * filtered, patched with the local player's current score, sorted and given to the scroll rect.
 * Score events refresh the header, the chests and the list, and scrolling toggles a "my rank"
 * shortcut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Window driven by UIActivityData; OnShown copies its ActivityId and CfgId into the fields
    /// below, and every event handler compares incoming ids with them.
    /// </summary>
    [Identifier(197021730)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDailyRank.prefab", "Window")]
    public class UIActvDailyRank : UIBase<UIActivityData>
    {
        /// <summary>
        /// Activity id copied from Data in OnShown; score events for other activities are ignored
        /// by comparing against it.
        /// </summary>
        private long mActivityId = 0;
        private int mActivityCfgId = 0;

        private int mContentID = 0;

        /// <summary>
        /// Filtered and sorted rank rows. Scroll cell i (i &gt;= 1) shows element i - 1, and
        /// element 0 holds the top score, which every row's slider uses as its maximum.
        /// </summary>
        private List<ActivityDailyRankPlayerInfo> mPlayerInfos = new List<ActivityDailyRankPlayerInfo>();
        /// <summary>
        /// Zero-based position of the local player in mPlayerInfos after the last sort, or -1 when
        /// absent; it drives the "my rank" text and shortcut.
        /// </summary>
        private int mPlayerIndex = 0;

        /// <summary>
        /// Last positive rank type read from the activity; it is passed to every row as the rank
        /// config id for the reward-bracket lookup, and it keeps its old value when the activity
        /// reports zero.
        /// </summary>
        private int mRankType = 0;

        /// <summary>
        /// "My rank" bar. It is hidden in OnShown and later shown only by RefreshMyRank, when the
        /// player's row lies outside the visible cells.
        /// </summary>
        protected GameObject mGoMyRank;
        protected GameObject mGoUIRankTemplate;
        protected GameObject mGoRankEmpty;
        protected GameObject mGoSpDi;
        /// <summary>
        /// RefreshView keeps exactly one of this list root and mGoRankEmpty active, depending on
        /// whether a rank type is set.
        /// </summary>
        protected GameObject mGoScrollRect;
        protected GARBEZOText mGARBEZOTextTxt;
        protected GARBEZOText mGARBEZOTextEmptyTitle;
        protected GARBEZOText mGARBEZOTextEmptyDesc;
        protected GARBEZOText mGARBEZOTextEmptyTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected GameObject mBtnMyRank;

        /// <summary>
        /// Header cell placed at scroll index 0. The loop scroll factory creates it from mGoSpDi,
        /// and BindTopData feeds it the window's activity data.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDailyRank), "Root/ScrollRect/viewport/Animation/sp_top")]
        class TopItem : UIWidget
        {
            private long mActivityId;
            private int mActivityCfgId;

            private UIBtnGift mUIBtnGift;
            private UIBtnProperty mUIBtnProperty;
            private DailyGift mDailyGift;
            private UIActivityData mData;

            /// <summary>
            /// One widget per chest node Box1..Box3 under Reward, built in OnLoad;
            /// RefreshRankInfoView addresses them by position in the stage reward id list.
            /// </summary>
            private List<UIActvDailyRank.ClassBoxItem> mBoxItems = new List<UIActvDailyRank.ClassBoxItem>();
            /// <summary>
            /// Task ids of the current rank config, one score-group child per id;
            /// BindScoreGroupData reads them by child index.
            /// </summary>
            private List<int> mTaskIDs = new List<int>();
            private int mRankType = 0;

            /// <summary>
            /// Number of chest nodes looked up. Because chests are indexed by reward id position,
            /// the stage reward id list must hold at most this many ids.
            /// </summary>
            private const int REWARD_NUM = 3;

            private GameObject mGoTime;
            private GameObject mGoUIBtnGift;
            private GameObject mGoUIBtnProperty;
            private GameObject mGoDailyGift;
            private GameObject mGoReward;
            private GameObject mGoBox1;
            private GameObject mGoScoreGroupTemplate;
            private GameObject mGoTop;
            private GameObject mGoScoreGroupTempateList;
            private GameObject mGoItem;
            private GARBEZOImage mGARBEZOImageBG;
            private Utils.EffectDisplay mEffectDisplayRole;
            private Slider mSliderSlider;
            private GARBEZOText mGARBEZOTextTxtTitle;
            private GARBEZOText mGARBEZOTextTxtStageName;
            private GARBEZOText mGARBEZOTextTxtDesc;
            private GARBEZOText mGARBEZOTextTimeTxt;
            private GARBEZOText mGARBEZOTextTxtNum;
            private GARBEZOText mGARBEZOTextTime;
            private ChildGroupController mChildGroupControllerScoreGroupTempateList;
            private GameObject mBtnInfo;
            private GameObject mBtnBtnCalender;

            public TopItem()
            {
            }

            /// <summary>
            /// Wraps an existing node directly; OnLoad uses this form for the chest nodes it finds
            /// by path.
            /// </summary>
            public TopItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoTime => mGoTime;
            public GameObject GoUIBtnGift => mGoUIBtnGift;
            public GameObject GoUIBtnProperty => mGoUIBtnProperty;
            public GameObject GoDailyGift => mGoDailyGift;
            public GameObject GoReward => mGoReward;
            public GameObject GoBox1 => mGoBox1;
            public GameObject GoScoreGroupTemplate => mGoScoreGroupTemplate;
            public GameObject GoTop => mGoTop;
            public GameObject GoScoreGroupTempateList => mGoScoreGroupTempateList;
            public GameObject GoItem => mGoItem;
            public GARBEZOImage GARBEZOImageBG => mGARBEZOImageBG;
            public Utils.EffectDisplay EffectDisplayRole => mEffectDisplayRole;
            public Slider SliderSlider => mSliderSlider;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;
            public GARBEZOText GARBEZOTextTxtStageName => mGARBEZOTextTxtStageName;
            public GARBEZOText GARBEZOTextTxtDesc => mGARBEZOTextTxtDesc;
            public GARBEZOText GARBEZOTextTimeTxt => mGARBEZOTextTimeTxt;
            public GARBEZOText GARBEZOTextTxtNum => mGARBEZOTextTxtNum;
            public GARBEZOText GARBEZOTextTime => mGARBEZOTextTime;
            public ChildGroupController ChildGroupControllerScoreGroupTempateList => mChildGroupControllerScoreGroupTempateList;
            public GameObject BtnInfo => mBtnInfo;
            public GameObject BtnBtnCalender => mBtnBtnCalender;

            /// <summary>
            /// Node lookup must run first, since the sub-widgets and the child group controller
            /// below are built from the fields it fills.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
                mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
                mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);

                // The controller calls BindScoreGroupData once per child with the child's index,
                // after RefreshChildCount sets how many children exist.
                mChildGroupControllerScoreGroupTempateList.AddRefreshBarEvent<ScoreGroupTemplate>(BindScoreGroupData);

                // Finds Reward/Box1..Box3 in order, so list position 0 is Box1; mGoBox1 refers to
                // the same node as the first entry.
                for (int i = 1; i <= REWARD_NUM; i++)
                {
                    var boxItem = mGoReward.FindByFullPath($"Box{i}");
                    mBoxItems.Add(new ClassBoxItem(boxItem));
                }
            }

            /// <summary>
            /// A score change for this activity redraws the score text, slider, tasks and chest
            /// layout through RefreshRankInfoView.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                GameEvent.EventMgr.I.RegisterEvent<long, long, long>(
                    GameEvent.TEventType.OnUpdateActivityProgressScore,
                    OnUpdateActivityProgressScore,
                    this
                );
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // Removes every handler this widget registered with the event manager as owner.
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Chests are hidden before the base hide; RefreshView shows them again only when
            /// activity data exists.
            /// </summary>
            protected override void OnHide()
            {
                foreach (var boxItem in mBoxItems)
                {
                    boxItem.Hide();
                }

                base.OnHide();
            }

            /// <summary>
            /// Called from BindTopData whenever cell 0 is bound. It activates the header if needed,
            /// caches the ids, then redraws everything.
            /// </summary>
            public void BindData(UIActivityData data)
            {
                if (!IsActive)
                {
                    Show();
                }

                mData = data;
                mActivityId = mData.ActivityId;
                mActivityCfgId = mData.CfgId;
                
                RefreshView();
            }

            /// <summary>
            /// Base info, gift, daily gift and property buttons are set from the id alone. The
            /// chests and the rank section need the activity record, so when it is missing the
            /// chests stay hidden and the rank section is left as it was.
            /// </summary>
            private void RefreshView()
            {
                UIHelper.SetActivityBaseInfo(
                    mActivityId,
                    mGARBEZOTextTxtTitle,
                    mGARBEZOTextTxtDesc,
                    mGARBEZOTextTimeTxt,
                    mGARBEZOImageBG,
                    mBtnInfo,
                    effectDisplay: mEffectDisplayRole,
                    goTime: mGoTime
                );

                mUIBtnGift.ShowGift(mActivityId);
                mDailyGift.Show(mActivityId);
                mUIBtnProperty.ShowProperty(mActivityId);

                ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityData == null)
                {
                    return;
                }

                foreach (var boxItem in mBoxItems)
                {
                    boxItem.Show();
                }
                
                RefreshRankInfoView();
            }

            /// <summary>
            /// Same event the window and each chest listen to; here only the header's rank section
            /// is redrawn.
            /// </summary>
            private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
            {
                if (activityId != mActivityId)
                {
                    return;
                }
                
                RefreshRankInfoView();
            }

            /// <summary>
            /// Redraws the rank section: rank config, task list, refresh countdown, score, stage
            /// name, chests and slider. Each missing piece of data ends the method early, leaving
            /// the later parts unchanged.
            /// </summary>
            private void RefreshRankInfoView()
            {
                ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityData == null)
                {
                    return;
                }

                // A missing dailyRankData becomes 0; if no config exists for that value the method
                // returns before touching anything.
                mRankType = activityData.dailyRankData?.rankType ?? 0;

                CActvDailyRankCfg cActvDailyRankCfg = CActvDailyRank.I(mRankType);
                if (cActvDailyRankCfg == null)
                {
                    return;
                }

                mTaskIDs.Clear();
                mTaskIDs.AddRange(cActvDailyRankCfg.TaskID);
                // Child count follows the task count, e.g. 4 task ids give 4 rows bound through
                // BindScoreGroupData.
                mChildGroupControllerScoreGroupTempateList.RefreshChildCount(mTaskIDs.Count);

                // The countdown runs to the next rank refresh, computed from the activity start;
                // when it ends, UpdateRankStep asks the server for fresh rank players.
                long nextRefreshRankTime = ActivityHotfixUtils.GetNextRefreshRankTime(activityData.startTime);
                UIHelper.StartTiming(
                    mGARBEZOTextTime,
                    nextRefreshRankTime,
                    "Text_Actv_Time",
                    onEnd: UpdateRankStep
                );

                mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(activityData.progressScore);

                mGARBEZOTextTxtStageName.text = cActvDailyRankCfg.Name;

                // StageReward names a group of reward ids; an unknown group leaves the chests and
                // slider as they were.
                if (!CActvDailyRankReward.Instance.ScoreGroup2IDs.TryGetValue(cActvDailyRankCfg.StageReward, out CListInt32InnerMessage ids))
                {
                    return;
                }
                
                // The last id's AimScore is taken as the bar maximum, e.g. aims 100, 300 and 600
                // give maxScore 600; a missing config gives 0.
                CActvDailyRankRewardCfg cActvDailyRankRewardCfg2 = CActvDailyRankReward.I(ids.Vals.LastOrDefault());
                int maxScore = cActvDailyRankRewardCfg2?.AimScore ?? 0;
                
                List<long> scores = new List<long>();
                List<GameObject> goBoxItems = new List<GameObject>();

                // Chest i is bound to reward id i, and its aim score and node are collected in the
                // same order for the layout call below.
                for (int i = 0; i < ids.Vals.Count; i++)
                {
                    mBoxItems[i].BindData(mActivityId, ids.Vals[i]);

                    CActvDailyRankRewardCfg cActvDailyRankRewardCfg = CActvDailyRankReward.I(ids.Vals[i]);
                    int score = cActvDailyRankRewardCfg?.AimScore ?? 0;

                    scores.Add(score);
                    goBoxItems.Add(mBoxItems[i].GameObject);
                }

                // Hands the aim scores, the maximum and the matching chest nodes, index-aligned,
                // to UIHelper.UpdateChildrenPosX.
                UIHelper.UpdateChildrenPosX(mGoReward.transform, maxScore, scores, goBoxItems);

                // The fill is progress over maximum, e.g. 450 of 600 gives 0.75; a zero maximum
                // skips the division and empties the slider.
                if (maxScore > 0)
                {
                    mSliderSlider.value = activityData.progressScore * 1f / maxScore;
                    return;
                }
                
                mSliderSlider.value = 0f;
            }

            /// <summary>
            /// Countdown end handler: requests rank players again, and the reply comes back through
            /// the window's DailyRankUpdatePlayerInfos handler.
            /// </summary>
            private void UpdateRankStep()
            {
                G.Player.GetMeta<ActivityMeta>().ReqPullServerActivityDailyRankPlayerInfos(mActivityId);
            }

            /// <summary>
            /// Out-of-range indexes are ignored, so a child without a task id keeps whatever it
            /// showed before.
            /// </summary>
            private void BindScoreGroupData(int index, ScoreGroupTemplate scoreGroupTemplate)
            {
                if (index < 0 || index >= mTaskIDs.Count)
                {
                    return;
                }

                scoreGroupTemplate.BindData(mTaskIDs[index]);
            }

            private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowActivityRuleInfo(mActivityCfgId);
            }

            /// <summary>
            /// Opens the calendar popup with the same activity data the header was bound to.
            /// </summary>
            private void OnBtnBtnCalenderTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIActvCalenderPopup>(mData);
            }

            /// <summary>
            /// Paths are relative to the header node; the info and calendar nodes also get their
            /// click handlers here.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoTime = mGo.FindByFullPath("Top/Time");
                mGoUIBtnGift = mGo.FindByFullPath("Top/UIBtnGift");
                mGoUIBtnProperty = mGo.FindByFullPath("Top/UIBtnProperty");
                mGoDailyGift = mGo.FindByFullPath("Top/DailyGift");
                mGoReward = mGo.FindByFullPath("StageReward/Reward");
                mGoBox1 = mGo.FindByFullPath("StageReward/Reward/Box1");
                mGoScoreGroupTemplate = mGo.FindByFullPath("ScoreGroupTemplate");
                mGoTop = mGo.FindByFullPath("Top");
                mGoScoreGroupTempateList = mGo.FindByFullPath("ScoreGroupTempateList");
                mGoItem = mGo.FindByFullPath("ScoreGroupTemplate/Item");
                mGARBEZOImageBG = mGo.GetComponent<GARBEZOImage>("BG");
                mEffectDisplayRole = mGo.GetComponent<Utils.EffectDisplay>("mask/Role");
                mSliderSlider = mGo.GetComponent<Slider>("StageReward/Slider");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Top/txt_title");
                mGARBEZOTextTxtStageName = mGo.GetComponent<GARBEZOText>("Top/txt_stage_name");
                mGARBEZOTextTxtDesc = mGo.GetComponent<GARBEZOText>("Top/txt_desc");
                mGARBEZOTextTimeTxt = mGo.GetComponent<GARBEZOText>("Top/Time/txt");
                mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("StageReward/Score/txt_num");
                mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("StageReward/Time/txt");
                mChildGroupControllerScoreGroupTempateList = mGo.GetComponent<ChildGroupController>("ScoreGroupTempateList");
                mBtnInfo = mGo.FindByFullPath("Top/Info");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnInfo, OnBtnInfoTrigger, false);
                mBtnBtnCalender = mGo.FindByFullPath("Top/BtnCalender");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnCalender, OnBtnBtnCalenderTrigger, false);
            }
        }

        /// <summary>
        /// One stage reward chest. It shows value and aim score and switches between effect, closed
        /// and open states; a click claims the reward or shows its contents.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDailyRank), "Root/ScrollRect/viewport/Animation/sp_top/StageReward/Reward/Box1")]
        class ClassBoxItem : UIWidget
        {
            private long mActivityId;
            private int mSubActivityId;
            /// <summary>
            /// Claim flags cached by the last RefreshView; the click handler decides from these
            /// cached values, not from fresh data.
            /// </summary>
            private bool mFinished;
            private bool mReceived;

            private GameObject mGoEffectroot;
            private GameObject mGoBoxClose;
            private GameObject mGoBoxOpen;
            private GARBEZOText mGARBEZOTextTxtNum;
            private GARBEZOText mGARBEZOTextTxt;

            public ClassBoxItem()
            {
            }

            public ClassBoxItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoEffectroot => mGoEffectroot;
            public GameObject GoBoxClose => mGoBoxClose;
            public GameObject GoBoxOpen => mGoBoxOpen;
            public GARBEZOText GARBEZOTextTxtNum => mGARBEZOTextTxtNum;
            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                GameEvent.EventMgr.I.RegisterEvent<long, int>(
                    GameEvent.TEventType.OnRefreshSubActivityUI,
                    OnRefreshSubActivityUI,
                    this
                );
                
                GameEvent.EventMgr.I.RegisterEvent<long, long, long>(
                    GameEvent.TEventType.OnUpdateActivityProgressScore,
                    OnUpdateActivityProgressScore,
                    this
                );
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Called by the header for each reward id position; the binding is redrawn at once.
            /// </summary>
            public void BindData(long activityId, int subActivityId)
            {
                mActivityId = activityId;
                mSubActivityId = subActivityId;
                
                RefreshView();
            }

            /// <summary>
            /// Redraws only when both the activity and this chest's reward id match, so a refresh
            /// aimed at another chest leaves this one alone.
            /// </summary>
            private void OnRefreshSubActivityUI(long activityId, int subActivityId)
            {
                if (activityId != mActivityId || mSubActivityId != subActivityId)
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
            /// Reads the activity record and the reward config; without either, the texts and state
            /// nodes keep their previous content.
            /// </summary>
            private void RefreshView()
            {
                ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityData == null)
                {
                    return;
                }
                
                var cfg = CActvDailyRankReward.I(mSubActivityId);
                if (cfg == null)
                {
                    return;
                }

                mGARBEZOTextTxt.text = UIHelper.ThreeDigitsCommaSeparated(cfg.Value);
                mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(cfg.AimScore);

                // Reset first so that a reward id missing from finishSubItems shows as not
                // finished and not received.
                mFinished = false;
                mReceived = false;
                if (activityData.finishSubItems.TryGetValue(mSubActivityId, out ActivitySubItem subActivityData))
                {
                    mFinished = subActivityData.finished;
                    mReceived = subActivityData.received;
                }
                
                // State table: not finished gives a closed box; finished but not received gives
                // the closed box plus effect; finished and received gives only the open box.
                // Exactly one of closed and open is active in every case.
                mGoEffectroot.SetActive(mFinished && !mReceived);
                mGoBoxClose.SetActive(!mFinished || !mReceived);
                mGoBoxOpen.SetActive(mFinished && mReceived);
            }

            /// <summary>
            /// A claimable chest (finished, not received) sends a claim request; any other state,
            /// including already received, shows a bubble with the reward contents.
            /// </summary>
            private void OnBtnBoxTrigger(GameObject go, PointerEventData data)
            {
                ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityData == null)
                {
                    return;
                }

                if (mFinished && !mReceived)
                {
                    // A non-success code pops an error tip; on success this method changes nothing
                    // and leaves the redraw to later events.
                    ErrorCode errorCode = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, mSubActivityId);
                    if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                    {
                        UIHelper.PopErrCodeTips(errorCode);
                    }
                    return;
                }
                
                var cfg = CActvDailyRankReward.I(mSubActivityId);
                if (cfg == null)
                {
                    return;
                }
                
                // Bubble anchored at the clicked chest's RectTransform with a downward arrow,
                // listing the config's Reward.
                WndMgr.Show<UIBubbleTip>(new BubbleTipData
                {
                    title = "",
                    arrowDir = ArrowDir.Down,
                    rectTransform = go.transform as RectTransform,
                    rewardID = cfg.Reward,
                });
            }

            private void OnAutoLoad()
            {
                mGoEffectroot = mGo.FindByFullPath("effectroot");
                mGoBoxClose = mGo.FindByFullPath("box_close");
                mGoBoxOpen = mGo.FindByFullPath("box_open");
                mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("txt_num");
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Value/txt");
                // The whole chest node is the click target, not a child button.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, OnBtnBoxTrigger, false);
            }
        }

        /// <summary>
        /// One score task row: task description, score gain and a go button that jumps to where the
        /// task is done.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDailyRank), "Root/ScrollRect/viewport/Animation/sp_top/ScoreGroupTemplate/Item")]
        class ScoreGroupTemplate : UIWidget
        {
            int mTaskType = 0;
            int mTaskID;

            private GARBEZOText mGARBEZOTextTxtTask;
            private GARBEZOText mGARBEZOTextTxtScore;
            private GameObject mBtnBtnGo;

            public ScoreGroupTemplate()
            {
            }

            public ScoreGroupTemplate(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText GARBEZOTextTxtTask => mGARBEZOTextTxtTask;
            public GARBEZOText GARBEZOTextTxtScore => mGARBEZOTextTxtScore;
            public GameObject BtnBtnGo => mBtnBtnGo;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The task config is read without a null check, so every id in the rank config's
            /// TaskID list is expected to exist in CActvScoreTask.
            /// </summary>
            public void BindData(int taskID)
            {
                if (!IsActive)
                {
                    Show();
                }

                mTaskID = taskID;

                var taskCfg = CActvScoreTask.I(taskID);
                bool canJump = UIHelper.CheckTaskJump(taskCfg);

                // The go button appears only when UIHelper.CheckTaskJump accepts the config.
                mBtnBtnGo.SetActive(canJump);
                mGARBEZOTextTxtTask.text = taskCfg.TaskDesc;
                // Hidden tasks show an empty score; others show the score prefixed with "+".
                mGARBEZOTextTxtScore.text = taskCfg.IsHide ? string.Empty : "+" + UIHelper.ThreeDigitsCommaSeparated(taskCfg.Score);
            }

            /// <summary>
            /// Reads the config again by the stored id; a TaskType of 0 does nothing, and any other
            /// value is passed with Parameter1 to the function jump module.
            /// </summary>
            private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                var taskCfg = CActvScoreTask.I(mTaskID);
                if (taskCfg.TaskType == 0)
                {
                    return;
                }
                
                GameApp.I.GetModule<FunctionJump>().TaskJump(taskCfg.TaskType, taskCfg.Parameter1);
            }

            private void OnAutoLoad()
            {
                mGARBEZOTextTxtTask = mGo.GetComponent<GARBEZOText>("txt_task");
                mGARBEZOTextTxtScore = mGo.GetComponent<GARBEZOText>("txt_score");
                mBtnBtnGo = mGo.FindByFullPath("btn_go");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnGo, OnBtnBtnGoTrigger, false);
            }
        }
        
        /// <summary>
        /// One ranked player row: avatar, name, rank badge or number, score with progress against
        /// the leader, and a reward button for the player's rank bracket.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDailyRank), "Root/ScrollRect/viewport/Animation/UIRankTemplate")]
        class UIRankTemplate : UIWidget
        {
            private UIPlayerAvatar mPlayerAvatar;
            /// <summary>
            /// Kept so that an avatar click can open the right player's info.
            /// </summary>
            private ActivityDailyRankPlayerInfo mPlayerInfo;
            private int mRankCfgId;
            /// <summary>
            /// Reward id of the bracket covering this row's rank, or 0. It is reset at every bind
            /// so a row bound again does not keep an earlier reward.
            /// </summary>
            private int mRewardId;

            private GameObject mGoPlayerHead;
            private GameObject mGoRank1;
            private GameObject mGoRank2;
            private GameObject mGoRank3;
            private Slider mSliderSliderProgress;
            private GARBEZOText mGARBEZOTextScore;
            private GARBEZOText mGARBEZOTextTxtName;
            private GARBEZOText mGARBEZOTextTxtOrder;
            private Image mImageBg;
            private GameObject mBtnReward;

            public UIRankTemplate()
            {
            }

            public UIRankTemplate(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoPlayerHead => mGoPlayerHead;
            public GameObject GoRank1 => mGoRank1;
            public GameObject GoRank2 => mGoRank2;
            public GameObject GoRank3 => mGoRank3;
            public Slider SliderSliderProgress => mSliderSliderProgress;
            public GARBEZOText GARBEZOTextScore => mGARBEZOTextScore;
            public GARBEZOText GARBEZOTextTxtName => mGARBEZOTextTxtName;
            public GARBEZOText GARBEZOTextTxtOrder => mGARBEZOTextTxtOrder;
            public Image ImageBg => mImageBg;
            public GameObject BtnReward => mBtnReward;

            protected override void OnLoad()
            {
                OnAutoLoad();
                
                mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            }

            /// <summary>
            /// The avatar click subscription is paired with the removal in UnregisterEvent.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                
                mPlayerAvatar.OnClick += OnPlayerHeadClicked;
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();

                mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            private void OnPlayerHeadClicked()
            {
                UIHelper.ShowPlayerInfo(mPlayerInfo.playerId);
            }

            /// <summary>
            /// index is the 1-based rank (the scroll cell index), and maxScore is the leader's
            /// score.
            /// </summary>
            public void BindData(ActivityDailyRankPlayerInfo playerInfo, int rankCfgId, int index, long maxScore)
            {
                mRewardId = 0;
                mPlayerInfo = playerInfo;

                UIHelper.ShowPlayerBasicCacheInfo(playerInfo.playerId, mGARBEZOTextTxtName, mPlayerAvatar, null);

                UIHelper.ShowRank(index, mGoRank1, mGoRank2, mGoRank3, mGARBEZOTextTxtOrder);

                // The local player's own row gets a different background key from everyone else's.
                UIHelper.SetImageWithDisplayKey(
                    mImageBg,
                    playerInfo.playerId == G.PlayerID
                        ? "DK_img_ledger_bg_taizhangliebiao3"
                        : "DK_img_ledger_bg_taizhangliebiao"
                );

                // Progress against the leader, e.g. 300 against a leader's 1200 gives 0.25; the
                // leader's row is full, and a non-positive maximum gives 0.
                SliderSliderProgress.value = maxScore <= 0 ? 0 : playerInfo.score * 1f / maxScore;
                mGARBEZOTextScore.text = UIHelper.ThreeDigitsCommaSeparated(playerInfo.score);

                var cfgInfo = CActvDailyRank.I(rankCfgId);
                // The rank config's RewardGroupID picks a list of settlement reward ids; a missing
                // config or group ends the bind here.
                if (!CSpecialRewardSettlement.Instance.GroupRewardIds.TryGetValue(cfgInfo?.RewardGroupID ?? 0, out CListInt32InnerMessage rewardIDs))
                {
                    return;
                }
                
                // Each bracket covers RankSlotBegin..RankSlotEnd inclusive against the 1-based
                // rank. If several match, the last one wins, e.g. brackets 1-1, 2-3 and 4-10 give
                // rank 5 the third bracket's reward.
                foreach (var id in rewardIDs.Vals)
                {
                    var rewardCfg = CSpecialRewardSettlement.I(id);
                    if (rewardCfg != null)
                    {
                        int left = rewardCfg.RankSlotBegin;
                        int right = rewardCfg.RankSlotEnd;
                        if (index >= left && index <= right)
                        {
                            mRewardId = rewardCfg.RewardID;
                        }
                    }
                }

                // The reward button shows only when some bracket matched.
                mBtnReward.SetActive(mRewardId > 0);
            }

            private void OnBtnRewardTrigger(GameObject go, PointerEventData data)
            {
                if (mRewardId <= 0)
                {
                    return;
                }
                
                WndMgr.Show<UIBubbleTip>(new BubbleTipData
                {
                    title = "",
                    arrowDir = ArrowDir.Down,
                    rectTransform = go.transform as RectTransform,
                    rewardID = mRewardId,
                });
            }

            /// <summary>
            /// Most nodes sit under a "UIRankTemplate" child of the cell root, while the reward
            /// button is a direct child.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoPlayerHead = mGo.FindByFullPath("UIRankTemplate/PlayerHead");
                mGoRank1 = mGo.FindByFullPath("UIRankTemplate/Bg/Ranks/Rank1");
                mGoRank2 = mGo.FindByFullPath("UIRankTemplate/Bg/Ranks/Rank2");
                mGoRank3 = mGo.FindByFullPath("UIRankTemplate/Bg/Ranks/Rank3");
                mSliderSliderProgress = mGo.GetComponent<Slider>("UIRankTemplate/Content/RankScore/SliderProgress");
                mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("UIRankTemplate/Content/RankScore/Score");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("UIRankTemplate/Content/txt_name");
                mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZOText>("UIRankTemplate/txt_order");
                mImageBg = mGo.GetComponent<Image>("UIRankTemplate/Bg");
                mBtnReward = mGo.FindByFullPath("Reward");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnReward, OnBtnRewardTrigger, false);
            }
        }

        /// <summary>
        /// Builds the loop scroll with the header template for TopItem and the row template for
        /// UIRankTemplate. FindChildType chooses between them by cell index, and every scroll move
        /// rechecks whether the "my rank" bar is needed.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            var loopScrollHelper = LoopScrollFactory.Create<TopItem>(mLoopVerticalScrollRectScrollRect, mGoSpDi, BindTopData, WidgetContainer);
            loopScrollHelper.Add<UIRankTemplate>(mGoUIRankTemplate, BindRankUnitData);
            loopScrollHelper.SetFindChildTypeFunc(FindChildType);
            
            mLoopVerticalScrollRectScrollRect.onValueChanged.AddListener(OnScrollRectValueChange);
        }

        private void OnScrollRectValueChange(Vector2 arg0)
        {
            RefreshMyRank();
        }

        /// <summary>
        /// Cell 0 is the header and all later cells are player rows; this mapping is why list
        /// indexes are offset by one throughout.
        /// </summary>
        private Type FindChildType(int index)
        {
            if (index <= 0)
            {
                return typeof(TopItem);
            }
            
            return typeof(UIRankTemplate);
        }

        /// <summary>
        /// Copies the ids from Data first, since every later lookup and event filter uses them.
        /// Without activity data the window stays as it was.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityData == null)
            {
                return;
            }

            // Fills the empty panel's title and description; the bar stays hidden until a rank
            // list places the player.
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextEmptyTitle, mGARBEZOTextEmptyDesc);
            
            mGoMyRank.SetActive(false);
            
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Only the empty-panel countdown is stopped here; the header's timer on mGARBEZOTextTime
            // is left to the header item.
            UIHelper.StopTiming(mGARBEZOTextEmptyTime);
        }

        /// <summary>
        /// With no rank type, the list is hidden and a countdown to the next rank refresh runs on
        /// the empty panel, ending in a server pull. Otherwise the list is shown and a pull is
        /// requested; its rows arrive later through OnDailyRankUpdatePlayerInfos.
        /// </summary>
        private void RefreshView()
        {
            ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityData == null)
            {
                return;
            }

            if ((activityData.dailyRankData?.rankType ?? 0) <= 0)
            {
                mGoScrollRect.SetActive(false);
                mGoRankEmpty.SetActive(true);
                long nextRefreshRankTime = ActivityHotfixUtils.GetNextRefreshRankTime(activityData.startTime);
                UIHelper.StartTiming(
                    mGARBEZOTextEmptyTime,
                    nextRefreshRankTime,
                    onEnd: UpdateRankStep
                );
                
                return;
            }

            mGoScrollRect.SetActive(true);
            mGoRankEmpty.SetActive(false);

            // The request only starts the pull; nothing in this method waits for the reply.
            G.Player.GetMeta<ActivityMeta>().ReqPullServerActivityDailyRankPlayerInfos(mActivityId);
            RefreshRankInfoView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            GameEvent.EventMgr.I.RegisterEvent<List<ActivityDailyRankPlayerInfo>>(
                GameEvent.TEventType.DailyRankUpdatePlayerInfos,
                OnDailyRankUpdatePlayerInfos,
                this
            );

            GameEvent.EventMgr.I.RegisterEvent<long, long, long>(
                GameEvent.TEventType.OnUpdateActivityProgressScore,
                OnUpdateActivityProgressScore,
                this
            );
        }

        /// <summary>
        /// Only a score drop, e.g. 800 to 0, triggers a server pull. Rises are patched locally into
        /// the player's own row by UpdateRankInfos.
        /// </summary>
        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            if (oldScore > score)
            {
                G.Player.GetMeta<ActivityMeta>().ReqPullServerActivityDailyRankPlayerInfos(mActivityId);
            }
            
            RefreshRankInfoView();
            UpdateRankInfos();
        }

        /// <summary>
        /// Copies the rank type into mRankType only when it is positive, so rows keep the last
        /// known bracket config otherwise.
        /// </summary>
        private void RefreshRankInfoView()
        {
            ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityData == null)
            {
                return;
            }
            
            int rankCfgId = activityData.dailyRankData?.rankType ?? 0;
            if (rankCfgId <= 0)
            {
                return;
            }
            
            mRankType = rankCfgId;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A null or empty reply is ignored and the previous rows stay.
        /// </summary>
        private void OnDailyRankUpdatePlayerInfos(List<ActivityDailyRankPlayerInfo> playerInfos)
        {
            if (playerInfos == null || playerInfos.Count == 0)
            {
                return;
            }

            mPlayerInfos.Clear();
            // Fake entries are dropped, except an entry for the local player, which is kept even
            // when fake.
            mPlayerInfos.AddRange(playerInfos
                .Where(item => !item.isFake || item.playerId == G.Player.ID)
            );
            
            UpdateRankInfos();
        }

        /// <summary>
        /// Places the local player in the list, re-sorts it, updates the rank text and redraws the
        /// cells; each call also re-sorts an unchanged list.
        /// </summary>
        private void UpdateRankInfos()
        {
            mPlayerIndex = mPlayerInfos.FindIndex(item => item.playerId == G.Player.ID);
            // If the player is not in the list, the list is still sorted and the cells refreshed,
            // but the "my rank" text is left untouched and its button hidden.
            if (mPlayerIndex < 0)
            {
                mPlayerInfos.Sort(ActivityHotfixUtils.CompareDailyRankPlayerInfo);
                mLoopVerticalScrollRectScrollRect.totalCount = mPlayerInfos.Count + 1;
                mLoopVerticalScrollRectScrollRect.RefreshCells();
                RefreshMyRank();
                return;
            }
            
            ActivityDailyRankPlayerInfo dailyRankPlayerMe = mPlayerInfos[mPlayerIndex];
            // The player's row takes the current activity score, so the list reflects progress
            // made since the last pull; missing activity data gives 0.
            long activityScore = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId)?.progressScore ?? 0;
            
            // The update time is stamped only when the score actually changes, and the comparator
            // receives it along with the score.
            if (activityScore != dailyRankPlayerMe.score)
            {
                dailyRankPlayerMe.score = activityScore;
                dailyRankPlayerMe.updateScoreTime = GameTime.Time;
            }
            
            mPlayerInfos.Sort(ActivityHotfixUtils.CompareDailyRankPlayerInfo);
            
            // Searched again because sorting can move the player, e.g. from index 7 to 3 after a
            // score gain.
            mPlayerIndex = mPlayerInfos.FindIndex(item => item.playerId == G.Player.ID);

            // The text shows the 1-based rank, so list index 0 is reported as 1.
            mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Rank_My_Ranking", mPlayerIndex + 1);

            // One extra cell for the header, e.g. 20 players give 21 cells, and cell 5 shows list
            // element 4.
            mLoopVerticalScrollRectScrollRect.totalCount = mPlayerInfos.Count + 1;
            mLoopVerticalScrollRectScrollRect.RefreshCells();

            RefreshMyRank();
        }

        private void UpdateRankStep()
        {
            G.Player.GetMeta<ActivityMeta>().ReqPullServerActivityDailyRankPlayerInfos(mActivityId);
        }

        /// <summary>
        /// Decides whether the player's row is on screen. The visible bounds from CheckChildInView
        /// are offset by ItemTypeStart and then reduced by one, turning cell indexes into list
        /// indexes because cell 0 is the header. The bar shows when the player falls outside that
        /// range.
        /// </summary>
        private void RefreshMyRank()
        {
            if (mPlayerIndex < 0)
            {
                mGoMyRank.SetActive(false);
                return;
            }
            
            UIHelper.CheckChildInView(mLoopVerticalScrollRectScrollRect, out var indexFront, out var indexRear);
            indexFront += mLoopVerticalScrollRectScrollRect.ItemTypeStart;
            indexRear += mLoopVerticalScrollRectScrollRect.ItemTypeStart;
            
            mGoMyRank.SetActive(mPlayerIndex < indexFront - 1 || mPlayerIndex > indexRear - 1);
        }

        /// <summary>
        /// The header only binds at cell 0; other indexes are ignored.
        /// </summary>
        private void BindTopData(TopItem unit, int index)
        {
            if (index != 0)
            {
                return;
            }

            unit.BindData(Data);
        }

        /// <summary>
        /// The guard keeps both list reads in range and ensures element 0 exists as the leader
        /// score.
        /// </summary>
        private void BindRankUnitData(UIRankTemplate unit, int index)
        {
            if (index <= 0 || index > mPlayerInfos.Count)
            {
                return;
            }
            
            unit.BindData(mPlayerInfos[index - 1], mRankType, index, mPlayerInfos[0].score);
        }

        /// <summary>
        /// Players at index 0 or 1 scroll back to the top so the header stays in view. Otherwise
        /// the view starts four cells above the player's list index, but never above cell 1, e.g.
        /// index 10 starts at cell 6 and index 3 at cell 1.
        /// </summary>
        private void OnBtnMyRankTrigger(GameObject go, PointerEventData data)
        {
            int startIndex = mPlayerIndex < 2 ? 0 : Math.Max(mPlayerIndex - 4, 1);
            mLoopVerticalScrollRectScrollRect.RefreshCells(startIndex);
            RefreshMyRank();
        }

        /// <summary>
        /// Window-level nodes; the MyRank bar itself is the click target for the jump-to-my-rank
        /// shortcut.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoMyRank = GameObject.FindByFullPath("Root/MyRank");
            mGoUIRankTemplate = GameObject.FindByFullPath("Root/ScrollRect/viewport/Animation/UIRankTemplate");
            mGoRankEmpty = GameObject.FindByFullPath("Root/RankEmpty");
            mGoSpDi = GameObject.FindByFullPath("Root/ScrollRect/viewport/Animation/sp_top");
            mGoScrollRect = GameObject.FindByFullPath("Root/ScrollRect");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/MyRank/txt");
            mGARBEZOTextEmptyTitle = GameObject.GetComponent<GARBEZOText>("Root/RankEmpty/txt_title");
            mGARBEZOTextEmptyDesc = GameObject.GetComponent<GARBEZOText>("Root/RankEmpty/txt_desc");
            mGARBEZOTextEmptyTime = GameObject.GetComponent<GARBEZOText>("Root/RankEmpty/Time/Content/txt_time");
            mLoopVerticalScrollRectScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/ScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/MyRank", OnBtnMyRankTrigger, out mBtnMyRank);
        }
    }
}
