/*
 * Runs the client session as one lazily created instance that owns every game module. Init creates
 * each Module subtype that the TypeManager collects, initialises them in collection order and
 * registers them with a shared Updater, which the FixedUpdate, Update and LateUpdate calls drive;
 * DeInit tears them down in reverse. Game flow events (startup, player created, lost server,
 * player destroyed, refresh) go out to the GameFlowModule instances, sorted per method by an
 * OrderAttribute and cached by method name. Each async flow holds a named CancellationTokenSource,
 * and later events cancel earlier flows except startup. mGameFlowState records the last event, so
 * a player creation after a lost server is reported as a reconnect.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GARBEZO;
using GARBEZO.Collections;

namespace Logic
{
    /// <summary>
    /// 游戏，客户端会话
    /// 使用时需要单例或者从其他模块取引用
    /// </summary>
    public class GameApp
    {
        /// <summary>
        /// Lifecycle of Init and DeInit: Init → Starting → Running → Stopping → Init. Only Init
        /// accepts Init, only Running accepts DeInit, and a failed Init falls back to Init so it
        /// can be retried.
        /// </summary>
        private enum GameAppState
        {
            Init,
            Starting,
            Running,
            Stopping,
        }

        /// <summary>
        /// Last game flow event seen. StartupAsync, OnPlayerCreatedAsync and OnPlayerRefresh set
        /// their own value, OnLoseServer sets LoseServer, and OnPlayerDestroyed sets
        /// PlayerDestroyed only when the server was not lost.
        /// </summary>
        private enum GameFlowState
        {
            None,
            Startup,
            PlayerCreated,
            LoseServer,
            PlayerDestroyed,
        }

        private GameAppState mGameAppState;
        private GameFlowState mGameFlowState;
        /// <summary>
        /// Keyed by concrete type. Insertion order is the init order, and its reverse is the
        /// teardown order.
        /// </summary>
        private readonly GARBEZO.Collections.OrderedDictionary<Type, Module> Modules = new();
        /// <summary>
        /// Sorted GameFlowModules per flow method name. Each list is built from Modules on first
        /// use and kept until DeInit clears it, so it reflects the modules present at that time.
        /// </summary>
        private readonly Dictionary<string, List<GameFlowModule>> SortedGameFlowModules = new();
        /// <summary>
        /// One source per running async flow name. A finished flow removes and disposes its source
        /// only if that source is still the one registered under its name.
        /// </summary>
        private readonly Dictionary<string, CancellationTokenSource> GameFlowCts = new();
        private readonly Updater Updater = new();
        /// <summary>
        /// Started by StartupAsync and read by OnPlayerCreatedAsync to log the time elapsed since
        /// startup.
        /// </summary>
        private ValueStopwatch mStopwatch;

        private static GameApp sInstance;

        private GameApp()
        {
            mGameAppState = GameAppState.Init;
        }

        /// <summary>
        /// Created on first access; the constructor is private, so this is the only way to get an
        /// instance.
        /// </summary>
        public static GameApp I => sInstance ?? (sInstance = new GameApp());

        /// <summary>
        /// True from OnLoseServer until the next StartupAsync, OnPlayerCreatedAsync or
        /// OnPlayerRefresh; OnPlayerDestroyed leaves it set.
        /// </summary>
        public bool NeedReconnected => mGameFlowState == GameFlowState.LoseServer;
        /// <summary>
        /// Set only when every module's OnPlayerCreatedAsync finished without an exception or
        /// cancellation. It is cleared at the start of OnPlayerCreatedAsync and by OnLoseServer.
        /// </summary>
        public bool CompletedPlayerCreated { get; private set; }

        // Lifecycles

        public bool Init()
        {
            // Also rejects a call made while Starting, Running or Stopping, so modules are never
            // created twice.
            if (mGameAppState != GameAppState.Init)
            {
                D.I?.ErrorFormat("GameApp start error: state is not {0}", GameAppState.Init);
                return false;
            }

            D.I?.Info("GameApp starting ...");

            mGameAppState = GameAppState.Starting;

            // Each collected type is created through its parameterless constructor. Modules.Add
            // keys on the type, so the same type cannot be added twice.
            foreach (var typeHolder in Singleton<TypeManager>.Instance.CollectSubtypes(typeof(Module), true))
            {
                var module = Activator.CreateInstance(typeHolder.type) as Module;
                Modules.Add(typeHolder.type, module);
            }

            D.I?.DebugFormat("Modules: {0}", string.Join(", ", Modules.Keys));

            // Holds only the modules whose OnInit succeeded, so a rollback touches just those.
            var list = new List<Module>();
            foreach (var module in Modules.Values)
            {
                if (module.OnInit())
                {
                    list.Add(module);
                }
                else
                {
                    D.I?.ErrorFormat("Module {0} init error", module.GetType());
                    // Stops at the first failure; later modules never get OnInit.
                    break;
                }
            }

            // Example: with five modules and the third failing, list holds two. Those two get
            // OnPreDestroy and then OnDestroy in reverse order, all five instances are dropped,
            // and the state returns to Init.
            if (list.Count != Modules.Count)
            {
                for (var i = list.Count - 1; i >= 0; --i)
                {
                    list[i].OnPreDestroy();
                }

                for (var i = list.Count - 1; i >= 0; --i)
                {
                    list[i].OnDestroy();
                }

                Modules.Clear();

                mGameAppState = GameAppState.Init;

                return false;
            }

            // OnPostInit runs only after every OnInit has succeeded, so a module can rely on the
            // others being initialised. Each module then joins the Updater in the same order, and
            // an IUpdatesDelivery module is given that Updater.
            foreach (var module in Modules.Values)
            {
                module.OnPostInit();
                Updater.Add(module);

                if (module is IUpdatesDelivery updatesDelivery)
                {
                    updatesDelivery.UpdatesCollection = Updater;
                }
            }

            mGameAppState = GameAppState.Running;

            D.I?.Info("GameApp started");

            return true;
        }

        public void DeInit()
        {
            if (mGameAppState != GameAppState.Running)
            {
                D.I?.ErrorFormat("GameApp stop error: state is not {0}", GameAppState.Running);
                return;
            }

            mGameAppState = GameAppState.Stopping;

            D.I?.Info("GameApp stopping ...");

            D.I?.DebugFormat("Modules: {0}", string.Join(", ", Modules.Keys.Reverse()));

            // Flows still awaiting are cancelled before teardown, so module code sees cancellation
            // instead of running against destroyed modules.
            CancelAllGameFlowCts();

            #region Reverse traversal

            // Two reverse passes: every module leaves the Updater and gets OnPreDestroy before any
            // module gets OnDestroy.
            foreach (var (_, module) in Modules.Reversed)
            {
                Updater.Remove(module);
                module.OnPreDestroy();
            }

            foreach (var (_, module) in Modules.Reversed)
            {
                module.OnDestroy();
            }

            #endregion

            Modules.Clear();
            // The cached flow lists refer to the old module instances, so they are dropped and
            // rebuilt after the next Init.
            SortedGameFlowModules.Clear();

            D.I?.Info("GameApp stopped");

            mGameAppState = GameAppState.Init;
        }

        public T GetModule<T>() where T : Module
        {
            // Looks up the exact type, so asking for a base type or a missing module returns null.
            Modules.TryGetValue(typeof(T), out var value);
            return value as T;
        }

        public void FixedUpdate(float deltaTime)
        {
            Updater.FixedUpdate(deltaTime);
        }

        public void Update(float deltaTime)
        {
            Updater.Update(deltaTime);
        }

        public void LateUpdate(float deltaTime)
        {
            Updater.LateUpdate(deltaTime);
        }

        public async UniTask<bool> StartupAsync()
        {
            D.I?.InfoFormat("GameApp StartupAsync lastState:{0}", mGameFlowState.ToString());
            // A new startup cancels every flow in progress, including an earlier startup.
            CancelAllGameFlowCts();
            mGameFlowState = GameFlowState.Startup;
            mStopwatch = ValueStopwatch.StartNew();
            // Registered as "StartupAsync"; the other flow events cancel every source except this
            // one, so startup outlives them.
            var cts = GetGameFlowCts("StartupAsync");
            var token = cts.Token;
            // A module that returns false stops the chain in the same way as an exception does.
            var executeAll = true;
            using (ListPool<GameFlowModule>.Get(out var executions))
            {
                // Modules run one at a time in sorted order. executions gets only those that
                // returned true, so the module that failed is not aborted.
                foreach (var module in GetGameFlowModules("StartupAsync"))
                {
                    try
                    {
                        executeAll = await module.StartupAsync(token);
                    }
                    catch (OperationCanceledException e)
                    {
                        D.I?.ErrorFormat("GameApp Startup {0} canceled: {1}", module, e);
                        executeAll = false;
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormat("GameApp Startup {0} exception: {1}", module, e);
                        Singleton<SdkManager>.Instance.LogException(e);
                        executeAll = false;
                    }
                    if (!executeAll)
                    {
                        break;
                    }
                    executions.Add(module);
                }
                if (!executeAll)
                {
                    // Modules that completed are aborted in reverse order. An exception from one
                    // Abort is logged and does not stop the rest.
                    for (var i = executions.Count - 1; i >= 0; --i)
                    {
                        try
                        {
                            executions[i].Abort();
                        }
                        catch (Exception e)
                        {
                            D.I?.ErrorFormat("GameApp Startup {0} abort exception: {1}", executions[i], e);
                            Singleton<SdkManager>.Instance.LogException(e);
                        }
                    }
                }
                // If another StartupAsync has already cancelled and replaced this source, it is
                // not removed or disposed here.
                DisposeGameFlowCts("StartupAsync", cts);
                return executeAll;
            }
        }

        public async UniTask OnPlayerCreatedAsync()
        {
            var traceData = new Dictionary<string, string>
            {
                ["lastState"] = mGameFlowState.ToString(),
                ["completedPlayerCreated"] = CompletedPlayerCreated.ToString()
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameApp_OnPlayerCreatedAsync", traceData);
            D.I?.InfoFormat("GameApp OnPlayerCreatedAsync lastState:{0} completedPlayerCreated:{1}", mGameFlowState.ToString(), CompletedPlayerCreated.ToString());
            // Cancels a previous OnPlayerCreatedAsync that is still running but leaves startup
            // running.
            CancelGameFlowCtsExcept("StartupAsync");
            // The creation counts as a reconnect only if the last event was a lost server.
            var isReconnected = mGameFlowState == GameFlowState.LoseServer;
            mGameFlowState = GameFlowState.PlayerCreated;
            CompletedPlayerCreated = false;
            var executeAll = true;
            var cts = GetGameFlowCts("OnPlayerCreatedAsync");
            var token = cts.Token;
            foreach (var module in GetGameFlowModules("OnPlayerCreatedAsync"))
            {
                try
                {
                    await module.OnPlayerCreatedAsync(isReconnected, token);
                    // Stops the loop even if a module finished normally after a later event
                    // cancelled the token.
                    token.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException e)
                {
                    executeAll = false;
                    D.I?.WarnFormat("GameApp OnPlayerCreatedAsync {0} canceled: {1}", module.ToString(), e.Message);
                    break;
                }
                catch (Exception e)
                {
                    executeAll = false;
                    D.I?.ErrorFormat("GameApp OnPlayerCreatedAsync {0} exception: {1}", module, e);
                    Singleton<SdkManager>.Instance.LogException(e);
                    break;
                }
            }
            // Example: with three modules, if the second throws, the first has run, the third is
            // never called and CompletedPlayerCreated stays false. Nothing is aborted on this
            // path.
            if (executeAll)
            {
                CompletedPlayerCreated = true;
            }
            DisposeGameFlowCts("OnPlayerCreatedAsync", cts);
            D.I?.DebugFormat("GameApp OnPlayerCreatedAsync elapsed: {0}", mStopwatch.Elapsed.ToString());
        }

        public void OnLoseServer()
        {
            var traceData = new Dictionary<string, string>
            {
                ["lastState"] = mGameFlowState.ToString(),
                ["completedPlayerCreated"] = CompletedPlayerCreated.ToString()
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameApp_OnLoseServer", traceData);
            D.I?.InfoFormat("GameApp OnLoseServer lastState:{0} completedPlayerCreated:{1}", mGameFlowState.ToString(), CompletedPlayerCreated.ToString());
            // Runs before the repeat check, so even a repeated notification cancels a player
            // creation still in progress.
            CancelGameFlowCtsExcept("StartupAsync");
            // Repeated notifications are ignored, so modules get OnLoseServer once per loss.
            if (mGameFlowState == GameFlowState.LoseServer)
            {
                return;
            }
            mGameFlowState = GameFlowState.LoseServer;
            CompletedPlayerCreated = false;
            var list = GetGameFlowModules("OnLoseServer");
            // Reverse of the sorted order, so the module with the lowest Order hears it last. Each
            // exception is logged and the rest still run.
            for (var i = list.Count - 1; i >= 0; --i)
            {
                var module = list[i];
                try
                {
                    module.OnLoseServer();
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("GameApp OnLoseServer {0} exception: {1}", module, e);
                    Singleton<SdkManager>.Instance.LogException(e);
                }
            }
        }

        public void OnPlayerDestroyed()
        {
            var traceData = new Dictionary<string, string>
            {
                ["lastState"] = mGameFlowState.ToString(),
                ["completedPlayerCreated"] = CompletedPlayerCreated.ToString()
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameApp_OnPlayerDestroyed", traceData);
            // Silent unless the server was lost. After a loss the state stays LoseServer, so
            // NeedReconnected stays true and the next OnPlayerCreatedAsync counts as a reconnect.
            var silent = mGameFlowState != GameFlowState.LoseServer;
            D.I?.InfoFormat("GameApp OnPlayerDestroyed lastState:{0} completedPlayerCreated:{1} silent:{2}", mGameFlowState.ToString(), CompletedPlayerCreated.ToString(), silent.ToString());
            CancelGameFlowCtsExcept("StartupAsync");
            if (silent)
            {
                mGameFlowState = GameFlowState.PlayerDestroyed;
            }
            var list = GetGameFlowModules("OnPlayerDestroyed");
            for (var i = list.Count - 1; i >= 0; --i)
            {
                var module = list[i];
                try
                {
                    module.OnPlayerDestroyed(silent);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("GameApp OnPlayerDestroyed {0} exception: {1}", module, e);
                    Singleton<SdkManager>.Instance.LogException(e);
                }
            }
        }

        public void OnPlayerRefresh()
        {
            var traceData = new Dictionary<string, string>
            {
                ["lastState"] = mGameFlowState.ToString(),
                ["completedPlayerCreated"] = CompletedPlayerCreated.ToString()
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameApp_OnPlayerRefresh", traceData);
            D.I?.InfoFormat("GameApp OnPlayerRefresh lastState:{0} completedPlayerCreated:{1}", mGameFlowState.ToString(), CompletedPlayerCreated.ToString());
            // Ends a lost-server state without running OnPlayerCreatedAsync. It cancels nothing
            // and leaves CompletedPlayerCreated unchanged.
            mGameFlowState = GameFlowState.PlayerCreated;
            foreach (var module in GetGameFlowModules("OnPlayerRefresh"))
            {
                try
                {
                    module.OnPlayerRefresh();
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("GameApp OnPlayerRefresh {0} exception: {1}", module, e);
                    Singleton<SdkManager>.Instance.LogException(e);
                }
            }
        }

        /// <summary>
        /// Finds the public method by name on each module's type. A module without an
        /// OrderAttribute on that method gets int.MaxValue and sorts last. Example: A with Order
        /// 10, B with none and C with Order -5 sort as C, A, B. List.Sort is unstable, so equal
        /// orders need not keep Modules order.
        /// </summary>
        private List<GameFlowModule> GetGameFlowModules(string methodName)
        {
            if (SortedGameFlowModules.TryGetValue(methodName, out var list))
            {
                return list;
            }
            list = new List<GameFlowModule>();
            using (DictionaryPool<GameFlowModule, int>.Get(out var priorities))
            {
                foreach (var (_, module) in Modules)
                {
                    if (module is GameFlowModule gameFlowModule)
                    {
                        list.Add(gameFlowModule);
                        var methodInfo = gameFlowModule.GetType().GetMethod(methodName);
                        var order = methodInfo?.GetCustomAttribute<OrderAttribute>(false)
                                        ?.Order ?? int.MaxValue;
                        priorities.Add(gameFlowModule, order);
                    }
                }
                list.Sort((a, b) => priorities[a].CompareTo(priorities[b]));
                SortedGameFlowModules.Add(methodName, list);
                return list;
            }
        }

        /// <summary>
        /// Returns the existing source for the name if there is one, otherwise creates and
        /// registers a new one.
        /// </summary>
        private CancellationTokenSource GetGameFlowCts(string name)
        {
            if (GameFlowCts.TryGetValue(name, out var cts))
            {
                return cts;
            }
            cts = new CancellationTokenSource();
            GameFlowCts.Add(name, cts);
            return cts;
        }

        /// <summary>
        /// The source is removed before it is disposed, so a disposed source is never handed out
        /// again.
        /// </summary>
        private void CancelGameFlowCts(string name)
        {
            if (GameFlowCts.Remove(name, out var cts))
            {
                cts.Cancel();
                cts.Dispose();
            }
        }

        /// <summary>
        /// The identity check keeps a newer source, registered under the same name after this one
        /// was cancelled, from being removed.
        /// </summary>
        private void DisposeGameFlowCts(string name, CancellationTokenSource cts)
        {
            if (GameFlowCts.TryGetValue(name, out var lastCts) && lastCts == cts)
            {
                GameFlowCts.Remove(name);
                cts.Dispose();
            }
        }

        private void CancelGameFlowCtsExcept(string name)
        {
            using (ListPool<string>.Get(out var keys))
            {
                // Keys are copied into a pooled list because CancelGameFlowCts removes entries
                // from the dictionary during the loop.
                keys.AddRange(GameFlowCts.Keys);
                foreach (var key in keys)
                {
                    if (key != name)
                    {
                        CancelGameFlowCts(key);
                    }
                }
            }
        }

        private void CancelAllGameFlowCts()
        {
            foreach (var cts in GameFlowCts.Values)
            {
                cts.Cancel();
                cts.Dispose();
            }
            GameFlowCts.Clear();
        }
    }
}
