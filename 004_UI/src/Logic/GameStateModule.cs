/*
 * Keeps a table of game states keyed by ID and moves the game between them one change at a time.
 * The public Enter* methods and the login hooks all go through ChangeState. It refuses when
 * changes are not allowed, cancels the running change, drops queued ones and appends a new
 * ChangeData to Changes. Only the head of Changes runs, in DoChangeStateAsync, which exits the
 * current state, then prepares and enters the next one. Its finally block calls FinishChange,
 * which completes the caller's task and then either starts the next queued change or goes back to
 * the previous state after a failure. The player lifecycle hooks switch mChangeAuthority and
 * cancel pending work.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameBootInstall;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using GameState;
using MongoDB.Bson;
using Newtonsoft.Json.Linq;
using GARBEZO;
using UI;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    [Order(7)]
    public sealed class GameStateModule : GameFlowModule
    {
        /// <summary>
        /// Registered states by ID, filled in OnInit. An ID missing here is still accepted by
        /// ChangeState and results in exiting the current state without entering another.
        /// </summary>
        private readonly Dictionary<int, IGState> States = new Dictionary<int, IGState>();
        /// <summary>
        /// Change queue: index 0 is the change that is running or about to run, and later entries
        /// wait as Idle. Because CancelChanges drops every Idle entry before each new one is added,
        /// the list holds at most one running change followed by at most one waiting change.
        /// </summary>
        private readonly List<ChangeData> Changes = new List<ChangeData>();
        
        private enum ChangeAuthority
        {
            NONE = 0,
            ALLOW = 1,
            DISALLOW_LOSE_SERVER = 2,
            DISALLOW_PLAYER_DESTROYED = 3,
        }
        /// <summary>
        /// Gate for ChangeState: only ALLOW lets a change be queued. The default NONE, in force
        /// until OnPlayerCreatedAsync or OnPlayerRefresh runs, refuses just like the two DISALLOW
        /// values, which record why changes stopped for the trace key.
        /// </summary>
        private ChangeAuthority mChangeAuthority;
        
        private enum ChangeStatus
        {
            Idle = 0, // 初始状态
            Pending = 1, // 已处理中
            Exception = 2, // 因异常结束，该状态后会 exit 当前状态但不 enter 新状态
            Canceled = 3, // 因取消而结束，不会 exit 或 enter 任何 state
            Faulted = 4, // 因失败而结束，会 exit 当前状态但不 enter 新状态
            Succeeded = 5, // 正常结束，会 exit 当前状态并且 enter 新状态
        }
        
        private enum ChangeCancelReason
        {
            NONE = 0,
            LOSE_SERVER = 1,
            PLAYER_DESTROYED = 2,
            TO_NEW_STATE = 3,
            LINKED_TOKEN = 4,
        }
        
        /// <summary>
        /// One requested transition plus its result plumbing. tcs is what the caller awaits, and
        /// cts belongs to this record and is disposed when the change finishes or is dropped.
        /// fromStateID and fromStateData are filled only when the change starts, so they stay null
        /// for a change dropped while Idle.
        /// </summary>
        private class ChangeData
        {
            public int? fromStateID;
            public object fromStateData;
            public int toStateID;
            public object toStateData;
            public IChangeDisplay changeDisplay;
            public UniTaskCompletionSource<bool> tcs;
            public CancellationTokenSource cts;
            public ChangeStatus status;
            public ChangeCancelReason cancelReason;
            public string exceptionInfo;
        }

        /// <summary>
        /// Null before the first change, while a change is between exiting the old state and
        /// entering the new one, and after any change that exited without entering, such as an
        /// unregistered ID or a failed prepare.
        /// </summary>
        private IGState mCurrentState;
        
        /// <summary>
        /// Shared instances, reused by every change that is handed them.
        /// </summary>
        private LogoChangeDisplay mLogoChangeDisplay = new LogoChangeDisplay();
        private LoadingChangeDisplay mLoadingChangeDisplay = new LoadingChangeDisplay();


        public override bool OnInit()
        {
            // Each state supplies its own ID. An ID passed by an Enter* method that matches none
            // of these only exits the current state.
            ConfigState(new GSHome());
            ConfigState(new GSMapServer());
            ConfigState(new GSVisitOtherHome());
            ConfigState(new GSFishing());
            ConfigState(new GSTown());
            return base.OnInit();
        }

        public override void OnDestroy()
        {
            // States are destroyed without the current one being exited first.
            foreach (var p in States)
                p.Value.Destroy();
            States.Clear();
            
            base.OnDestroy();
        }

        public override async UniTask OnPlayerCreatedAsync(bool isReconnected, CancellationToken cancellationToken)
        {
            // Changes must be allowed before the ChangeState calls below, or they would be
            // refused.
            mChangeAuthority = ChangeAuthority.ALLOW;

            var funcUnlockMeta = G.Player?.GetMeta<FunctionUnlockMeta>();
            // The property pattern also rejects a null player or meta, so this branch runs only
            // when the meta exists and the newbie guide is not complete.
            if (funcUnlockMeta is { IsCompleteNewbieGuide: false })
            {
                funcUnlockMeta.RecordCompleteNewbieGuideReq();
                GameBoot.UILogo.SetProgressPhase(GameBootPhase.DetectLang);
                // ID -1 is never registered, so this change exits the current state and enters
                // nothing, leaving mCurrentState null before the cutscene plays.
                if (mCurrentState != null)
                {
                    // 重置当前状态
                    await ChangeState(-1, null, mLogoChangeDisplay, cancellationToken);
                }

                // 播放新手过场动画
                await Render.Scene.NewPlayerCutscene.PlayAsync(mLoadingChangeDisplay, cancellationToken);
            }
            
            cancellationToken.ThrowIfCancellationRequested();

            // Home is entered on a fresh login, when no state is current, or when the current
            // state cannot resume. Short-circuiting means OnReconnected is called only on a
            // reconnect with a live state; for example, a reconnect where OnReconnected returns
            // true gives enterHome false.
            var enterHome = !isReconnected || mCurrentState == null || !await mCurrentState.OnReconnected(false, cancellationToken);
            
            cancellationToken.ThrowIfCancellationRequested();
            
            D.I?.DebugFormat("OnPlayerCreatedAsync isReconnected={0} curState={1} enterHome={2}", isReconnected, mCurrentState?.GetType().Name, enterHome);

            WndMgr.Hide<UIReconnect>(false);

            if (enterHome)
            {
                // Reuses the logo overlay while it is still showing, so the first home entry
                // happens behind it.
                var changeDisplay = GameBoot.UILogo.ActiveSelf ? (IChangeDisplay)mLogoChangeDisplay : mLoadingChangeDisplay;
                // Retries until a change to the same ID EnterHome uses succeeds. A refused or
                // failed change returns false, and the only other way out of the loop is
                // cancellation of the token, which throws.
                while (!await ChangeState(102, null, changeDisplay, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            else
            {
                // 登录成功
                if (GameBoot.UILogo.ActiveSelf)
                {
                    GameBoot.UILogo.SetActive(false);
                }
            }
        }
        
        public override void OnLoseServer()
        {
            // Authority drops before cancelling, so any ChangeState issued while the cancelled
            // change unwinds is refused, including FinishChange's return to the old state.
            mChangeAuthority = ChangeAuthority.DISALLOW_LOSE_SERVER;
            CancelChanges(ChangeCancelReason.LOSE_SERVER);
            mCurrentState?.OnDisconnected(false);
        }
        
        public override void OnPlayerDestroyed(bool silent)
        {
            mChangeAuthority = ChangeAuthority.DISALLOW_PLAYER_DESTROYED;
            // Same order as OnLoseServer; silent is passed through to the state.
            CancelChanges(ChangeCancelReason.PLAYER_DESTROYED);
            mCurrentState?.OnDisconnected(silent);
        }
        
        public override void OnPlayerRefresh()
        {
            mChangeAuthority = ChangeAuthority.ALLOW;

            if (mCurrentState != null)
            {
                // Fire-and-forget: the bool from OnReconnected is ignored here, unlike in
                // OnPlayerCreatedAsync, where false leads into home.
                mCurrentState.OnReconnected(true, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
            }
            else
            {
                // With no current state there is nothing to resume, so home is entered and the
                // returned task is dropped.
                EnterHome();
            }
        }
        
        public int? AlreadyOrWillEnterStateID()
        {
            // Prefers the current state. Before the old state exits this is still the old ID;
            // after the exit mCurrentState is null, so the running change's target is returned.
            // Null when there is no state and no change.
            return mCurrentState?.ID ?? GetChangingData()?.toStateID;
        }

        public bool IsAlreadyOrWillEnterState(int stateID)
        {
            // Also true while a change to stateID is still preparing, because the running change's
            // target counts.
            return mCurrentState?.ID == stateID || GetChangingData()?.toStateID == stateID;
        }

        public bool IsEnteredState(int stateID)
        {
            // Stricter than IsAlreadyOrWillEnterState: false while any change is running, even if
            // the current state already matches.
            return mCurrentState?.ID == stateID && GetChangingData() == null;
        }

        public Type CurStateInitialUIType => mCurrentState?.InitialUIType;
        public IGState CurState => mCurrentState;
        /// <summary>
        /// 0 when there is no current state.
        /// </summary>
        public int CurStateID => mCurrentState?.ID ?? 0;
        public string CurStateName => mCurrentState?.GetType().Name;

        public string GetStateName(int stateID)
        {
            return States.TryGetValue(stateID, out var state) ? state.GetType().Name : null;
        }

        #region 进入世界地图

        /// <summary>
        /// Each Enter* method queues a change with the loading display and returns the caller's
        /// task. That task gives false when the change is refused, has invalid data, is cancelled,
        /// dropped or fails.
        /// </summary>
        public UniTask<bool> EnterWorldMap(long sceneID, Vector3? pos = null, long unitID = 0, long activity = 0, bool sendRequest = true, long mapServiceID = 0)
        {
            return ChangeState(1001, new GSMapServerData(sceneID, pos, unitID, activity, sendRequest, mapServiceID), mLoadingChangeDisplay);
        }

        #endregion
        
        #region 进入家园

        public UniTask<bool> EnterHome(UIData data = null)
        {
            return ChangeState(102, data, mLoadingChangeDisplay);
        }

        #endregion
        
        #region 访问其他玩家家园

        public UniTask<bool> EnterOtherHome(GSVisitOtherHomeData data)
        {
            return ChangeState(103, data, mLoadingChangeDisplay);
        }

        #endregion
        
        #region 捕鱼

        /// <summary>
        /// 进入闲置挂机活动
        /// </summary>
        /// <param name="data">闲置挂机活动参数</param>
        public UniTask<bool> EnterFishing(UIIdleMainActivityData data = null)
        {
            return ChangeState(104, data, mLoadingChangeDisplay);
        }

        #endregion

        #region 进入驻地

        public UniTask<bool> EnterTown()
        {
            return ChangeState(105, null, mLoadingChangeDisplay);
        }

        #endregion

        /// <summary>
        /// Plugin calls act only on the current state, so after the old state exits during a change
        /// they do nothing or return false.
        /// </summary>
        public void AddPlugin<T>(object data = null) where T : IGStatePlugin, new()
        {
            mCurrentState?.AddPlugin<T>(data);
        }

        public void RemovePlugin<T>() where T : IGStatePlugin
        {
            mCurrentState?.RemovePlugin<T>();
        }

        public bool HasPlugin<T>() where T : IGStatePlugin
        {
            return mCurrentState?.HasPlugin<T>() ?? false;
        }
        
        private void ConfigState(IGState state)
        {
            if (state == null)
                return;
            // TryAdd keeps the first state registered for an ID and only logs the duplicate.
            if (!States.TryAdd(state.ID, state))
                D.I?.ErrorFormat("重复配置游戏状态，ID={0}", state.ID);
        }

        private void CancelChanges(ChangeCancelReason cancelReason)
        {
            // The pooled list goes back to the pool when the using scope ends.
            using var changesPO = ListPool<ChangeData>.Get(out var list);
            
            // Walks backwards so RemoveAt does not shift entries not yet visited. Idle changes
            // leave the queue here, while the running one stays until its own FinishChange removes
            // it.
            for (int i = Changes.Count - 1; i >= 0; i--)
            {
                var c = Changes[i];
                if (c.status == ChangeStatus.Idle)
                {
                    Changes.RemoveAt(i);
                }
                list.Add(c);    // 遍历时不应修改Changes，所以缓存起来后续操作
            }

            foreach (var c in list)
            {
                if (c.status == ChangeStatus.Idle)   // 尚未开始处理的切换，直接以失败结束
                {
                    c.cts.Dispose();
                    // The caller of a dropped change gets false.
                    c.tcs.TrySetResult(false);
                }
                else
                {
                    var cts = c.cts;
                    // An already cancelled source is skipped, so the first reason sticks; for
                    // example, LOSE_SERVER after TO_NEW_STATE is not recorded.
                    if (cts != null && !cts.IsCancellationRequested)
                    {
                        c.cancelReason = cancelReason;
                        // Cancel only signals the change. DoChangeStateAsync then ends as
                        // Canceled, and its finally block removes the change through FinishChange.
                        cts.Cancel();
                        // 方便追踪问题
                        D.I?.InfoFormat("cancel change state [{0} -> {1}] status={2}", c.fromStateID?.ToString() ?? "null", c.toStateID.ToString(), c.status.ToString());
                    }
                }
            }
        }

        private ChangeData GetChangingData()
        {
            // Only the head can be running, because changes are started only at index 0; an Idle
            // head means nothing has started yet.
            if (Changes.Count > 0)
            {
                var c = Changes[0];
                if (c != null && c.status != ChangeStatus.Idle)
                    return c;
            }
            return null;
        }

        private UniTask<bool> ChangeState(int stateID, object data, IChangeDisplay changeDisplay, CancellationToken? cancellationToken = null)
        {
            // A refused request never touches the queue, so a running change carries on.
            if (mChangeAuthority != ChangeAuthority.ALLOW)
            {
                TraceExceptionUtils.TraceWithCaptureStacktrace($"ChangeState{stateID}_Forbidden_{mChangeAuthority}", false);
                return UniTask.FromResult(false);
            }

            if (States.TryGetValue(stateID, out var state))
            {
                // Data is validated only for registered states that hold data; an unknown ID skips
                // validation and still proceeds.
                if (state is IDataHolder sd)
                {
                    if (!sd.ValidateInputData(data))
                    {
                        TraceExceptionUtils.TraceWithCaptureStacktrace($"ChangeState{stateID}_InvalidData_{data}", false);
                        return UniTask.FromResult(false);
                    }
                }
            }
            
            Singleton<SdkManager>.Instance.TraceApplicationLog("ChangeState_" + stateID);
            
            // 取消正在处理的切换，丢弃队列中尚未开始的切换
            CancelChanges(ChangeCancelReason.TO_NEW_STATE);

            var change = new ChangeData
            {
                toStateID = stateID,
                toStateData = data,
                changeDisplay = changeDisplay,
                tcs = new UniTaskCompletionSource<bool>(),
                cts = cancellationToken != null ? CancellationTokenSource.CreateLinkedTokenSource(cancellationToken.Value) : new CancellationTokenSource(),
                status = ChangeStatus.Idle,
            };
            Changes.Add(change);
            // Starts at once only when nothing is ahead, otherwise the running change's
            // FinishChange starts it. For example, EnterHome during a pending EnterWorldMap leaves
            // [map (Pending, cancelled), home (Idle)]; once map unwinds as Canceled, FinishChange
            // starts home.
            if (Changes[0] == change && change.status == ChangeStatus.Idle)
                DoChangeStateAsync(change, change.cts.Token).Forget();

            return change.tcs.Task;
        }
        
        private void FinishChange(ChangeData change)
        {
            // Removed first so the head check below sees only waiting changes.
            Changes.Remove(change);
            change.cts.Dispose();

            var ok = change.status == ChangeStatus.Succeeded;
            // Only Succeeded gives true; Canceled, Faulted and Exception all give false.
            change.tcs.TrySetResult(ok);
            if (ok)
            {
                EventMgr.I.FireEvent(TEventType.GameStateChanged, change.fromStateID, change.toStateID);
            }

            // A queued change takes priority over returning to the previous state.
            if (Changes.Count > 0)
            {
                var c = Changes[0];
                if (c != null && c.status == ChangeStatus.Idle)
                    DoChangeStateAsync(c, c.cts.Token).Forget();
            }
            else if (change.status == ChangeStatus.Faulted || change.status == ChangeStatus.Exception)
            {
                // 切换失败且允许切换时，重新进入原来的状态
                if (mChangeAuthority == ChangeAuthority.ALLOW && change.fromStateID != null)
                {
                    // Re-enters with the data captured when this change started and the same
                    // display; the returned task is dropped.
                    ChangeState(change.fromStateID.Value, change.fromStateData, change.changeDisplay);
                }
            }
        }

        private async UniTaskVoid DoChangeStateAsync(ChangeData change, CancellationToken token)
        {
            var overallSW = ValueStopwatch.StartNew();
            try
            {
                // Set before the first await, so the change counts as running as soon as it is
                // started.
                change.status = ChangeStatus.Pending;

                token.ThrowIfCancellationRequested();

                // （切换到静止界面进行遮挡之前）记录旧状态 id 和数据
                var fromState = mCurrentState;
                var fromStateID = change.fromStateID = mCurrentState?.ID;
                // Old data is captured before the exit, so a failed change can re-enter the old
                // state with it.
                var fromStateData = change.fromStateData = (mCurrentState as IDataHolder)?.GetData();
                var toStateID = change.toStateID;
                D.I?.DebugFormat("ChangeState [{0} -> {1}] begin", fromStateID?.ToString() ?? "null", toStateID.ToString());

                // 这个延迟给 开始转换的逻辑 执行遮罩 等操作的时间
                await UniTask.NextFrame(PlayerLoopTiming.PreUpdate, token);

                // nextState is null for an unregistered ID; the display still starts and the old
                // state still exits.
                States.TryGetValue(toStateID, out var nextState);

                if (change.changeDisplay != null)
                {
                    await change.changeDisplay.StartAsync(nextState);
                }

                // 离开旧状态
                if (mCurrentState != null)
                {
                    var exitCurSW = ValueStopwatch.StartNew();
                    // Exit receives the target, possibly null. Clearing mCurrentState makes
                    // queries during the rest of the change report the change target.
                    mCurrentState.Exit(nextState);
                    mCurrentState = null;
                    D.I?.DebugFormat("ChangeState [{0} -> {1}] exit cur cost {2}", fromStateID?.ToString() ?? "null", toStateID.ToString(), exitCurSW.Elapsed.ToString());
                }

                if (nextState != null)
                {
                    var prepareNextSW = ValueStopwatch.StartNew();

                    // 准备切换时先保证之前的存档已持久化
                    GamePlayerPrefs.Save();

                    // A cancellation that arrives during StartAsync or Exit surfaces here, after
                    // the old state has already been exited.
                    token.ThrowIfCancellationRequested();

                    // 为 新状态 提供目标数据
                    (nextState as IDataHolder)?.AssignData(change.toStateData);

                    // 进入新状态之前做的异步准备
                    var (_, ok) = await nextState.Prepare(token).SuppressCancellationThrow();
                    // The discarded first element is the cancel flag, and a cancelled Prepare
                    // yields the default false. In both cases the half-prepared state is exited
                    // with null.
                    if (!ok)
                    {
                        nextState.Exit(null);
                    }
                    
                    // Separates the two false cases: with cancellation this throws and ends as
                    // Canceled, without it the change ends as Faulted.
                    token.ThrowIfCancellationRequested();
                    
                    D.I?.DebugFormat("ChangeState [{0} -> {1}] prepare next cost {2}", fromStateID?.ToString() ?? "null", toStateID.ToString(), prepareNextSW.Elapsed.ToString());
                        
                    // 进入新状态
                    if (ok)
                    {
                        var enterNextSW = ValueStopwatch.StartNew();

                        // Assigned before Enter, so code run from Enter already sees the new
                        // current state.
                        mCurrentState = nextState;
                        mCurrentState.Enter(fromState);
                        
                        D.I?.DebugFormat("ChangeState [{0} -> {1}] enter next cost {2}", fromStateID?.ToString() ?? "null", toStateID.ToString(), enterNextSW.Elapsed.ToString());
                    }

                    change.status = ok ? ChangeStatus.Succeeded : ChangeStatus.Faulted;
                }
                else
                {
                    // Unregistered target: exiting alone counts as success, which is what
                    // ChangeState(-1) relies on.
                    change.status = ChangeStatus.Succeeded;
                }
            }
            catch (OperationCanceledException)
            {
                D.I?.Debug("ChangeState canceled");
                change.status = ChangeStatus.Canceled;
                // Only CancelChanges sets a reason, so NONE here means the caller's linked token
                // was cancelled.
                if (change.cancelReason == ChangeCancelReason.NONE)
                    change.cancelReason = ChangeCancelReason.LINKED_TOKEN;
            }
            catch (Exception ex)
            {
                D.I?.Error("ChangeState Exception", ex, true);
                Singleton<SdkManager>.Instance.LogException(ex);
                change.status = ChangeStatus.Exception;
                // Kept for the trace attributes built in the finally block.
                change.exceptionInfo = ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace;
            }
            finally
            {
                // Runs on every outcome, so the display is finished even after a cancel or
                // exception.
                change.changeDisplay?.Finish();

                // duration is whole milliseconds, truncated; for example, 1234.9 ms becomes 1234.
                var attr = new Dictionary<string, string>
                {
                    { "fromStateID", change.fromStateID?.ToString() ?? "null"},
                    { "toStateID", change.toStateID.ToString()},
                    { "status",  change.status.ToString()},
                    { "cancelReason",  change.cancelReason.ToString()},
                    { "duration",  ((long)overallSW.Elapsed.TotalMilliseconds).ToString()},
                };
                if (!string.IsNullOrEmpty(change.exceptionInfo))
                    attr["exceptionInfo"] = change.exceptionInfo;

                Singleton<SdkManager>.Instance.TraceApplicationLog("DoChangeState", attr);

                D.I?.DebugFormat("ChangeState [{0} -> {1}] end result={2} overall_cost={3}", change.fromStateID?.ToString() ?? "null", change.toStateID.ToString(), change.status.ToString(), overallSW.Elapsed.ToString());

                // Always reached, which is what releases the queue and completes the caller's
                // task.
                FinishChange(change);
            }
        }
    }
}
