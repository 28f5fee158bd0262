/*
 * Drives the task entry in the main screen's left list, showing one recommended task with its
 * icon, title and progress. Visibility depends on whether the daily or newbie task function is
 * unlocked. When the bar is visible, RefreshDesc picks between a finished guide task, the
 * recommended daily task and the current guide task, and fills either the normal or the finish
 * background. Every registered task event, and showing the widget, leads into Refresh, so the
 * display is rebuilt rather than patched. Clicking anywhere on the bar opens the task main window.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using GameEvent;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.EventSystems;

namespace UI
{
    [UINodeDescribe(typeof(UIMain), "content/Left_list/Task/GuideTask")]
    public class TaskBar : UIWidget
    {
        /// <summary>
        /// These are two alternative backgrounds, each with its own description text, and
        /// RefreshDesc turns on at most one of them.
        /// </summary>
        private GameObject mGoNormal;
        private GameObject mGoFinish;
        private GARBEZOText mTextNormalDesc;
        private GARBEZOText mTextFinishDesc;
        private GARBEZOImage mImgIcon;
        private GARBEZOText mTextTitle;

        public TaskBar()
        {
        }

        public TaskBar(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoNormal = mGo.FindByFullPath("bg_normal");
            mGoFinish = mGo.FindByFullPath("bg_finish");
            mTextNormalDesc = mGo.GetComponent<GARBEZOText>("bg_normal/task_desc");
            mTextFinishDesc = mGo.GetComponent<GARBEZOText>("bg_finish/task_desc");
            mImgIcon = mGo.GetComponent<GARBEZOImage>("Icon");
            mTextTitle = mGo.GetComponent<GARBEZOText>("Text_title");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnTaskTrigger);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            RedPointComponentHelper.AddRedPoint(this.mGo, Red.RedPointType.TaskEntrance, redPointMode: Red.RedPointMode.Point);
        }

        /// <summary>
        /// Both daily-task refresh events go straight to Refresh. The handlers that take arguments
        /// ignore them, including the error code on claim acks, and also just call Refresh.
        /// </summary>
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, int>(TEventType.GuideTaskCurChapterChanged, OnGuideTaskCurChapterChanged, this);
            EventMgr.I.RegisterEvent<Dictionary<int, long>>(TEventType.GuideTaskProgressChanged, OnGuideTaskProgressChanged, this);
            EventMgr.I.RegisterEvent(TEventType.DailyTaskRefresh, Refresh, this);
            EventMgr.I.RegisterEvent(TEventType.DailyTaskUpdateTasks, Refresh, this);
            EventMgr.I.RegisterEvent<int, ErrorCode>(TEventType.DailyTaskClaimScoreAck, OnDailyTaskClaimScore, this);
            EventMgr.I.RegisterEvent<IReadOnlyList<int>, ErrorCode>(TEventType.DailyTaskClaimBoxRewardAck, OnDailyTaskClaimBoxReward, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }

        /// <summary>
        /// Removes every handler registered with this widget as owner in one call.
        /// </summary>
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnShow()
        {
            Refresh();
        }

        /// <summary>
        /// If neither function is unlocked, the whole bar is hidden and RefreshDesc is skipped, so
        /// no task config is read.
        /// </summary>
        private void Refresh()
        {
            var metaFunction = G.Player.GetMeta<Logic.FunctionUnlockMeta>();
            if (metaFunction.IsUnlock(FunctionType.DailyTask) || metaFunction.IsUnlock(FunctionType.NewbieTask))
            {
                GameObject.SetActive(true);
                RefreshDesc();
            }
            else
            {
                GameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The priority order is a finished guide task first, then any recommended daily task, then
        /// the guide task in progress. The icon and title are switched in every branch before the
        /// backgrounds are set, so they match whichever task is described.
        /// </summary>
        private void RefreshDesc()
        {
            UIHelper.GetRecommendGuideTask(out var isNewbieGuideTask, out var isFinish, out var taskCfgID);
            UIHelper.GetRecommendDailyTask(out var isUnlockAllDailyTask, out var dailyTask);

            Text textDesc;
            ITaskCfg taskCfg;
            long curProgress;

            if (isFinish)
            {
                SetToGuideTask();
                mGoNormal.SetActive(false);
                mGoFinish.SetActive(true);
                textDesc = mTextFinishDesc;
                taskCfg = CGuideTask.I(taskCfgID);
                curProgress = G.Player.GetMeta<Logic.GuideTaskMeta>().GetTaskProgress(taskCfgID);
            }
            else if (dailyTask != null)
            {
                SetToDailyTask();
                // The normal background is used when every daily task is unlocked or the task is
                // not yet claimable. For example, isUnlockAllDailyTask false with state CanClaim
                // falls through to the finish background below.
                if (isUnlockAllDailyTask || dailyTask.state != alteria.DailyTaskState.CanClaim)
                {
                    mGoNormal.SetActive(true);
                    mGoFinish.SetActive(false);
                    textDesc = mTextNormalDesc;
                }
                else
                {
                    // 那必是可领取的日常也不是未解锁
                    // 注意：因为日常任务领奖后不会自动接取下一波日常，因此此处跟可领取任务一样返回finish inactive
                    mGoNormal.SetActive(false);
                    mGoFinish.SetActive(true);
                    textDesc = mTextFinishDesc;
                }
                taskCfg = CDailyTask.I(dailyTask.taskCfgID);
                curProgress = dailyTask.progress;
            }
            else
            {
                SetToGuideTask();
                // For a newbie guide task, both backgrounds are hidden and the method returns
                // before any description is built.
                if (isNewbieGuideTask)
                {
                    mGoNormal.SetActive(false);
                    mGoFinish.SetActive(false);
                    return;
                }
                else
                {
                    mGoNormal.SetActive(true);
                    mGoFinish.SetActive(false);
                    textDesc = mTextNormalDesc;
                    taskCfg = CGuideTask.I(taskCfgID);
                    curProgress = G.Player.GetMeta<Logic.GuideTaskMeta>().GetTaskProgress(taskCfgID);
                }
            }

            // Only the three branches that assign a config reach this point. A missing config is
            // logged, and the previous description text is left as it is.
            if (taskCfg == null)
            {
                D.I?.Error($"TaskBar.RefreshDesc: taskCfg is null", true);
                return;
            }

            using (StringBuilderCache.Acquire(out var sb))
            {
                // Builds the localized description followed by the progress in parentheses. For
                // example, progress 3 against a config Count of 10 gives the description followed
                // by (3/10).
                sb.Append(LocalizationMgr.Get(UIHelper.GetTaskDesc(taskCfg)))
                    .Append('(').Append(curProgress).Append('/').Append(taskCfg.Count).Append(')');
                textDesc.text = sb.ToString();
            }
        }

        private void SetToGuideTask()
        {
            UIHelper.SetImageWithDisplayKey(mImgIcon, "DK_img_Main_activity_icon_1");
            // The title receives the key string itself, and no lookup is done here.
            mTextTitle.text = "Text_System_Name_1";
        }

        private void SetToDailyTask()
        {
            UIHelper.SetImageWithDisplayKey(mImgIcon, "DK_img_Main_activity_icon_4");
            mTextTitle.text = "Text_Daily_task_Name";
        }

        private void OnGuideTaskCurChapterChanged(int chapterCfgID, int oldChapterCfgID)
        {
            Refresh();
        }

        private void OnGuideTaskProgressChanged(Dictionary<int, long> progress)
        {
            Refresh();
        }

        private void OnDailyTaskClaimScore(int taskCfgID, ErrorCode errCode)
        {
            Refresh();
        }

        private void OnDailyTaskClaimBoxReward(IReadOnlyList<int> boxCfgIDs, ErrorCode errCode)
        {
            Refresh();
        }

        /// <summary>
        /// Only unlock changes of the two functions that gate visibility trigger a rebuild. The
        /// isUnlock flag is not read because Refresh rechecks both functions.
        /// </summary>
        private void OnFunctionStateChange(int functionID, bool isUnlock)
        {
            if (functionID == (int)FunctionType.DailyTask || functionID == (int)FunctionType.NewbieTask)
            {
                Refresh();
            }
        }

        private void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UITaskMain>(null);
        }
    }
}
