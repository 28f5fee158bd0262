/*
 * Serializes additive scene preloads, loads and unloads through one queue of operations, with one
 * wrapper per scene name tracking that scene's state. Public calls validate the name, find or
 * create the wrapper, enqueue an operation and await its completion source; load and unload calls
 * also fire before, success and failure events. The head of SceneOperations is the running
 * operation: finishing it removes it and starts the next, and queuing a new operation cancels
 * waiting ones for the same scene. After load, activation and unload steps, UpdateMainCamera
 * leaves only the oldest loaded scene's camera on, with the newest scene's culling mask.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using RenderSystem;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using ResourceMgr = GARBEZO.ResourceMgr;
using Scene = UnityEngine.SceneManagement.Scene;

namespace Services.Scene
{
    public class UnitySceneService : Singleton<UnitySceneService>
    {
        #region 继承接口
        /// <summary>
        /// Registers the already active scene as LOADED so it can be unloaded by name. Its
        /// LoadedTime stays 0 and no camera search runs, so UpdateMainCamera sorts it first but
        /// never counts it among camera scenes.
        /// </summary>
        protected override void Awake()
        {
            var activeScene = SceneManager.GetActiveScene();
            CreateSceneWrapper(activeScene.name, UnitySceneWrapper.LogicState.LOADED);
        }
        #endregion

        #region 公共接口
        /// <summary>
        /// Loads the scene without activating it and leaves the wrapper WAITING_ACTIVE for a later
        /// LoadSceneAsync; unlike the load path, it fires no events. The result comes from the
        /// queued operation, or is Exception when anything here throws.
        /// </summary>
        public async UniTask<LoadSceneResult> PreloadSceneAsync(string sceneName, Action<string, float> onProgress = null)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                return LoadSceneResult.InvalidSceneName;
            }

            UnitySceneWrapper sceneWrapper = null;
            try
            {
                sceneWrapper = GetOrCreateSceneWrapper(sceneName);
                if (onProgress != null)
                {
                    // Subscribing reports the current progress at once (1 for an already loaded
                    // scene), and the finally block unsubscribes so the callback doesn't outlive
                    // this call.
                    sceneWrapper.OnLoadProgress += onProgress;
                }
                var operation = new PreloadSceneOperation(sceneWrapper, this);
                AddSceneOperation(operation);
                return await operation.Task;
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("failed to preload scene [{0}] exception [{1}]", sceneName, e);
                return LoadSceneResult.Exception;
            }
            finally
            {
                if (onProgress != null && sceneWrapper != null)
                {
                    sceneWrapper.OnLoadProgress -= onProgress;
                }
            }
        }

        /// <summary>
        /// An empty name fires only a failure event. Otherwise the before event fires ahead of
        /// queuing, and success or failure follows from the result. The result can be Cancel when a
        /// later request for the same scene replaced this one while it was still waiting.
        /// </summary>
        public async UniTask<LoadSceneResult> LoadSceneAsync(LoadSceneData data, Action<string, float> onProgress = null)
        {
            var sceneName = data.SceneName;
            if (string.IsNullOrEmpty(sceneName))
            {
                PublishLoadSceneFailure(data, LoadSceneResult.InvalidSceneName, null);
                return LoadSceneResult.InvalidSceneName;
            }

            UnitySceneWrapper sceneWrapper = null;
            try
            {                
                sceneWrapper = GetOrCreateSceneWrapper(sceneName);
                if (onProgress != null)
                {
                    sceneWrapper.OnLoadProgress += onProgress;
                }
                PublishLoadSceneBefore(data);
                var operation = new LoadSceneOperation(data, sceneWrapper, this);
                AddSceneOperation(operation);
                var result = await operation.Task;
                if (result == LoadSceneResult.Success)
                {
                    // Elapsed is measured from the operation's construction, so it includes time
                    // spent waiting behind other queued operations.
                    PublishLoadSceneSuccess(data, operation.Elapsed);
                }
                else
                {
                    PublishLoadSceneFailure(data, result, null);
                }
                return result;
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("failed to load scene [{0}] exception [{1}]", sceneName, e);
                PublishLoadSceneFailure(data, LoadSceneResult.Exception, e);
                return LoadSceneResult.Exception;
            }
            finally
            {
                if (onProgress != null && sceneWrapper != null)
                {
                    sceneWrapper.OnLoadProgress -= onProgress;
                }
            }
        }


        /// <summary>
        /// Only a scene that already has a wrapper can be unloaded; an unknown name fails with
        /// NotLoaded before any before event fires. There is no try/catch here, so an exception
        /// thrown while publishing reaches the caller.
        /// </summary>
        public async UniTask<UnloadSceneResult> UnloadSceneAsync(UnloadSceneData data)
        {
            var sceneWrapper = GetSceneWrapper(data.SceneName);
            if (sceneWrapper == null)
            {
                PublishUnloadSceneFailure(data, UnloadSceneResult.NotLoaded, null);
                return UnloadSceneResult.NotLoaded;
            }
            PublishUnloadSceneBefore(data);
            var operation = new UnloadSceneOperation(data, sceneWrapper, this);
            AddSceneOperation(operation);

            var result = await operation.Task;

            if (result == UnloadSceneResult.Success)
            {
                PublishUnloadSceneSuccess(data, operation.Elapsed);
            }
            else
            {
                PublishUnloadSceneFailure(data, result, null);
            }

            return result;
        }

        #endregion

        #region 私有
        /// <summary>
        /// One wrapper per scene name, created on first request; nothing here removes one. After an
        /// unload the wrapper stays with state NOT_LOADED and is reused. UpdateMainCamera reorders
        /// this list by LoadedTime.
        /// </summary>
        private readonly List<UnitySceneWrapper> SceneWrappers = new();
        /// <summary>
        /// FIFO queue whose element 0 is the operation currently executing; every other entry waits
        /// for OnCompleteSceneOperation to start it.
        /// </summary>
        private readonly List<ISceneOperation> SceneOperations = new();
        
                    
        /// <summary>
        /// Linear search with case-sensitive ordinal string equality; returns null rather than
        /// creating a wrapper.
        /// </summary>
        private UnitySceneWrapper GetSceneWrapper(string sceneName)
        {
            foreach (var wrapper in SceneWrappers)
            {
                if (wrapper.Name == sceneName)
                {
                    return wrapper;
                }
            }
            return null;
        }

        private UnitySceneWrapper CreateSceneWrapper(string sceneName, UnitySceneWrapper.LogicState state)
        {
            // Builds the asset path from a fixed folder, e.g. name Town gives
            // Assets/Res/Scene/Town.unity. The pooled builder is released when the using scope
            // ends, after ToString has copied the text.
            using var keepTempPath = StringBuilderCache.Acquire(out var tempPath, 256);
            tempPath.Append("Assets/Res/Scene/").Append(sceneName).Append(".unity");
            var path = tempPath.ToString();
            var unitySceneWrapper = new UnitySceneWrapper(sceneName, path, state);
            SceneWrappers.Add(unitySceneWrapper);
            return unitySceneWrapper;
        }

        private UnitySceneWrapper GetOrCreateSceneWrapper(string sceneName)
        {
            return GetSceneWrapper(sceneName) ?? CreateSceneWrapper(sceneName, UnitySceneWrapper.LogicState.NOT_LOADED);
        }

        /// <summary>
        /// When the queue is empty, the operation runs at once and may finish synchronously inside
        /// Execute (e.g. preloading an already LOADED scene), which calls OnCompleteSceneOperation
        /// and empties the queue again. Otherwise it is appended after waiting operations for the
        /// same scene are cancelled.
        /// </summary>
        private void AddSceneOperation(ISceneOperation operation)
        {
            D.I?.DebugFormat("add scene operation {0}", operation.ToString());
            if (SceneOperations.Count == 0)
            {
                SceneOperations.Add(operation);
                D.I?.DebugFormat("execute scene operation {0}", operation.ToString());
                operation.Execute();
            }
            else
            {
                // 将相同场景的的Operation取消
                for (var i = 1; i < SceneOperations.Count;)
                {
                    // Scanning starts at 1 because index 0 is already running and can't be
                    // cancelled; i only advances when nothing was removed. Example: queue [Load A
                    // (running), Unload A, Load B] plus a new Preload A becomes [Load A, Load B,
                    // Preload A], and the Unload A caller gets Cancel.
                    var sceneOperation = SceneOperations[i];
                    if (sceneOperation.SceneName == operation.SceneName)
                    {
                        SceneOperations.RemoveAt(i);
                        sceneOperation.Cancel();
                        D.I?.DebugFormat("cancel scene operation {0}", sceneOperation.ToString());
                    }
                    else
                    {
                        i++;
                    }
                }

                SceneOperations.Add(operation);
            }
        }

        /// <summary>
        /// Called from SetResult before the completion source is set, so the next queued operation
        /// has started before the finished operation's awaiter resumes. If that next Execute
        /// finishes synchronously, control recurses through here and drains further entries.
        /// </summary>
        private void OnCompleteSceneOperation(ISceneOperation operation)
        {
            SceneOperations.Remove(operation);
            D.I?.DebugFormat("complete scene operation {0}", operation.ToString());

            if (SceneOperations.Count > 0)
            {
                var nextOperation = SceneOperations[0];
                D.I?.DebugFormat("execute scene operation {0}", nextOperation.ToString());
                nextOperation.Execute();
            }
        }

        /// <summary>
        /// Scans in list order, which UpdateMainCamera last sorted oldest-first, with newer
        /// wrappers appended. A scene being unloaded is skipped because its state is already
        /// UNLOADING. If no wrapper qualifies, the active scene is left as it is.
        /// </summary>
        private void EnsureActiveScene()
        {
            // 将第一个设置了SetActiveScene的场景设为ActiveScene，
            // 来保证在unload场景的时候引擎正常选择一个新的ActiveScene
            foreach (var sceneWrapper in SceneWrappers)
            {
                if (sceneWrapper.TrySetActiveScene())
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Contract the queue relies on. Execute starts the work. Cancel completes the task with
        /// the cancel result without advancing the queue. SceneName drives same-scene cancellation.
        /// </summary>
        private interface ISceneOperation
        {
            void Execute();
            string SceneName { get; }
            void Cancel();
            TimeSpan Elapsed { get; }
            /// <summary>
            /// Shared first phase of preload and load. It starts an additive load and forwards
            /// progress each frame until it reaches 0.9, where Unity holds a load while
            /// allowSceneActivation is false; ActiveSceneAsync later sets that flag to true. It
            /// never awaits loadTask, so the scene is left unactivated for the caller to finish.
            /// </summary>
            protected static async UniTask LoadAsync(UnitySceneWrapper sceneWrapper)
            {
                // 更新状态
                sceneWrapper.State = UnitySceneWrapper.LogicState.LOADING;

                // 加载场景
                var wrapper = new LoadSceneWrapper(false);
                // Stored on the wrapper so a later ActiveSceneAsync, possibly from a separate
                // LoadSceneAsync after a preload, can allow activation on the same AsyncOperation.
                sceneWrapper.LoadSceneWrapper = wrapper;
                var loadTask = ResourceMgr.LoadSceneAsync(sceneWrapper.Path, LoadSceneMode.Additive, wrapper);

                // 模拟加载进度：假设总进度为1，实际进度在0-0.9之间，剩余0.1为场景加载后的初始化时间
                while (true)
                {
                    if (wrapper.AsyncOperation != null)
                    {
                        var realProgress = wrapper.AsyncOperation.progress;
                        sceneWrapper.NotifyLoadProgress(realProgress);
                        if (realProgress >= 0.9f)
                        {
                            break;
                        }
                    }

                    // Also exits once the load task completes or faults, e.g. before
                    // AsyncOperation was ever assigned, so the loop can't wait forever. The
                    // caller's scene checks afterwards decide success.
                    if (loadTask.Status != UniTaskStatus.Pending)
                    {
                        break;
                    }
                    await UniTask.NextFrame();
                }
            }
        }
        /// <summary>
        /// Holds the completion source and stopwatch shared by every operation. Subclasses report
        /// through SetResult, which stops timing, dequeues the operation and completes the task.
        /// </summary>
        private abstract class SceneOperationBase<T> : ISceneOperation
        {
            protected readonly UnitySceneService Service;
            protected readonly UnitySceneWrapper SceneWrapper;

            private readonly UniTaskCompletionSource<T> Tcs;
            private T mResult;
            private ValueStopwatch mStopwatch;
            /// <summary>
            /// Set by SetResult so that SetResultOnException won't dequeue or complete a second
            /// time when an exception surfaces after a result was set, such as one thrown by code
            /// running inside SetResult.
            /// </summary>
            private bool mResultSet;

            public abstract void Execute();
            protected abstract T CancelResult { get; }
            
            protected SceneOperationBase(UnitySceneWrapper sceneWrapper, UnitySceneService service)
            {
                SceneWrapper = sceneWrapper;
                Service = service;
                Tcs = new UniTaskCompletionSource<T>();
                mStopwatch = ValueStopwatch.StartNew();
            }

            public string SceneName {
                get {
                    return SceneWrapper.Name;
                }
            }

            /// <summary>
            /// Used only on waiting operations that have already been taken out of the queue.
            /// Calling OnCompleteSceneOperation here would find nothing to remove and would re-run
            /// the head operation's Execute, so only the task is completed.
            /// </summary>
            public void Cancel()
            {
                mResult = CancelResult;
                mStopwatch.Stop();
                Tcs.TrySetResult(mResult);
            }

            public TimeSpan Elapsed {
                get {
                    return mStopwatch.Elapsed;
                }
            }

            public UniTask<T> Task {
                get {
                    return Tcs.Task;
                }
            }


            /// <summary>
            /// Used in log lines. The result shows default(T) and the time keeps running until a
            /// result or cancel is recorded.
            /// </summary>
            public override string ToString()
            {
                using (StringBuilderCache.Acquire(out var tempStr))
                {
                    tempStr.Append(GetType().Name).Append(" name:").Append(SceneWrapper.Name)
                        .Append(" result:").Append(mResult).Append(" time:").Append(mStopwatch.Elapsed.ToString());
                    return tempStr.ToString();
                }
            }

            /// <summary>
            /// The stopwatch stops first so Elapsed excludes later work. The queue advances before
            /// TrySetResult, so awaiting code resumes with the next operation already started.
            /// </summary>
            protected void SetResult(T result)
            {
                mResultSet = true;
                mResult = result;
                mStopwatch.Stop();
                Service.OnCompleteSceneOperation(this);
                Tcs.TrySetResult(mResult);
            }

            protected void SetResultOnException(Exception e, T result)
            {
                D.I?.ErrorFormat("scene operation {0} exception [{1}]", ToString(), e);
                if (!mResultSet)
                {
                    SetResult(result);
                }
            }
        }
        private class PreloadSceneOperation : SceneOperationBase<LoadSceneResult>
        {
            public PreloadSceneOperation(UnitySceneWrapper sceneWrapper, UnitySceneService service) : base(sceneWrapper, service)
            {
            }

            /// <summary>
            /// WAITING_ACTIVE and LOADED already satisfy a preload, so they succeed at once;
            /// LOADING or UNLOADING give Exception. Forget routes any exception from the async path
            /// into SetResultOnException, so the queue still advances.
            /// </summary>
            public override void Execute()
            {
                switch (SceneWrapper.State)
                {
                    case UnitySceneWrapper.LogicState.NOT_LOADED:
                        LoadSceneAsync().Forget(e => SetResultOnException(e, LoadSceneResult.Exception));
                        break;
                    case UnitySceneWrapper.LogicState.WAITING_ACTIVE:
                    case UnitySceneWrapper.LogicState.LOADED:
                        SetResult(LoadSceneResult.Success);
                        break;
                    default:
                        SetResult(LoadSceneResult.Exception);
                        break;
                }
            }

            protected override LoadSceneResult CancelResult => LoadSceneResult.Cancel;

            private async UniTask LoadSceneAsync()
            {
                D.I?.DebugFormat("preload scene:{0}", SceneWrapper.Name);
                await ISceneOperation.LoadAsync(SceneWrapper);

                // A valid scene means the additive load registered it, and the wrapper then waits
                // for a LoadSceneOperation to activate it. Otherwise the wrapper resets to
                // NOT_LOADED so a retry loads from scratch.
                var scene = SceneManager.GetSceneByName(SceneWrapper.Name);
                if (scene.IsValid())
                {
                    SceneWrapper.State = UnitySceneWrapper.LogicState.WAITING_ACTIVE;
                    SetResult(LoadSceneResult.Success);
                }
                else
                {
                    SceneWrapper.State = UnitySceneWrapper.LogicState.NOT_LOADED;
                    SetResult(LoadSceneResult.Exception);
                }
            }

        }

        private class LoadSceneOperation : SceneOperationBase<LoadSceneResult>
        {
            private readonly LoadSceneData LoadSceneData;

            public LoadSceneOperation(LoadSceneData loadSceneData, UnitySceneWrapper sceneWrapper, UnitySceneService service) : base(sceneWrapper, service)
            {
                LoadSceneData = loadSceneData;
            }

            /// <summary>
            /// NOT_LOADED loads and then activates, and WAITING_ACTIVE (after a preload) only
            /// activates. LOADED just applies the new active-scene flag and culling mask, then
            /// refreshes the cameras.
            /// </summary>
            public override void Execute()
            {
                switch (SceneWrapper.State)
                {
                    case UnitySceneWrapper.LogicState.NOT_LOADED:
                        LoadSceneAsync().Forget(e => SetResultOnException(e, LoadSceneResult.Exception));
                        break;
                    case UnitySceneWrapper.LogicState.WAITING_ACTIVE:
                        ActiveSceneAsync().Forget(e => SetResultOnException(e, LoadSceneResult.Exception));
                        break;
                    case UnitySceneWrapper.LogicState.LOADED:
                        SceneWrapper.SetParameters(LoadSceneData.SetToActiveScene, LoadSceneData.CameraCullingMask);
                        Service.UpdateMainCamera();
                        SetResult(LoadSceneResult.Success);
                        break;
                    default:
                        SetResult(LoadSceneResult.Exception);
                        break;
                }
            }

            protected override LoadSceneResult CancelResult => LoadSceneResult.Cancel;

            private async UniTask LoadSceneAsync()
            {
                await ISceneOperation.LoadAsync(SceneWrapper);
                // 激活场景
                await ActiveSceneAsync();
            }
            
            /// <summary>
            /// Lets the held AsyncOperation finish and polls each frame until isDone. When no
            /// operation was captured, it goes straight to OnLoaded, whose validity check decides
            /// success. Clearing LoadSceneWrapper afterwards makes later progress subscribers see 1
            /// through LOADED, or 0 otherwise.
            /// </summary>
            private async UniTask ActiveSceneAsync()
            {
                // 激活场景
                var wrapper = SceneWrapper.LoadSceneWrapper;
                var op = wrapper.AsyncOperation;
                if (op != null)
                {
                    op.allowSceneActivation = true;
                    while (!op.isDone)
                    {
                        await UniTask.NextFrame();
                    }
                }
                
                SceneWrapper.NotifyLoadProgress(1);
                SceneWrapper.LoadSceneWrapper = null;

                // OnLoaded stamps LoadedTime, so this scene becomes the newest for
                // UpdateMainCamera and supplies the culling mask.
                var result = SceneWrapper.OnLoaded(LoadSceneData.SetToActiveScene, LoadSceneData.CameraCullingMask);
                Service.UpdateMainCamera();
                SetResult(result ? LoadSceneResult.Success : LoadSceneResult.Exception);
            }

        }

        private class UnloadSceneOperation : SceneOperationBase<UnloadSceneResult>
        {
            private readonly UnloadSceneData UnloadSceneData;

            public UnloadSceneOperation(UnloadSceneData unloadSceneData, UnitySceneWrapper sceneWrapper, UnitySceneService service) : base(sceneWrapper, service)
            {
                UnloadSceneData = unloadSceneData;
            }

            /// <summary>
            /// Only a LOADED scene can be unloaded. WAITING_ACTIVE, LOADING and UNLOADING give
            /// Exception, and NOT_LOADED gives NotLoaded.
            /// </summary>
            public override void Execute()
            {
                switch (SceneWrapper.State)
                {
                    case UnitySceneWrapper.LogicState.NOT_LOADED:
                        SetResult(UnloadSceneResult.NotLoaded);
                        break;
                    case UnitySceneWrapper.LogicState.LOADED:
                        UnloadSceneAsync().Forget(e => SetResultOnException(e, UnloadSceneResult.Exception));
                        break;
                    default:
                        SetResult(UnloadSceneResult.Exception);
                        break;
                }
            }

            protected override UnloadSceneResult CancelResult => UnloadSceneResult.Cancel;

            private async UniTask UnloadSceneAsync()
            {
                // State changes to UNLOADING first, so EnsureActiveScene and UpdateMainCamera both
                // pass over this scene and move the active scene and camera elsewhere before Unity
                // removes it.
                SceneWrapper.State = UnitySceneWrapper.LogicState.UNLOADING;
                Service.EnsureActiveScene();
                Service.UpdateMainCamera();
                await ResourceMgr.UnloadSceneAsync(SceneWrapper.Path);
                // UnloadUnusedAssets runs only after the scene is gone, so the scene's assets are
                // no longer referenced; a managed GC follows.
                if (UnloadSceneData.CollectGarbage)
                {
                    await Resources.UnloadUnusedAssets();
                    GC.Collect();
                }
                Singleton<RenderManager>.Instance.Clear();
                
                SceneWrapper.State = UnitySceneWrapper.LogicState.NOT_LOADED;
                SetResult(UnloadSceneResult.Success);
            }
        }

        /// <summary>
        /// Sorts wrappers oldest-first and keeps active only the camera of the oldest LOADED scene
        /// that has a main camera. That camera, and its PhysicsRaycaster's event mask, get the
        /// culling mask of the newest such scene. Example: A loaded at tick 100 and B at 200, both
        /// with cameras, and B's mask is 5: A's camera stays on with mask 5 and B's camera is
        /// turned off. If the newest scene has no mask, the kept camera's mask is left unchanged.
        /// </summary>
        private void UpdateMainCamera()
        {
            // 使用LoadTime来排序
            SceneWrappers.Sort((a, b) => a.LoadedTime.CompareTo(b.LoadedTime));

            // Holds SceneWrappers indices in ascending LoadedTime, so indexList[0] is the oldest
            // candidate and indexList[^1] the newest; the pooled list returns when the method
            // exits.
            using var pooledObject = ListPool<int>.Get(out var indexList);
            for (var i = 0; i < SceneWrappers.Count; i++)
            {
                var wrapper = SceneWrappers[i];
                if (wrapper.State == UnitySceneWrapper.LogicState.LOADED && wrapper.MainCamera != null)
                {
                    indexList.Add(i);
                }
            }
            if (indexList.Count == 0)
            {
                D.I?.Debug("UpdateMainCamera no valid camera");
                return;
            }
            for (var i = 0; i < indexList.Count; i++)
            {
                var index = indexList[i];
                var wrapper = SceneWrappers[index];
                if (i == 0)
                {
                    // valid的列表中最后一位的就是最新的
                    wrapper.MainCamera.gameObject.SetActive(true);
                    var lastIndex = indexList[^1];
                    var lastWrapper = SceneWrappers[lastIndex];
                    if (lastWrapper.CameraCullingMask != null)
                    {
                        var cullingMask = lastWrapper.CameraCullingMask.Value;
                        wrapper.MainCamera.cullingMask = cullingMask;
                        if (wrapper.MainCamera.TryGetComponent<PhysicsRaycaster>(out var raycaster))
                        {
                            raycaster.eventMask = cullingMask;
                        }

                        D.I?.DebugFormat("UpdateMainCamera copy culling mask from scene:{0} cullingMask:{1} to scene:{2}", lastWrapper.Name, 
                            cullingMask,wrapper.Name);
                    }
                    else
                    {
                        D.I?.DebugFormat("UpdateMainCamera no culling mask from scene:{0}", lastWrapper.Name);
                    }
                }
                else
                {
                    wrapper.MainCamera.gameObject.SetActive(false);
                }
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// Each event helper wraps its data in the matching args struct and fires it through
        /// EventMgr with the corresponding TEventType; only the public methods call them.
        /// </summary>
        private static void PublishLoadSceneBefore(LoadSceneData data)
        {
            var args = new LoadSceneBeforeEventArgs(data);
            EventMgr.I.FireEvent(TEventType.OnLoadSceneBefore, args);
        }
        private static void PublishLoadSceneSuccess(LoadSceneData data, TimeSpan elapsed)
        {
            var args = new LoadSceneSuccessEventArgs(data, elapsed);
            EventMgr.I.FireEvent(TEventType.OnLoadSceneSuccess, args);
        }

        private static void PublishLoadSceneFailure(LoadSceneData data, LoadSceneResult reason, Exception exception)
        {
            var args = new LoadSceneFailureEventArgs(data, reason, exception);
            EventMgr.I.FireEvent(TEventType.OnLoadSceneFailure, args);
        }

        private static void PublishUnloadSceneBefore(UnloadSceneData data)
        {
            var args = new UnloadSceneBeforeEventArgs(data);
            EventMgr.I.FireEvent(TEventType.OnUnloadSceneBefore, args);
        }

        private static void PublishUnloadSceneSuccess(UnloadSceneData data, TimeSpan elapsed)
        {
            var args = new UnloadSceneSuccessEventArgs(data, elapsed);
            EventMgr.I.FireEvent(TEventType.OnUnloadSceneSuccess, args);
        }

        private static void PublishUnloadSceneFailure(UnloadSceneData data, UnloadSceneResult reason, Exception exception)
        {
            var args = new UnloadSceneFailureEventArgs(data, reason, exception);
            EventMgr.I.FireEvent(TEventType.OnUnloadSceneFailure, args);
        }

        #endregion
    }
}
