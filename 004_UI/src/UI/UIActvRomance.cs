/*
 * Runs a stage-based task activity window. It shows one tab per stage, a sorted task list for the
 * selected stage, reward boxes along a score slider, and a flying score effect when task rewards
 * are claimed. RefreshView reads the stage list from CActvRomanceTask for the activity's content
 * id and rebuilds the tabs. Clicking a tab loads that stage's task ids and the content's reward
 * box ids. Claiming a task records where its score is shown, and the next progress score event
 * flies that score to the slider before tweening it. OnHidden clears the scroll cells, the pending
 * positions and the tween.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameEvent;
using GameCommon.Cfg;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UIWidgetContainer = UI.UIWidgetContainer;
using Vector3 = UnityEngine.Vector3;
using Utils;

namespace UI
{
    [Identifier(-1552685924)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvRomance.prefab", "Window", UILabel.Window)]
    public class UIActvRomance:UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Stage numbers for the current content id, in tab order; tab index i stands for
        /// mStageList[i].
        /// </summary>
        private IReadOnlyList<int> mStageList;
        /// <summary>
        /// Reward box ids for the content, in slider order; the RequiredScore of the last id is the
        /// slider's full value.
        /// </summary>
        private IReadOnlyList<int> mRwdBoxIDs;
        /// <summary>
        /// Screen positions of the score labels of claimed tasks, keyed by task config id, waiting
        /// for the next score update to fly from; claiming the same id again overwrites its entry.
        /// </summary>
        private readonly Dictionary<int, Vector3> TaskScorePositions = new Dictionary<int, Vector3>();
        /// <summary>
        /// Task ids of the selected stage after sorting; the scroll binds cell i to entry i, and
        /// OnRefreshSubActivityUI uses the list as a filter.
        /// </summary>
        private List<int> mTaskIDs = new List<int>();
        /// <summary>
        /// The slider tween that is running, if any; it is killed before a new one starts and when
        /// the window hides.
        /// </summary>
        private Tweener mSliderScoreTweener;

        /// <summary>
        /// Seconds the slider takes to move to a new score.
        /// </summary>
        private const float SCORE_SLIDER_ANIM_DURATION = 0.5f;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift) WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty) WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            // Tab callbacks: BindTabData fills each tab, ButtonTabCheck decides the Lock style,
            // and OnClickTab loads the stage's tasks and boxes.
            mTabGroupCtrTasks.AddRefreshBarEvent<UIActvRomanceTab>(BindTabData);
            mTabGroupCtrTasks.AddStyleEvent(ButtonStyle.Lock, ButtonTabCheck);
            mTabGroupCtrTasks.AddAnyButtonClickEvent(OnClickTab);
            LoopScrollFactory.Create<UIActvRomanceTaskUnit>(mLoopScrollTask, mGoTemplateQuest, BindTaskUnitData);
            mChildGroupCtrReward.AddRefreshBarEvent<UIActvRomanceRewardBox>(BindRewardBoxData);
            mDailyGift = (DailyGift) WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mTextActvTime,
                mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime, null, mEffectDisplayRole);
            RefreshView();
            // When the window opens, the slider is set straight to the current score with no
            // tween.
            RefreshScore(false);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            UIHelper.StopTiming(mTextActvTime);
            // Clears the state so a later opening starts with no cells, no pending fly positions
            // and no running tween.
            mLoopScrollTask.ClearCells();
            TaskScorePositions.Clear();
            mSliderScoreTweener?.Kill();
            mSliderScoreTweener = null;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore,
                this.OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnUpdateActivityStage,
                this.OnUpdateActivityStage, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            // A subActivityId of 0 always refreshes; any other id refreshes only if it is a task
            // of the shown stage.
            if (subActivityId != 0 && !mTaskIDs.Contains(subActivityId))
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

            // With no change in score there is no fly effect, and the recorded task positions are
            // kept.
            if (score == oldScore)
            {
                return;
            }
            PlayClaimScoreEffect();
        }

        private void OnUpdateActivityStage(long activityId, int stage)
        {
            // Refreshes for any activity id, unlike the other two handlers.
            RefreshView();
        }

        private void RefreshView()
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            int contentId = activityMeta.GetContentId(mActivityId);

            if (!CActvRomanceTask.Instance.StageInfos.TryGetValue(contentId, out var info))
            {
                return;
            }
            mStageList = info.StageList;

            // Sets the tab count to the number of stages; the tabs are filled through BindTabData.
            mTabGroupCtrTasks.RefreshChildCount(mStageList.Count, true);

            long score = activityMeta.GetActivityProgressScore(mActivityId);
            mTextCurScore.text = $"{score}";
            
        }

        /// <summary>
        /// Returns whether the tab at index is unlocked; tips asks for a popup if it is locked.
        /// </summary>
        private bool ButtonTabCheck(int index, bool tips)
        {
            if (mStageList == null || mStageList.Count == 0)
            {
                return false;
            }

            int actvStage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityId);
            // Once the activity stage reaches the last listed stage, every tab is open without a
            // per-stage check; for example, with stages 1, 2, 3 and activity stage 3, all tabs
            // unlock.
            if (actvStage >= mStageList.Last())
            {
                return true;
            }

            int stage = mStageList[index];
            bool isOpen = G.Player.GetMeta<ActivityMeta>().IsUnlockStage(mActivityId, stage);
            if (tips && !isOpen)
            {
                // The tip names the stage number, not the tab index.
                UIHelper.PopTips(LocalizationMgr.Format("Text_Actv_Romance_Unlock_Tip",stage));
            }
            return isOpen;
        }

        private void BindTabData(int index, UIActvRomanceTab model)
        {
            model.SetData(mActivityId, mStageList[index]);
        }

        private void OnClickTab(int index)
        {
            int contentId = G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            if (!CActvRomanceTask.Instance.StageInfos.TryGetValue(contentId, out var info))
            {
                return;
            }

            int stage = mStageList[index];
            mTaskIDs.Clear();
            // TaskIds is indexed by stage number, not by tab index.
            mTaskIDs.AddRange(info.TaskIds[stage].Vals);
            SortTaskIDs();
            mLoopScrollTask.totalCount = mTaskIDs.Count;
            mLoopScrollTask.RefreshCells(true);

            // Without reward box config the task list is still shown, but the boxes keep their
            // previous ids and count.
            if (!CActvRomanceReward.Instance.ContentIndexIds.TryGetValue(contentId, out var rwdInfo))
            {
                return;
            }
            mRwdBoxIDs = rwdInfo.Vals;
            mChildGroupCtrReward.RefreshChildCount(mRwdBoxIDs.Count);
        }

        private void SortTaskIDs()
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // Sort keys in order: a missing config, claim state, finish state, then Order.
            mTaskIDs.Sort((a, b) => {
                var cfgA = CActvRomanceTask.I(a);
                if (cfgA == null)
                {
                    // A task with no config sorts before the other; if only b lacks a config, b
                    // goes first.
                    return -1;
                }

                var cfgB = CActvRomanceTask.I(b);
                if (cfgB == null)
                {
                    return 1;
                }

                bool receivedA = activityMeta.CheckSubActivityReceived(mActivityId, a);
                bool receivedB = activityMeta.CheckSubActivityReceived(mActivityId, b);
                if (receivedA != receivedB)
                {
                    // Tasks not yet claimed come before claimed ones.
                    return receivedA ? 1 : -1;
                }

                bool finishedA = activityMeta.CheckSubActivityFinished(mActivityId, a);
                bool finishedB = activityMeta.CheckSubActivityFinished(mActivityId, b);
                if (finishedA != finishedB)
                {
                    // When the claim state is equal, finished tasks come before unfinished ones.
                    return finishedA ? -1 : 1;
                }

                // The last key puts higher Order first, so Order 7 sorts before Order 3.
                return cfgB.Order.CompareTo(cfgA.Order);
            });
        }

        private void BindRewardBoxData(int index, UIActvRomanceRewardBox model)
        {
            // Only the last box gets the particle effect.
            model.SetData(mActivityId, mRwdBoxIDs[index], index == mRwdBoxIDs.Count - 1);
        }

        private void BindTaskUnitData(UIActvRomanceTaskUnit model, int index)
        {
            model.SetData(mActivityId, mTaskIDs[index]);
            // Each bound cell reports its claims to OnClaimTask.
            model.onClaim = OnClaimTask;
        }

        private void OnClaimTask(UIActvRomanceTaskUnit taskUnit, int taskCfgID)
        {
            // Records where the claimed task shows its score; PlayClaimScoreEffect flies from here
            // on the next score change.
            TaskScorePositions[taskCfgID] = taskUnit.GetScorePosition();
        }

        private void PlayClaimScoreEffect()
        {
            // 没有完成的任务
            if (TaskScorePositions.Count == 0)
            {
                // With no recorded claims, the score text and slider are set at once with no
                // tween.
                RefreshScore(false);
                return;
            }

            // The fly target is the slider background, with its x moved to the point for the
            // current score.
            var rect = mGoScoreSliderBg.GetComponent<RectTransform>();
            var endData = new UIResourceFly.FlyPositionData()
            {
                pos = rect.position,
                isWorldSpace = false,
            };
            rect.GetXBounds(out float from, out float to);
            float per = GetScorePercent();
            // For example, bounds from 100 to 500 and a score percent of 0.25 give x = 200.
            endData.pos.x = Mathf.Lerp(from, to, per);

            // Shared by all the fly callbacks, so only the first arrival tweens the slider.
            bool playScoreEffect = true;
            foreach (KeyValuePair<int, Vector3> pair in TaskScorePositions)
            {
                var cfg = CActvRomanceTask.I(pair.Key);
                var startData = new UIResourceFly.FlyPositionData()
                {
                    pos = pair.Value,
                    isWorldSpace = false,
                };
                // Each recorded task flies its configured Score from its saved position to the
                // slider point.
                UIResourceFly.FlyDailyTaskScore(cfg.Score, startData, endData, () =>
                {
                    if (playScoreEffect)
                    {
                        playScoreEffect = false;
                        RefreshScore(true);
                    }
                });
            }
            // Cleared once the flies have started, so each recorded claim flies only once.
            TaskScorePositions.Clear();
        }

        private void RefreshScore(bool tweenSlider)
        {
            long score = G.Player.GetMeta<ActivityMeta>().GetActivityProgressScore(mActivityId);
            mTextCurScore.text = $"{score}";
            // Any running tween is killed first, so two tweens never drive the slider at the same
            // time.
            mSliderScoreTweener?.Kill();
            mSliderScoreTweener = null;
            float scorePercent = GetScorePercent();
            if (tweenSlider)
            {
                mSliderScoreTweener = mSliderReward.DOValue(scorePercent, SCORE_SLIDER_ANIM_DURATION);
            }
            else
            {
                mSliderReward.value = scorePercent;
            }
        }

        /// <summary>
        /// Fraction of the top reward's RequiredScore that the current score reaches, between 0 and
        /// 1; missing config gives 0.
        /// </summary>
        private float GetScorePercent()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            int contentId = meta.GetContentId(mActivityId);
            
            long score = meta.GetActivityProgressScore(mActivityId);
            if (!CActvRomanceReward.Instance.ContentIndexIds.TryGetValue(contentId, out var info))
            {
                return 0.0f;
            }
            var maxRwdCfg = CActvRomanceReward.I(info.Vals.Last());
            if (maxRwdCfg == null)
            {
                return 0.0f;
            }

            if (score >= maxRwdCfg.RequiredScore)
            {
                return 1.0f;
            }

            // For example, a score of 100 with a RequiredScore of 400 gives 0.25.
            return (float) score / maxRwdCfg.RequiredScore;
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        #region 生成代码

        protected GameObject mGoTemplateQuest;
        protected GameObject mGoTab;
        protected GameObject mGoRewardBox;
        protected GameObject mGoScoreSliderBg;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected LoopVerticalScrollRect mLoopScrollTask;
        protected TabGroupController mTabGroupCtrTasks;
        protected Slider mSliderReward;
        protected ChildGroupController mChildGroupCtrReward;
        protected GARBEZOText mTextCurScore;
        protected GARBEZOText mTextActvTime;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnBtnInfo;

        private void OnAutoLoad()
        {
            mGoTemplateQuest = GameObject.FindByFullPath("Root/Animation/Animation/List/View/TemplateQuest");
            mGoTab = GameObject.FindByFullPath("Root/Animation/Animation/TabCtrBig/tabs/tab");
            mGoRewardBox = GameObject.FindByFullPath("Root/Animation/Animation/TopBox/RewardBox");
            mGoScoreSliderBg = GameObject.FindByFullPath("Root/Animation/Animation/TopBox/Slider/Background");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mLoopScrollTask = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Animation/List");
            mTabGroupCtrTasks = GameObject.GetComponent<TabGroupController>("Root/Animation/Animation/TabCtrBig");
            mSliderReward = GameObject.GetComponent<Slider>("Root/Animation/Animation/TopBox/Slider");
            mChildGroupCtrReward = GameObject.GetComponent<ChildGroupController>("Root/Animation/Animation/TopBox/BoxGroup");
            mTextCurScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Animation/TopBox/Score/txt_score");
            mTextActvTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info",
                OnBtnBtnInfoTrigger, out mBtnBtnInfo);
        }

        #endregion
    }

    /// <summary>
    /// Widget for one reward box on the slider, bound to the RewardBox node of UIActvRomance.
    /// </summary>
    [UINodeDescribe(typeof(UIActvRomance), "Root/Animation/Animation/TopBox/RewardBox")]
    public class UIActvRomanceRewardBox: UIWidget
    {
        private long mActivityId;
        private int mRwdBoxID;

        public UIActvRomanceRewardBox()
        {
        }

        public UIActvRomanceRewardBox(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetData(long activityId, int rwdBoxID, bool showEffect = false)
        {
            mActivityId = activityId;
            mRwdBoxID = rwdBoxID;
            // The particle shows only when showEffect is true; BindRewardBoxData sets it for the
            // last box.
            mUIParticle.SetActive(showEffect);
            RefreshView();
        }

        private void RefreshView()
        {
            var cfg = CActvRomanceReward.I(mRwdBoxID);
            if (cfg == null)
            {
                // With the config missing, an error is logged and the box keeps its previous
                // contents.
                D.I?.Error($"CActvRomanceReward.I({mRwdBoxID}) == null");
                return;
            }

            mTextScore.text = $"" +
                              $"{cfg.RequiredScore}";
            mRwdBoxItemUnitView.Refresh(cfg.Reward);
            bool finished = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressFinished(mActivityId, mRwdBoxID);
            bool received = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(mActivityId, mRwdBoxID);
            // The touch area and the glow show only when the box's score is reached and its reward
            // is not yet taken; the claimed mark shows once it is taken.
            mBtnTouch.gameObject.SetActive(finished && !received);
            mGoEffect.SetActive(finished && !received);
            mGoClaimed.SetActive(received);
        }

        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            // The click checks the state again, so a box that is unfinished or already taken sends
            // no claim even if its view is out of date.
            if (!G.Player.GetMeta<ActivityMeta>().CheckActivityProgressFinished(mActivityId, mRwdBoxID))
            {
                return;
            }

            if(G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(mActivityId, mRwdBoxID))
            {
                return;
            }

            var code = G.Player.GetMeta<ActivityMeta>().ReceiveActivityProgressReward(mActivityId, mRwdBoxID);
            // Any code other than ErrCodeSuccess shows the matching error tip.
            if (code != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }

        #region 生成代码

        private GameObject mGoClaimed;
        private GameObject mGoEffect;
        private GameObject mUIParticle;
        private GARBEZO.UI.GARBEZOText mTextScore;
        private ItemUnitView mRwdBoxItemUnitView;
        private GameObject mBtnTouch;

        private void OnAutoLoad()
        {
            mGoClaimed = mGo.FindByFullPath("Claimed");
            mGoEffect = mGo.FindByFullPath("Effect");
            mUIParticle = mGo.FindByFullPath("Fx_UIGoods_quality_orange");
            mTextScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_score");
            mRwdBoxItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            mBtnTouch = mGo.FindByFullPath("Touch");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTouch, OnBtnTouchTrigger);
        }

        #endregion
    }

    /// <summary>
    /// Widget for one stage tab, bound to the tab node of UIActvRomance.
    /// </summary>
    [UINodeDescribe(typeof(UIActvRomance), "Root/Animation/Animation/TabCtrBig/tabs/tab")]
    public class UIActvRomanceTab: UIWidget
    {
        public UIActvRomanceTab()
        {
        }

        public UIActvRomanceTab(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetData(long activityId, int stage)
        {
            // The normal and selected labels show the same stage text.
            mTextTabNormal.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", stage);
            mTextTabSelect.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", stage);
            // Adds a red point keyed by activity id and stage to this tab.
            RedPointComponentHelper.AddRedPoint(mGo, RedPointType.ActivityRomance,
                activityId, stage, redPointMode: RedPointMode.Point);
        }

        #region 生成代码
        private GameObject mGoLock;
        private GARBEZO.UI.GARBEZOText mTextTabNormal;
        private GARBEZO.UI.GARBEZOText mTextTabSelect;
        
        private void OnAutoLoad()
        {
            mGoLock = mGo.FindByFullPath("Lock");
            mTextTabNormal = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Normal/Text");
            mTextTabSelect = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Select/Text");
        }
        #endregion
    }
}
