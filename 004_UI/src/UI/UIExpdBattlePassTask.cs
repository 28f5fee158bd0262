/*
 * Shows a battle-pass task window with week and season tabs, a level bar at the top and a recycled
 * scrolling list of tasks. On show it reads the activity's current level and score and selects the
 * week tab. Each refresh restarts the countdown, redraws the top bar and rebuilds the sorted task
 * ID list that the scroll view binds to TaskTemplate cells by index. Cells resolve which task of a
 * group to display, handle claiming and expand into TaskSubItem rows. EventMgr events filtered by
 * activity ID drive refreshes, and a DOTween sequence animates the level bar toward newly reported
 * scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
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
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1658033469)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdBP/UIExpdBattlePassTask.prefab", nameof(UILayer.Window))]
    public class UIExpdBattlePassTask : UIBase<UIExpdBattlePassTaskData>
    {
        
        /// <summary>
        /// One list cell for a task or task group. The scroll view rebinds recycled cells through
        /// ShowTask, so all per-row state lives in the fields below and is overwritten on every
        /// bind.
        /// </summary>
        [UINodeDescribe(typeof(UIExpdBattlePassTask), "Animation/Content/LoopVerticalScrollRect/Viewport/Content/TaskTemplate")]
        private class TaskTemplate : UIWidget
        {
            private long mActivityId;
            private int mActivityCfgId;
            private int mContentID;
            private int mTaskID;
            /// <summary>
            /// Whether the group's sub-task rows are open. ShowTask resets it to false, so a
            /// rebound or refreshed cell always starts collapsed.
            /// </summary>
            private bool mShowExpand;
            /// <summary>
            /// Supplied by the window and called with mTaskID when the row is opened, so the list
            /// can scroll that row into view.
            /// </summary>
            private Action<int> mScrollToTargetCallback;

            private GameObject mGoTask;
            private GameObject mGoOpen;
            private GameObject mGoClose;
            private ChildGroupController mChildGroupSecondary;
            private GARBEZOImage mImageIconMain;
            private GARBEZOText mTextNumMain;
            private GARBEZOText mTextTaskDesc;
            private Slider mSliderTask;
            private GARBEZOText mTextSliderTask;
            private GARBEZOText mTextTips;
            private GameObject mBtnExpand;
            private GameObject mBtnClaim;

            /// <summary>
            /// IDs of the group's sub-tasks. It is filled only while expanded and read by
            /// BindSubItemData by index.
            /// </summary>
            private List<int> mTaskSubIDs = new List<int>();
            
            public TaskTemplate()
            {
            }

            public TaskTemplate(GameObject go)
            {
               GameObject = go;
            }

            public GameObject GoTask => mGoTask;
            public GameObject GoOpen => mGoOpen;
            public GameObject GoClose => mGoClose;
            public ChildGroupController ChildGroupSecondary => mChildGroupSecondary;
            public GARBEZOImage ImageIconMain => mImageIconMain;
            public GARBEZOText TextNumMain => mTextNumMain;
            public GARBEZOText TextTaskDesc => mTextTaskDesc;
            public Slider SliderTask => mSliderTask;
            public GARBEZOText TextSliderTask => mTextSliderTask;
            public GARBEZOText TextTips => mTextTips;
            public GameObject BtnExpand => mBtnExpand;
            public GameObject BtnClaim => mBtnClaim;

            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // Registered once at load. The RefreshChildCount call in RefreshExpand relies on
                // this callback to fill each TaskSubItem row by index.
                mChildGroupSecondary.AddRefreshBarEvent<TaskSubItem>(BindSubItemData);
            }

            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Reacts to any sub-activity change of the same activity, whatever sub-activity ID
            /// changed, so a cell redraws even when a different task changed.
            /// </summary>
            private void OnRefreshSubActivityUI(long activityId, int subActivityId)
            {
                if (activityId != mActivityId)
                    return;
                RefreshView();
            }
            
            /// <summary>
            /// Called from the window's bind callback. A hidden recycled cell is shown first, then
            /// its fields are replaced and redrawn.
            /// </summary>
            public void ShowTask(long activityId, int taskID, Action<int> scrollToTargetCallback)
            {
                if (!IsActive)
                    Show();

                mActivityId = activityId;
                mTaskID = taskID;
                mScrollToTargetCallback = scrollToTargetCallback;
                mShowExpand = false;
                RefreshView();
            }

            /// <summary>
            /// mTaskID is the representative ID from the window's list: the first task of a group,
            /// or a single task. Text, progress and claim state come from the ID that
            /// GetKvkBattlePassTaskGroupShowID resolves, which may be a different task of the same
            /// group.
            /// </summary>
            private void RefreshView()
            {
                // 刷新task子项
                var cfg = CActvKVKBPTask.I(mTaskID);
                if (cfg == null)
                    return;
                
                // Claim button and tips start hidden, so only the branch below that applies turns
                // one of them back on.
                mBtnClaim.SetActive(false);
                mTextTips.gameObject.SetActive(false);

                var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
                activityMeta.GetKvkBattlePassTaskGroupShowID(mActivityId, mTaskID, out var showTaskID);
                var showCfg = CActvKVKBPTask.I(showTaskID);
                if (showCfg != null)
                {
                    mTextTaskDesc.text = UIHelper.GetTaskDesc(showCfg); // 任务文案
                    UIHelper.SetIntText(mTextNumMain, showCfg.Integral); // 奖励积分
                    //  进度
                    var isFinished = activityMeta.CheckSubActivityFinished(mActivityId, showTaskID);
                    var isReceived = activityMeta.CheckSubActivityReceived(mActivityId, showTaskID);
                    // A finished task shows a full bar and count over count, e.g. 5/5. It then
                    // shows either the completed tip if already received, or the claim button if
                    // not.
                    if (isFinished)
                    {
                        mSliderTask.value = 1;
                        mTextSliderTask.text = LocalizationMgr.Format("Text_x/y", showCfg.Count, showCfg.Count);
                        //  已领取
                        if(isReceived)
                        {
                            mTextTips.gameObject.SetActive(true);
                            mTextTips.text = ("Text_KVK_BP_Task_Completed");
                        }
                        else
                        {
                            mBtnClaim.SetActive(true);
                        }
                    }
                    else
                    {
                        var progress = activityMeta.GetSubActivityProgress(mActivityId, showTaskID);
                        // The float cast avoids integer division: progress 3 of Count 5 gives 0.6
                        // rather than 0.
                        mSliderTask.value = (float)progress / showCfg.Count;
                        mTextSliderTask.text = LocalizationMgr.Format("Text_x/y", progress, showCfg.Count);
                        mTextTips.gameObject.SetActive(true);
                        mTextTips.text = ("Text_KVK_BP_Task_Progress");
                    }
                }

                // Runs even when showCfg is null, so the expand arrows still reflect the group.
                RefreshExpand();
            }

            /// <summary>
            /// Arrows appear only for tasks with GroupTask above 0: Open while expanded, Close
            /// while collapsed. The secondary container follows mShowExpand alone.
            /// </summary>
            private void RefreshExpand()
            {
                var task = CActvKVKBPTask.I(mTaskID);
                var isExpand = task != null && task.GroupTask > 0;
                mGoOpen.SetActive(isExpand && mShowExpand);
                mGoClose.SetActive(isExpand && !mShowExpand);
                mChildGroupSecondary.gameObject.SetActive(mShowExpand);

                // Cleared on every call. When collapsed, the child count is left alone because the
                // container is hidden above.
                mTaskSubIDs.Clear();
                if (mShowExpand)
                {
                    // 获取下属子项
                    if (task != null && CActvKVKBPTask.Instance.GroupInfos.TryGetValue(task.Group, out var group))
                    {
                        if (group.GroupTaskInfos.TryGetValue(task.GroupTask, out var taskList))
                        {
                            mTaskSubIDs.AddRange(taskList.Vals);
                        }
                    }
                    mChildGroupSecondary.RefreshChildCount(mTaskSubIDs.Count);
                }
            }

            private void BindSubItemData(int index, TaskSubItem model)
            {
                model.ShowSubTask(mActivityId, mTaskSubIDs[index]);
            }

            /// <summary>
            /// Toggles open or closed. Only opening asks the window to scroll, passing mTaskID,
            /// which the window looks up in its own list.
            /// </summary>
            private void OnBtnExpandTrigger(GameObject go, PointerEventData data)
            {
                mShowExpand = !mShowExpand;
                RefreshExpand();
                if(mShowExpand && mScrollToTargetCallback != null)
                {
                    mScrollToTargetCallback.Invoke(mTaskID);
                }
            }

            /// <summary>
            /// Rechecks finished and not yet received on the displayed task ID before sending, so a
            /// click on a stale cell sends nothing. A non-success code pops an error tip.
            /// </summary>
            private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
            {
                var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
                activityMeta.GetKvkBattlePassTaskGroupShowID(mActivityId, mTaskID, out var showTaskID);
                var isFinished = activityMeta.CheckSubActivityFinished(mActivityId, showTaskID);
                if (!isFinished)
                    return;
                
                var isReceived = activityMeta.CheckSubActivityReceived(mActivityId, showTaskID);
                if (isReceived)
                    return;

                var errCode = G.Player.GetMeta<Logic.ActivityMeta>().ReceiveActivityReward(mActivityId, showTaskID);
                if (errCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errCode);
                }
            }

            /// <summary>
            /// Paths are relative to the cell root. Listeners are attached once at load, so
            /// recycled cells keep them across rebinds.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoTask = mGo.FindByFullPath("Task/Secondary/Task");
                mGoOpen = mGo.FindByFullPath("Task/Main/Expand/Open");
                mGoClose = mGo.FindByFullPath("Task/Main/Expand/Close");
                mChildGroupSecondary = mGo.GetComponent<ChildGroupController>("Task/Secondary");
                mImageIconMain = mGo.GetComponent<GARBEZOImage>("Task/Main/Reward/Icon");
                mTextNumMain = mGo.GetComponent<GARBEZOText>("Task/Main/Reward/Txt");
                mTextTaskDesc = mGo.GetComponent<GARBEZOText>("Task/Main/Task/Txt");
                mSliderTask = mGo.GetComponent<Slider>("Task/Main/Slider");
                mTextSliderTask = mGo.GetComponent<GARBEZOText>("Task/Main/Slider/Text");
                mTextTips = mGo.GetComponent<GARBEZOText>("Task/Main/State/Tips");
                mBtnExpand = mGo.FindByFullPath("Task/Main/Expand");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnExpand, OnBtnExpandTrigger, false);
                mBtnClaim = mGo.FindByFullPath("Task/Main/State/UIBtnCommon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnClaim, OnBtnClaimTrigger, false);
            }
        }
        
        /// <summary>
        /// A read-only row for one sub-task inside an expanded group. It shows text, score and a
        /// completed or progress tip, but has no claim button or progress bar.
        /// </summary>
        [UINodeDescribe(typeof(UIExpdBattlePassTask), "Animation/Content/LoopVerticalScrollRect/Viewport/Content/TaskTemplate/Task/Secondary/Task")]
        private class TaskSubItem : UIWidget
        {
            private long mActivityId;
            private int mTaskID;

            private GARBEZOImage mImageIconSubItem;
            private GARBEZOText mTextNumSubItem;
            private GARBEZOText mTextTaskDescSubItem;
            private GARBEZOText mTextStateTipsSubItem;

            public TaskSubItem()
            {
            }

            public TaskSubItem(GameObject go)
            {
               GameObject = go;
            }

            public GARBEZOImage ImageIconSubItem => mImageIconSubItem;
            public GARBEZOText TextNumSubItem => mTextNumSubItem;
            public GARBEZOText TextTaskDescSubItem => mTextTaskDescSubItem;
            public GARBEZOText TextStateTipsSubItem => mTextStateTipsSubItem;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void ShowSubTask(long activityId, int taskSubID)
            {
                if (!IsActive)
                    Show();
                
                mActivityId = activityId;
                mTaskID = taskSubID;
                RefreshView();
            }

            /// <summary>
            /// Uses the sub-task ID directly, without the group show-ID lookup that TaskTemplate
            /// uses. Nothing changes if the config is missing.
            /// </summary>
            private void RefreshView()
            {
                var cfg = CActvKVKBPTask.I(mTaskID);
                if (cfg == null)
                    return;
                
                mTextTaskDescSubItem.text = UIHelper.GetTaskDesc(cfg); // 任务文案
                UIHelper.SetIntText(mTextNumSubItem, cfg.Integral); // 奖励积分
                //  进度
                var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
                var isFinished = activityMeta.CheckSubActivityFinished(mActivityId, mTaskID);
                mTextStateTipsSubItem.text =  isFinished ? "Text_KVK_BP_Task_Completed" : "Text_KVK_BP_Task_Progress";
            }

            private void OnAutoLoad()
            {
                mImageIconSubItem = mGo.GetComponent<GARBEZOImage>("Icon");
                mTextNumSubItem = mGo.GetComponent<GARBEZOText>("Num");
                mTextTaskDescSubItem = mGo.GetComponent<GARBEZOText>("Task");
                mTextStateTipsSubItem = mGo.GetComponent<GARBEZOText>("StateTips");
            }
        }

        /// <summary>
        /// Tab indices as reported by the tab group. They also choose the countdown end time and
        /// which task group RefreshContent lists.
        /// </summary>
        private const int TAB_TASK_WEEK = 0; // 周任务
        private const int TAB_TASK_SEASON = 1; // 赛季任务
        private int mTabIndex;
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// The running level-bar animation. It is killed before each new one starts and on hide.
        /// </summary>
        private Sequence mSequence;
        
        /// <summary>
        /// Marks mLevelExpCur as not yet set; RefreshSlider then draws without animating.
        /// </summary>
        private const int UNSET_VALUE = -1;
        private const float SLIDER_ANIM_DELAY = 1f;
        private const float SLIDER_ANIM_DURATION = 0.3f;
        private List<int> mTaskIDs = new List<int>();
        /// <summary>
        /// Level and score the top bar last finished animating to. It changes only in the tween's
        /// OnComplete and in OnShown.
        /// </summary>
        private (int level, int exp) mLevelExpCur = (UNSET_VALUE, UNSET_VALUE);
        /// <summary>
        /// Target of the newest animation started. RefreshSlider compares it to decide whether a
        /// refresh brings new values.
        /// </summary>
        private (int level, int exp) mLevelExpExpect = (UNSET_VALUE, UNSET_VALUE);

        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            // The scroll view builds TaskTemplate cells from the template object and fills each
            // visible cell through BindTaskItemData.
            LoopScrollFactory.Create<TaskTemplate>(mLoopScrollContent, mGoTaskTemplate, BindTaskItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // The content ID keys the CActvKVKBP config used for the level bar, red points and
            // task groups.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            mTabIndex = TAB_TASK_WEEK;
            var activity = G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(mActivityId);
            var battlePassLevel = ActivityUtils.GetKvkBattlePassScoreLevel(activity, out var extraLevel);
            // Level includes the extra level. Current and expected values are both set to the
            // present state, so the first RefreshSlider after showing draws the bar directly
            // instead of animating.
            mLevelExpCur = (battlePassLevel + extraLevel, (int)activity.progressScore);
            mLevelExpExpect = (mLevelExpCur.level, mLevelExpCur.exp);
            // OnShown itself doesn't call RefreshView; it only selects the week tab here.
            mTabGroup.SwitchTab(mTabIndex, true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Killing the sequence skips its OnComplete, so mLevelExpCur keeps its pre-animation
            // value until OnShown sets it again.
            UIHelper.StopTiming(mTextTime);
            mSequence?.Kill();
            mSequence = null;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshSubActivityTaskUI, OnRefreshSubActivityTaskUI, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Flies the battle-pass item icon to the level slider with the gained amount, score minus
        /// oldScore. It then redraws the top, which starts the bar animation.
        /// </summary>
        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore) 
        {
            if (activityId != mActivityId)
                return;
            var kvkBattlePassCfg = CActvKVKBP.I(mContentID);
            if (kvkBattlePassCfg != null)
            {
                var flyData = new UIResourceFly.FlyPositionData()
                {
                    pos = mSliderProgress.transform.position
                };
                UIResourceFly.Fly(kvkBattlePassCfg.Item, score - oldScore, null, flyData);
            }
            RefreshTop();
        }

        
        private void OnRefreshSubActivityTaskUI(long activityId)
        {
            if (activityId != mActivityId)
                return;
            RefreshView();
        }

        /// <summary>
        /// Both task events rebuild the list without refill, so visible cells are rebound in place.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;
            RefreshView();
        }

        private void OnClickTab(int idx)
        {
            // Unknown indices keep the current tab. A tab click always rebuilds the list with
            // refill.
            mTabIndex = idx switch
            {
                TAB_TASK_WEEK => TAB_TASK_WEEK,
                TAB_TASK_SEASON => TAB_TASK_SEASON,
                _ => mTabIndex,
            };
            RefreshView(true);
        }

        private void RefreshView(bool refill = false)
        {
            UIHelper.StopTiming(mTextTime);
            var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
            // The week tab counts down to the weekly task end; the season tab and any other index
            // count to the activity end. The old timer is stopped first, so only one timer drives
            // mTextTime.
            var endTime = mTabIndex switch
            {
                TAB_TASK_WEEK => activityMeta.GetWeekTaskEndTime(mActivityId),
                TAB_TASK_SEASON => activityMeta.GetActivityEndTime(mActivityId),
                _ => activityMeta.GetActivityEndTime(mActivityId),
            };
            UIHelper.StartTiming(mTextTime, endTime, "Text_KVK_BP_Task_Time");
            RefreshTop();
            RefreshContent(refill);
        }

        private void RefreshTop()
        {
            var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
            var kvkCfg = CActvKVKBP.I(mContentID);
            if (kvkCfg != null)
            {
                var activity = activityMeta.GetActivityData(mActivityId);
                // Same level calculation as OnShown, so RefreshSlider sees equal values when
                // nothing changed.
                var battlePassLevel = ActivityUtils.GetKvkBattlePassScoreLevel(activity, out var extraLevel);
                var levelExp = (battlePassLevel + extraLevel, (int)activity.progressScore);
                RefreshSlider(levelExp);

                // 处理红点
                RedPointComponentHelper.AddRedPoint(mGoSeasonTab, RedPointType.ActivityKvkBpTask, mActivityId, kvkCfg.SeasonTask, RedPointMode.Point, true);
                // Red points on the season and week tabs are keyed by each tab's task group ID,
                // the same IDs RefreshContent lists.
                RedPointComponentHelper.AddRedPoint(mGoWeekTab, RedPointType.ActivityKvkBpTask, mActivityId, activity.kvkBpData.weekTaskGroupId, RedPointMode.Point, true);
            }

            // The claim-all button shows only while some task reward is still unclaimed.
            var hasClaimable = activityMeta.CheckHasUnReceiveActivityKvkBattlePassTask(mActivityId);
            mBtnClaimAll.SetActive(hasClaimable);
        }

        /// <summary>
        /// Draws directly when not yet set, or when both the finished and pending values equal the
        /// new ones. Otherwise it tweens the score from mLevelExpCur.exp to the new score after a 1
        /// s delay over 0.3 s. Example: current score 150 and new score 250 move the bar through
        /// 150 to 250, recomputing the level at each step.
        /// </summary>
        private void RefreshSlider((int level, int exp) levelExp)
        {
            // Killing a tween before its OnComplete leaves mLevelExpCur at the old value, so a new
            // refresh restarts the animation from there.
            mSequence?.Kill();
            if (mLevelExpCur == (UNSET_VALUE, UNSET_VALUE) ||
                (mLevelExpCur == levelExp && mLevelExpExpect == levelExp))
            {
                // 不刷新
                ShowTopSlider(levelExp);
                return;
            }

            mLevelExpExpect = levelExp; // 记录这次进度是个缓存值
            float expNum = mLevelExpCur.exp;
            mSequence = DOTween.Sequence();
            mSequence.AppendInterval(SLIDER_ANIM_DELAY);
            mSequence.Append(DOTween.To(() => expNum, x => expNum = x, levelExp.exp, SLIDER_ANIM_DURATION)
                .SetEase(Ease.Linear).OnUpdate(() =>
                {
                    // During the tween the level comes from score alone via
                    // GetKvkBattlePassScoreLevelByScore, not the level-plus-extra sum. OnComplete
                    // then shows the exact target.
                    var battlePassLevel = ActivityUtils.GetKvkBattlePassScoreLevelByScore(mContentID, (int)expNum);
                    var curLevelExp = (battlePassLevel, (int)expNum);
                    ShowTopSlider(curLevelExp);
                }).OnComplete(() =>
                {
                    mLevelExpCur = levelExp;
                    ShowTopSlider(levelExp);
                }));
        }

        /// <summary>
        /// Shows the score within the next level. nextLevel is level + 1, capped at the reward
        /// group's max level, which defaults to 1. Example: next-level UpgradeTotalCount 200,
        /// LvIntegral 100 and score 250 show 50 / 100 and a value of 0.5.
        /// </summary>
        private void ShowTopSlider((int level, int exp) levelExp)
        {
            var kvkCfg = CActvKVKBP.I(mContentID);
            if (kvkCfg != null)
            {
                var rewardGroup = kvkCfg.Reward;
                var maxLevel = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(rewardGroup, 1);
                var nextLevel = Mathf.Min(levelExp.level + 1, maxLevel);
                var cfgId = ActivityUtils.NewKvkBattlePassRewardCfgID(rewardGroup, nextLevel);
                var cfg = CActvKVKBPReward.I(cfgId);
                if (cfg != null)
                {
                    var allScore = cfg.LvIntegral;
                    var expNum = levelExp.exp;
                    var showValue = expNum - cfg.UpgradeTotalCount;
                    // At max level, nextLevel equals the max, so one more LvIntegral is subtracted
                    // and the remainder wraps. Example: UpgradeTotalCount 900, LvIntegral 100 and
                    // score 1250 give 250, then 250 % 100 = 50.
                    if (levelExp.level >= maxLevel) // 满级了
                    {
                        showValue = expNum - cfg.UpgradeTotalCount - cfg.LvIntegral;
                        showValue = showValue % allScore;
                    }

                    mTextSlider.text = String.Format("{0} / {1}", showValue, allScore);
                    mSliderProgress.value = (float) showValue / allScore;
                    mTextProgressLevel.text = LocalizationMgr.Format("Text_KVK_BP_Level", levelExp.level);
                }
            }
        }

        /// <summary>
        /// Each sub-group adds only its first task ID, and TaskTemplate later resolves which task
        /// of that group to show. Single tasks are appended after them.
        /// </summary>
        private void RefreshContent(bool refill = false)
        {
            mTaskIDs.Clear();
            var kvkCfg = CActvKVKBP.I(mContentID);
            if (kvkCfg != null)
            {
                var activity = G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(mActivityId);
                // The week tab uses the player's week group ID from activity data, or 0 if
                // missing. The season tab uses the configured season group. An ID absent from
                // GroupInfos leaves the list empty.
                var groupID = mTabIndex switch
                {
                    TAB_TASK_WEEK => activity?.kvkBpData?.weekTaskGroupId ?? 0,
                    TAB_TASK_SEASON => kvkCfg.SeasonTask,
                    _ => 0,
                };
                if (CActvKVKBPTask.Instance.GroupInfos.TryGetValue(groupID, out var group))
                {
                    foreach (var subGroup in group.GroupTaskInfos)
                    {
                        if (subGroup.Value.Vals.Count > 0)
                        {
                            mTaskIDs.Add(subGroup.Value.Vals.FirstOrDefault());
                        }
                    }
                    mTaskIDs.AddRange(group.SingleTaskIDs);
                }
            }

            var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
            // Sorted by group state ascending, then by ID. Example: states 0 and 2 put the state-0
            // task first; with equal states, ID 1001 comes before 1002.
            mTaskIDs.Sort((t1, t2) =>
            {
                var v1 = activityMeta.GetKvkBattlePassTaskGroupState(mActivityId, t1);
                var v2 = activityMeta.GetKvkBattlePassTaskGroupState(mActivityId, t2);
                if (v1 != v2)
                    return v1 - v2;
                return t1 - t2;
            });
            
            // 刷新列表
            mLoopScrollContent.totalCount = mTaskIDs.Count;
            // Sets the cell count and rebinds cells. refill is true only after a tab click.
            mLoopScrollContent.RefreshCells(refill);
        }
        
        private void BindTaskItemData(TaskTemplate model, int index)
        {
            // ScrollToTarget is passed to each cell so an expanded row can bring itself into view.
            model.ShowTask(mActivityId, mTaskIDs[index], ScrollToTarget);
        }

        private void ScrollToTarget(int taskID)
        {
            // The ID is looked up in the current sorted list. An ID no longer listed is ignored.
            int index = mTaskIDs.IndexOf(taskID);
            if (index >= 0)
            {
                mLoopScrollContent.ScrollToCellWithinTime(index, 0.1f);
            }
        }
        
        private void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            // Opens the upgrade window with this window's activity and config IDs.
            WndMgr.Show<UIActvBattlePassUpgrade>(new UIActivityData {ActivityId = mActivityId, CfgId = mActivityCfgId});
        }

        private void OnBtnClaimAllTrigger(GameObject go, PointerEventData data)
        {
            // Requests every claimable task reward at once. A failing result pops its error tip.
            var errCode = G.Player.GetMeta<Logic.ActivityMeta>().ReqReceiveActivityAllKvkBattlePassTaskReward(mActivityId);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        /// <summary>
        /// Paths are relative to the window root. The three buttons get click listeners, and their
        /// objects are stored in the fields below.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTaskTemplate = GameObject.FindByFullPath("Animation/Content/LoopVerticalScrollRect/Viewport/Content/TaskTemplate");
            mGoWeekTab = GameObject.FindByFullPath("Animation/Tab/LayoutTab/Week");
            mGoSeasonTab = GameObject.FindByFullPath("Animation/Tab/LayoutTab/Season");
            mTextProgressLevel = GameObject.GetComponent<GARBEZOText>("Animation/Level/Level/Text");
            mSliderProgress = GameObject.GetComponent<Slider>("Animation/Level/Slider");
            mTextSlider = GameObject.GetComponent<GARBEZOText>("Animation/Level/Slider/Text");
            mTabGroup = GameObject.GetComponent<TabGroupController>("Animation/Tab");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Content/LoopVerticalScrollRect");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Animation/Tips/Txt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/BG/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/Level/BtnAdd", OnBtnAddTrigger, out mBtnAdd);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/Award/UIBtnCommon", OnBtnClaimAllTrigger, out mBtnClaimAll);
        }
        
        protected UnityEngine.GameObject mGoTaskTemplate;
        protected UnityEngine.GameObject mGoWeekTab;
        protected UnityEngine.GameObject mGoSeasonTab;
        protected GARBEZO.UI.GARBEZOText mTextProgressLevel;
        protected UnityEngine.UI.Slider mSliderProgress;
        protected GARBEZO.UI.GARBEZOText mTextSlider;
        protected TabGroupController mTabGroup;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZO.UI.GARBEZOText mTextTime;
        protected UnityEngine.GameObject mBtnClose;
        protected UnityEngine.GameObject mBtnAdd;
        protected UnityEngine.GameObject mBtnClaimAll;
    }
}
