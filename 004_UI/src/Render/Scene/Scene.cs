/*
 * A scene holds an ordered set of systems and moves through a one-way state machine: initialize,
 * load, then destroy. InitFromData runs every system's OnInit and then every OnPostInit.
 * OnSceneLoaded notifies each system and registers it for the update calls that the scene
 * forwards. Destroy requested during Initializing or Loading is deferred: the state becomes
 * Destroying, and the teardown runs when that step's final state change fails. Systems can only be
 * added before initialization and are torn down in reverse order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.Collections;

namespace Render.Scene
{
    public class Scene : IFixedUpdate, IUpdate, ILateUpdate
    {
        public long ID { get; }

        public string Name => mSceneData.Name;

        public float LoadProgress { get; set; }

        public bool IsLoaded => mState == SceneState.Loaded;

        public bool IsDestroyed => mState >= SceneState.Destroying;

        /// <summary>
        /// Keyed by each system's concrete type and kept in insertion order. That order drives
        /// init, load and unit notifications, and its reverse drives destruction.
        /// </summary>
        private readonly OrderedDictionary<Type, SceneSystem> Systems = new();

        /// <summary>
        /// Systems are added here only in OnSceneLoaded, so none receives update calls before the
        /// scene loads.
        /// </summary>
        private readonly Updater Updater = new();

        private SceneData mSceneData;
        private SceneState mState;

        public Scene(long id)
        {
            ID = id;
        }

        /// <summary>
        /// Runs once from NotInitialized. Any OnInit that returns false or throws stops the pass,
        /// and OnPostInit is then skipped entirely. If Destroy was called by a system mid-pass, the
        /// last state change fails and triggers the deferred teardown, returning false.
        /// </summary>
        public bool InitFromData(SceneData data)
        {
            if (!VerifyExchangeState(SceneState.NotInitialized, SceneState.Initializing))
            {
                return false;
            }

            mSceneData = data;

            var allSuccess = true;
            foreach (var (_, system) in Systems)
            {
                try
                {
                    allSuccess = system.OnInit();
                }
                catch (Exception e)
                {
                    allSuccess = false;
                    D.I?.ErrorFormat("scene {0} system {1} InitFromData error {2}", Name,
                        system.GetType().FullName, e);
                    SdkManager.Instance.LogException(e);
                }

                if (!allSuccess)
                {
                    break;
                }
            }

            if (allSuccess)
            {
                foreach (var (_, system) in Systems)
                {
                    try
                    {
                        system.OnPostInit();
                    }
                    catch (Exception e)
                    {
                        allSuccess = false;
                        D.I?.ErrorFormat("scene {0} system {1} OnPostInit error {2}", Name,
                            system.GetType().FullName, e);
                        SdkManager.Instance.LogException(e);
                    }

                    if (!allSuccess)
                    {
                        break;
                    }
                }
            }

            if (!allSuccess)
            {
                VerifyExchangeState(SceneState.Initializing, SceneState.FailedInitialized);
                return false;
            }

            return VerifyExchangeState(SceneState.Initializing, SceneState.SuccessInitialized);
        }

        /// <summary>
        /// Does nothing unless initialization succeeded. Each system gets OnSceneLoaded and then
        /// joins the updater.
        /// </summary>
        public void OnSceneLoaded()
        {
            if (!VerifyExchangeState(SceneState.SuccessInitialized, SceneState.Loading))
            {
                return;
            }

            foreach (var (_, system) in Systems)
            {
                system.OnSceneLoaded();
                Updater.Add(system);
            }

            VerifyExchangeState(SceneState.Loading, SceneState.Loaded);
        }

        public void AddSystem<T>() where T : SceneSystem, new()
        {
            AddSystem(new T());
        }

        /// <summary>
        /// Rejected once the state leaves NotInitialized. The system's Scene back-reference is set
        /// here.
        /// </summary>
        public void AddSystem(SceneSystem system)
        {
            var type = system.GetType();

            if (mState != SceneState.NotInitialized)
            {
                D.I?.ErrorFormat("system {0} must be added before scene inited", type.FullName);
                return;
            }

            if (Systems.ContainsKey(type))
            {
                D.I?.ErrorFormat("System {0} is already in Scene {1}.", type.FullName, Name);
            }

            system.Scene = this;
            Systems.Add(type, system);
        }

        /// <summary>
        /// Matches only the exact registered type, so asking for a base class or interface returns
        /// null.
        /// </summary>
        public T GetSystem<T>() where T : SceneSystem
        {
            var type = typeof(T);
            Systems.TryGetValue(type, out var system);
            return system as T;
        }

        /// <summary>
        /// Unlike GetSystem, this matches base types and interfaces, returning the first assignable
        /// system in insertion order.
        /// </summary>
        public bool TryGetSystem<T>(out T system)
        {
            var type = typeof(T);
            foreach (var pair in Systems)
            {
                if (!type.IsAssignableFrom(pair.Key))
                {
                    continue;
                }

                system = (T)(object)pair.Value;
                return true;
            }

            system = default;
            return false;
        }

        /// <summary>
        /// These read from the SceneData passed to InitFromData, so they need that call first.
        /// </summary>
        public T GetData<T>(T defaultValue = default)
        {
            return mSceneData.Datas.GetData(defaultValue);
        }

        public T GetData<T>(string key, T defaultValue = default)
        {
            return mSceneData.Datas.GetData(key, defaultValue);
        }

        public bool TryGetData<T>(string key, out T data)
        {
            return mSceneData.Datas.TryGetData(key, out data);
        }

        public T GetService<T>() where T : class
        {
            return mSceneData.Services.Resolve<T>();
        }

        public T GetService<T>(string name) where T : class
        {
            return mSceneData.Services.Resolve<T>(name);
        }

        public void OnUnitEnter(Unit unit)
        {
            foreach (var (_, system) in Systems)
            {
                system.OnUnitEnter(unit);
            }
        }

        public void OnUnitExit(Unit unit)
        {
            foreach (var (_, system) in Systems)
            {
                system.OnUnitExit(unit);
            }
        }

        /// <summary>
        /// Declaration order matters: the &gt;= Destroying checks treat Destroying and Destroyed as
        /// the two last values.
        /// </summary>
        private enum SceneState
        {
            NotInitialized,
            Initializing,
            SuccessInitialized,
            FailedInitialized,
            Loading,
            Loaded,
            Destroying,
            Destroyed,
        }

        /// <summary>
        /// Changes the state only from the expected value. A mismatch while Destroying means
        /// Destroy ran during this step, so the postponed DestroyImpl runs here. For example,
        /// Destroy during OnInit leaves the final Initializing-to-SuccessInitialized change
        /// failing, and the scene ends Destroyed.
        /// </summary>
        private bool VerifyExchangeState(SceneState from, SceneState to,
            [CallerMemberName] string caller = null)
        {
            if (mState == from)
            {
                mState = to;
                return true;
            }

            D.I?.ErrorFormat("{0} want to exchange state from {1} to {2}, but current state is {3}", caller, from, to,
                mState);

            if (mState == SceneState.Destroying)
            {
                DestroyImpl();
            }

            return false;
        }

        /// <summary>
        /// Only the first call has an effect. When the scene is in the middle of init or load, the
        /// state becomes Destroying, and teardown waits for that step to finish.
        /// </summary>
        internal void Destroy()
        {
            if (mState >= SceneState.Destroying)
            {
                D.I?.ErrorFormat("scene {0} destroy twice, state is {1}", Name, mState);
                return;
            }

            var from = mState;
            mState = SceneState.Destroying;

            if (from == SceneState.Initializing || from == SceneState.Loading)
            {
                D.I?.ErrorFormat("scene {0} state is {1}, will delay destroy.", Name, from);
                return;
            }

            DestroyImpl();
        }

        private CancellationTokenSource mCts;

        /// <summary>
        /// 由于Scene 是订阅式管理
        /// 和Unit管理机制有所不同
        /// Scene管理可以直接使用引用而不是用ID再去管理
        /// （不会有那种这个场景还活着 过几天这个场景会自动消失的情况）
        /// 此函数适合用相同生命周期的对象
        /// 用于在Scene Destroy的时候自动Cancel
        /// </summary>
        /// <returns></returns>
        public CancellationToken GetCancellationToken()
        {
            // The source is created lazily on the first request and cancelled in DestroyImpl.
            // After destruction starts, a token from G is returned instead.
            if (mState < SceneState.Destroying)
            {
                mCts ??= new CancellationTokenSource();
                return mCts.Token;
            }

            D.I?.Error("scene was destroyed");

            return G.GetCancellationTokenOnPlayerDestroyed();
        }

        void IFixedUpdate.FixedUpdate(float deltaTime)
        {
            Updater.FixedUpdate(deltaTime);
        }

        void IUpdate.Update(float deltaTime)
        {
            Updater.Update(deltaTime);
        }

        void ILateUpdate.LateUpdate(float deltaTime)
        {
            Updater.LateUpdate(deltaTime);
        }

        /// <summary>
        /// The token is cancelled before systems are torn down. Each system's OnDestroy exception
        /// is caught so that the remaining systems still run.
        /// </summary>
        private void DestroyImpl()
        {
            var cancellationTokenSource = mCts;
            if (cancellationTokenSource is not null)
            {
                mCts = null;
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            foreach (var (_, system) in Systems.Reversed)
            {
                try
                {
                    system.OnDestroy();
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("Scene {0} system {1} OnDestroy error {2}",
                        Name, system.GetType().FullName, e);
                    TraceExceptionUtils.TraceWithException("SceneSystemDestroy", e, null);
                }
            }

            mState = SceneState.Destroyed;
        }
    }
}
