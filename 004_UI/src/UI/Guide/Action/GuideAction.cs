/*
 * Base class for one guide step. Execute loads the action and target configs, lets a subclass add
 * check tasks, registers UI and guide events, appends the action's condition task and starts
 * SyncTask as a fire-and-forget loop. SyncTask evaluates the tasks only after SetCheck has armed a
 * check. It ends in TaskSuccess when every task succeeds, and in TaskFail when a task fails or the
 * token is cancelled. A version counter lets an outdated loop end without calling either.
 * Subclasses react in Success, usually through OnNext, which tears the step down and raises
 * NextGuide.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine.EventSystems;
// ReSharper disable InConditionalAccessExpression
// ReSharper disable UseNullPropagationWhenPossibleAttribute.Global

namespace UI.Guide.Action
{
    public abstract class GuideAction
    {
        /// <summary>
        /// 是否更新运行
        /// </summary>
        protected bool updateEnable;

        protected CGuideActionCfg actionCfg;
        /// <summary>
        /// Looked up from actionCfg.TargatID on each Execute. Its Delay postpones the first check,
        /// and subclasses read its OwnerName.
        /// </summary>
        protected CGuideTargetCfg targetCfg;
        /// <summary>
        /// 是否处于更新状态
        /// </summary>
        private bool mIsUpdate;
        /// <summary>
        /// 当前任务state
        /// </summary>
        protected readonly List<UIGuideTask> tasks = new List<UIGuideTask>();
        /// <summary>
        /// 触控事件对象
        /// </summary>
        private PointerEventData mEventData;
        /// <summary>
        /// 动作id
        /// </summary>
        public int ActionID => actionCfg?.ID ?? 0;
        /// <summary>
        /// 开始执行动作
        /// </summary>
        public void Execute(CGuideActionCfg cfg)
        {
            // The configs must be loaded first, because SyncTask reads targetCfg.Delay and
            // subclass hooks read actionCfg.
            UpdateConfig(cfg);

            // Drops tasks left from an earlier run before the subclass hook adds this step's own
            // tasks.
            tasks.Clear();
            AddTask();
            RegisterEvent();

            // The condition task is appended after the subclass tasks, so each pass checks it
            // last.
            ConditionTask conditionTask = ConditionMgr.GetCondition(cfg.ID);
            tasks.Add(conditionTask);
            // An existing source is reused rather than replaced. Only Cancel disposes it and sets
            // it to null.
            mTaskToken ??= new CancellationTokenSource();
            // Arms the first check and starts the timeout clock; without this the loop would wait
            // for an event.
            SetCheck();
            // Bumping the version marks any earlier SyncTask as outdated. Example: a first Execute
            // runs with version 1, and a second Execute sets mVersion to 2; whenever the first
            // loop ends, it sees 1 != 2 and only logs.
            mVersion++;
            SyncTask(this.mVersion, mTaskToken.Token).Forget();
        }
        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // Cancelling mTaskToken makes a running SyncTask end with Failure, and if the version
            // is unchanged that path still calls TaskFail.
            ResetTask();
            UnregisterEvent();
            mTaskToken?.Cancel();
            mTaskToken?.Dispose();
            mTaskToken = null;
            // Cancelling mUpdateToken stops the Update loop through its awaited delay, even while
            // mIsUpdate is still true.
            mUpdateToken?.Cancel();
            mUpdateToken?.Dispose();
            mUpdateToken = null;
        }
        /// <summary>
        /// 释放
        /// </summary>
        protected virtual void Dispose()
        {
            tasks.Clear();
        }
        /// <summary>
        /// 注册全局事件
        /// </summary>
        protected virtual void RegisterEvent()
        {
            // All four events only re-arm the check through SetCheck; none of them evaluates the
            // tasks itself.
            EventMgr.I.RegisterEvent<System.Type>(TEventTypeCCommon.ShowUI, OnUIOpen, this);
            EventMgr.I.RegisterEvent<System.Type>(TEventTypeCCommon.HideUI, OnUIHide, this);
            EventMgr.I.RegisterEvent(TEventType.OnShowBubble, OnShowBubble, this);
            EventMgr.I.RegisterEvent(TEventType.OnCheckOnce, OnCheckOnce, this);
        }

        private void OnUIOpen(System.Type uiType)
        {
            // The guide's own window opening or closing is ignored, so showing the overlay does
            // not re-arm the check or the timeout.
            if (uiType.Name == "UIGuide")
            {
                return;
            }
            SetCheck();
        }
        
        private void OnUIHide(System.Type uiType)
        {
            if (uiType.Name == "UIGuide")
            {
                return;
            }
            SetCheck();
        }
        
        private void OnCheckOnce()
        {
            SetCheck();
        }
        private void OnShowBubble()
        {
            SetCheck();
        }

        private long mLastTime = 0;
        /// <summary>
        /// Set by SetCheck and cleared by SyncTask just before it evaluates the tasks, so each
        /// armed check runs one pass.
        /// </summary>
        private bool mCheckOnce = false;
        /// <summary>
        /// Lets the timeout fire CloseGuide once per SetCheck rather than on every frame after the
        /// limit.
        /// </summary>
        private bool mCheckTimeOut = false;
        /// <summary>
        /// Compared with GameTime.LocalTime values. A check armed at 10000 closes the guide on the
        /// first fixed update after 12000, unless a later SetCheck resets mLastTime.
        /// </summary>
        private const long CHECK_TIME_OUT = 2000;
        
        private void SetCheck()
        {
            mCheckOnce = true;
            mCheckTimeOut = true;
            mLastTime = GameCommon.GameTime.LocalTime;
        }

        /// <summary>
        /// 注销全局事件(引导结束)
        /// </summary>
        protected virtual void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        /// <summary>
        /// 重置
        /// </summary>
        protected virtual void ResetTask()
        {
        }
        /// <summary>
        /// 添加任务
        /// </summary>
        protected virtual void AddTask()
        {

        }
        /// <summary>
        /// 执行成功
        /// </summary>
        protected virtual void Success(){}
        /// <summary>
        /// 执行失败
        /// </summary>
        protected virtual void Failed(){}
        /// <summary>
        /// 引导存在描边
        /// </summary>
        protected virtual void OnUpdate()
        {
            
        }
        /// <summary>
        /// 跳下一步引导
        /// </summary>
        /// <param name="isClickTarget">是否点击引导的目标</param>
        protected void OnNext(bool isClickTarget = true)
        {
            mIsUpdate = false;
            Cancel();
            // This step's listeners and tokens are released first, and both configs are null by
            // the time NextGuide is raised.
            UIGuideMgr.Instance.UpdateGuideStatus();
            actionCfg = null;
            targetCfg = null;
            EventMgr.I.FireEvent(TEventType.NextGuide);
        }
        
        /// <summary>
        /// 执行检查任务(每帧更新触发一次,直到满足条件)
        /// </summary>
        private async UniTaskVoid SyncTask(int version, CancellationToken token)
        {
            async UniTask<bool> WaitForFixedUpdateWithCancel()
            {
                // Returns true on cancellation instead of throwing, and the loop turns that into
                // Failure.
                return await UniTask.WaitForFixedUpdate(token).SuppressCancellationThrow();
            }
            TaskStatus status = TaskStatus.Running;
            string cancelReason = string.Empty;
            // The delay runs once, before the loop. A null targetCfg or a Delay of 0 or less skips
            // it.
            if (targetCfg is { Delay: > 0 })
            {
                //如果引导延时时间大于0   一开始先等待引导延时
                var cancelled = await UniTask.Delay(System.TimeSpan.FromMilliseconds(targetCfg.Delay), ignoreTimeScale: false, PlayerLoopTiming.Update, token).SuppressCancellationThrow();
                if (cancelled)
                {
                    status = TaskStatus.Failure;
                    cancelReason = "cancel in delay";
                }
            }
        
            if (tasks.Count == 0) status = TaskStatus.Success;//引导任务为空时判断成功
            while (status == TaskStatus.Running)
            {
                if (await WaitForFixedUpdateWithCancel())
                {
                    status = TaskStatus.Failure;
                    cancelReason = "cancel in loop";
                    break;
                }
            
                if (mCheckTimeOut && GameCommon.GameTime.LocalTime - mLastTime > CHECK_TIME_OUT)
                {
                    EventMgr.I.FireEvent(TEventType.CloseGuide);
                    UIGuideMgr.GuideLog("[Guide] 超时关闭UIGuide");
                    mCheckTimeOut = false;
                }
                
                // While no check is armed, tasks that are still Running are not updated; the loop
                // idles until an event calls SetCheck.
                if (!mCheckOnce) continue;
                // A SetCheck that arrives during this wait is absorbed by the pass that follows,
                // because the flag is cleared only afterwards.
                if (await UniTask.Delay(System.TimeSpan.FromSeconds(0.1), ignoreTimeScale: false, PlayerLoopTiming.Update, token).SuppressCancellationThrow())
                {
                    status = TaskStatus.Failure;
                    cancelReason = "cancel in check once";
                    break;
                }
                mCheckOnce = false;
                var allayTask = true;
                using var releaser = StringBuilderCache.Acquire(out var taskResultStr, 256);
                // With logging off, result is null and every Append below is skipped through ?..
                // The pooled builder is still released at the end of each iteration.
                StringBuilder result = UIGuideMgr.EnableGuideLog ? taskResultStr : null;
                result?.Append("[Guide] ###### ").Append(GetType().Name).Append(" ")
                    .Append(ActionID).Append(" Tasks : ");
                foreach (var task in tasks)
                {
                    // Finished tasks are not updated again, so a task that reached Success keeps
                    // that status across passes.
                    if (task.guideStatus != TaskStatus.Failure && task.guideStatus != TaskStatus.Success)
                    {
                        //如果任务状态不等于失败或成功则执行任务方法（条件检查
                        task.Update();
                    }
                    result?.Append(task.GetType().Name).Append(":").Append(task.guideStatus.ToString())
                        .Append(" | ");
                    if (task.guideStatus != TaskStatus.Success)
                    {
                        allayTask = false;
                        //如果任务状态等于失败，则下次再执行检查
                        if (task.guideStatus == TaskStatus.Failure)
                        {
                            status = TaskStatus.Failure;
                            cancelReason = $"task {task} failed";
                            // Stops at the first failed task, so the tasks after it are not
                            // updated in this pass.
                            break;
                        }
                    }
                }
                result?.Append(" #########");
                if (result != null)
                {
                    UIGuideMgr.GuideLog(result.ToString());
                }
                if (allayTask)
                {
                    status = TaskStatus.Success;
                }
            }
            // An outdated run ends here with only a debug log, so only the loop started by the
            // latest Execute calls TaskSuccess or TaskFail.
            if (version != mVersion)
            {
                D.I?.DebugFormat("{0} version changed {1} != {2}", GetType().Name, version, mVersion);
            }else if (status is TaskStatus.Success)
            {
                TaskSuccess();
            }
            else
            {
                D.I?.ErrorFormat("{0} 执行失败 actionID:{1} reason:{2}", GetType().Name, ActionID, cancelReason);
                TaskFail();
            }
        }
        /// <summary>
        /// 任务成功
        /// </summary>
        private void TaskSuccess()
        {
            // A subclass that calls OnNext inside Success has already cancelled both tokens and
            // cleared both configs by the time the lines below run.
            Success();
            Dispose();
            Logic.GameInputManager.Instance.DelayActivateES();
            if (!updateEnable)
            {
                return;
            }
            mIsUpdate = true;
            // Creates a fresh source when OnNext or Cancel has set the old one to null.
            mUpdateToken ??= new CancellationTokenSource();
            Update(mUpdateToken.Token).Forget();
        }
        /// <summary>
        /// 任务失败
        /// </summary>
        private void TaskFail()
        {
            // Unlike Cancel, this path leaves both tokens alive, so the next Execute reuses
            // mTaskToken.
            UnregisterEvent();
            Failed();
            Logic.GameInputManager.Instance.ActivateES();

            // 切换tab等异常会导致引导失败，强制关闭一次
            EventMgr.I.FireEvent(TEventType.CloseGuide);
        }
        /// <summary>
        /// 更新信息
        /// </summary>
        private void UpdateConfig(CGuideActionCfg cfg)
        {
            actionCfg = cfg;
            targetCfg = CGuideTarget.I(actionCfg.TargatID);
        }

        /// <summary>
        /// 开启动画
        /// </summary>
        private async UniTaskVoid Update(CancellationToken token)
        {
            // Each iteration waits 0.1 seconds before calling OnUpdate, so the first call comes
            // one wait after TaskSuccess.
            while (mIsUpdate)
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(0.1), ignoreTimeScale: false, PlayerLoopTiming.Update, token);
                OnUpdate();
            }
        }
        
        private CancellationTokenSource mUpdateToken;
        private CancellationTokenSource mTaskToken;
        private int mVersion;
    }
}
