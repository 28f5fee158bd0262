/*
 * Models one map scene as an entity whose behaviour lives in SceneSystem components, which are
 * registered through AddSystem before initialization and then driven as a group. InitFromData
 * loads config, awaits each system's data load and runs OnPostInit, leaving the scene in Initing
 * until OnSceneLoaded marks it Inited. Per-frame calls fan out to every system in mComponents
 * order, and each Pre, main and Post phase finishes across all systems before the next phase
 * starts. Destroy tears the systems down in reverse order in two passes. Static task sources let
 * any code await the end of a frame or the next frame.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Msg;
using Network;
using GARBEZO;
using UnityEngine.Profiling;
using Game.Extensions;

namespace Map
{
    public class Scene : ComponentBasedEntity<SceneSystem>
    {
        /// 当前状态
        private ObjectState mState = ObjectState.NotInited;
        /// 场景基础信息
        private MapSceneData mSceneData;
        private Extend.SceneConfiguration mSceneConfigData;
        
        public Scene(long entityID) : base(entityID)
        {
            LoadProgress = 0;
            mLoggerPrefix = $"{nameof(Scene)} - ID[{entityID}]";
        }

        public bool IsServer => false;

        public bool IsKvkServer { get; private set; }

        #region 属性

        public SRandom LRandom { get; private set; }
        public float LoadProgress { get; private set; }
        public ObjectState State => mState;

        /// <summary>
        /// Relies on Destroying and Destroyed sorting after every live state in ObjectState, so
        /// this is already true while Destroy is still awaiting system teardown.
        /// </summary>
        public bool IsDestroyed => mState >= ObjectState.Destroying;

        public long MapServiceID { get; private set; }

        /// <summary>
        /// These read the data passed to InitFromData, so they are only meaningful after that call.
        /// </summary>
        public int ServerID => mSceneData.basicData.serverID;
        public int SceneConfigID => mSceneData.basicData.sceneCID;
        public CGameScenesCfg SceneConfig => CGameScenes.I(mSceneData.basicData.sceneCID);
        public SceneMode SceneMode { get; private set; }

        #endregion

        #region 载入逻辑

        /// <summary>
        /// Progress checkpoints: a successful InitFromData stops at 0.6, and the scene stays there
        /// until OnSceneLoaded sets it to 1.
        /// </summary>
        private const float PROGRESS_LOAD_START = 0;
        private const float PROGRESS_LOAD_CONFIG_FINISHED = 0.1f;
        private const float PROGRESS_LOAD_INIT_FINISHED = 0.3f;
        private const float PROGRESS_LOAD_POST_INIT_FINISHED = 0.6f;
        private const float PROGRESS_LOAD_ALL_FINISHED = 1;

        public async Task<bool> InitFromData(MapSceneData data)
        {
            LoadProgress = PROGRESS_LOAD_START;
            // A second call is refused, and progress is set to 1 so anything polling LoadProgress
            // sees this attempt as ended.
            if (mState != ObjectState.NotInited)
            {
                LoadProgress = PROGRESS_LOAD_ALL_FINISHED;
                Logger.Error("scene can't be inited twice");
                return false;
            }
            IsKvkServer = CommonConst.IsKvKServer(data.basicData.serverID);
            mState = ObjectState.Initing;
            mSceneData = data;
            MapServiceID = data.basicData.mapServiceID;
            Logger.InfoFormat("InitFromData: sceneID {0} mapServiceID {1}", ID, mSceneData.basicData.mapServiceID);
            LRandom = SRandom.New((int)GameTime.LocalTime);
            // Config is loaded before any system initializes, so systems can read SceneConfigData
            // and MapSize in their own InitFromData.
            LoadSceneConfigData();

            LoadProgress = PROGRESS_LOAD_CONFIG_FINISHED;
            bool initOK = true;
            // Systems initialize one at a time, and each is awaited before the next starts. The
            // first one that returns false stops the loop, and the remaining systems are never
            // initialized.
            foreach (SceneSystem system in mComponents.Values)
            {
                if (!await system.InitFromData(data))
                {
                    initOK = false;
                    break;
                }
            }
            LoadProgress = PROGRESS_LOAD_INIT_FINISHED;
            if (!initOK)
            {
                // Resetting to NotInited allows InitFromData to be called again. Values already
                // assigned in this attempt, such as mSceneData and MapServiceID, are kept.
                mState = ObjectState.NotInited;
                return false;
            }
            
            // OnPostInit runs only after every system has succeeded, so each system can rely on
            // the others having loaded their data.
            foreach (var pair in mComponents)
            {
                pair.Value.OnPostInit();
            }
            LoadProgress = PROGRESS_LOAD_POST_INIT_FINISHED;
            return true;
        }

        public void OnSceneLoaded()
        {
            foreach (var pair in mComponents)
            {
                // Each system's hook is wrapped so that one failure is logged and the rest still
                // run; the scene becomes Inited whatever happens.
                try
                {
                    pair.Value.OnSceneLoaded();
                }
                catch (Exception ex)
                {
                    Logger.ErrorFormat("SceneSystem {0} OnSceneLoaded failed: {1}", pair.Key, ex);
                }
            }
            mState = ObjectState.Inited;
            LoadProgress = PROGRESS_LOAD_ALL_FINISHED;
            Logger.InfoFormat("OnSceneLoaded: sceneID {0} mapServiceID {1}", ID, mSceneData.basicData.mapServiceID);
        }

        #endregion

        public MapSceneData GetSceneData()
        {
            // Each system writes its current state into the shared data object. Callers then
            // receive the scene's own instance, not a copy.
            foreach (var pair in mComponents)
            {
                pair.Value.GetSceneData(mSceneData);
            }
            return mSceneData;
        }

        #region 更新

        public void FixedUpdate(float fixedDeltaTime)
        {
            // Every system finishes PreFixedUpdate before any FixedUpdate starts, and the same
            // holds for PostFixedUpdate, so each phase can rely on the previous one having run
            // everywhere.
            foreach (var pair in mComponents)
            {
                pair.Value.PreFixedUpdate(fixedDeltaTime);
            }
            foreach (var pair in mComponents)
            {
                pair.Value.FixedUpdate(fixedDeltaTime);
            }
            foreach (var pair in mComponents)
            {
                pair.Value.PostFixedUpdate(fixedDeltaTime);
            }
        }

        public void Update(float deltaTime)
        {
            foreach (var pair in mComponents)
            {
                pair.Value.PreUpdate(deltaTime);
            }
            foreach (var pair in mComponents)
            {
                pair.Value.Update(deltaTime);
            }
            foreach (var pair in mComponents)
            {
                pair.Value.PostUpdate(deltaTime);
            }
        }

        public void LateUpdate(float deltaTime)
        {
            foreach (var pair in mComponents)
            {
                pair.Value.LateUpdate(deltaTime);
            }
        }

        #endregion

        #region 销毁
        public async Task Destroy(bool removeFromDB = false)
        {
            // Repeated calls return at once, including calls made while an earlier Destroy is
            // still awaiting system teardown.
            if (mState >= ObjectState.Destroying)
                return;

            mState = ObjectState.Destroying;
            Logger.InfoFormat("Destroy: sceneID {0} mapServiceID {1}", ID, mSceneData.basicData.mapServiceID);

            // Teardown runs in reverse of mComponents order: first all PreDestroy calls, then all
            // Destroy calls. Each call is awaited in turn, and an exception is logged without
            // stopping the rest.
            foreach (var system in this.mComponents.Reverse())
            {
                try
                {
                    await system.Value.PreDestroy(removeFromDB);
                }
                catch (Exception e)
                {
                    this.Logger.ErrorFormat("PreDestroy System: {0} {1}", system.Key, e);
                }
            }

            foreach (var system in this.mComponents.Reverse())
            {
                try
                {
                    await system.Value.Destroy(removeFromDB);
                }
                catch (Exception e)
                {
                    this.Logger.ErrorFormat("Destroy System: {0} {1}", system.Key, e);
                }
            }
            (this as Entity).OnDestroy();
            mState = ObjectState.Destroyed;

        }
        #endregion

        #region 单位进出场景
        public void OnUnitEnter(Unit unit)
        {
            foreach (var pair in mComponents)
            {
                pair.Value.OnUnitEnter(unit);
            }
        }

        public void OnUnitExit(Unit unit)
        {
            foreach (var pair in mComponents)
            {
                pair.Value.OnUnitExit(unit);
            }
        }
        #endregion
        #region 获取system
        public void AddSystem(SceneSystem system)
        {
            if (system == null)
            {
                Logger.Error("system can't be null");
                return;
            }
            // Systems must be registered before InitFromData starts; later additions are logged
            // and ignored.
            if (mState >= ObjectState.Initing)
            {
                Logger.Error("system must be added before scene inited");
                return;
            }
            var type = system.GetType();
            // Only one system per concrete type is allowed, and duplicates are refused. Each
            // system is stored by type for GetSystem and by alias name for the name-based
            // properties below.
            if (mTypeComponents.TryGetValue(type, out var _))
            {
                this.Logger.ErrorFormat("system with type {0} already exist", type.Name);
                return;
            }

            mTypeComponents[type] = system;
            var name = type.AliasName();
            mComponents[name] = system;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T GetSystem<T>() where T : SceneSystem
        {
            return GetComponent<T>();
        }
        #endregion

        private void LoadSceneConfigData()
        {
            SceneMode = mSceneData.basicData.sceneMode;
            // Replay mode skips config loading and leaves mSceneConfigData at its default, so
            // SceneConfigData and MapSize do not come from a scene config in that mode.
            if (SceneMode == SceneMode.Replay)
            {
                return;
            }
            var sceneDatas = Extend.DataImportTool.GetSceneData<Extend.SceneConfiguration>(this.SceneConfig.SceneName);
            // Only the first configuration entry for the scene name is used; if there are none,
            // the field keeps its default.
            if (sceneDatas.Count > 0)
            {
                mSceneConfigData = sceneDatas[0];
            }
        }

        public Extend.SceneConfiguration SceneConfigData => mSceneConfigData;

        /// <summary>
        /// This is the grid size with one border taken off each side; for example, gridSize 1200
        /// and borderSize 100 give 1000.
        /// </summary>
        public int MapSize => mSceneConfigData.gridSize - 2* mSceneConfigData.borderSize;

        public MapSceneOwnerInfo OwnerInfo => mSceneData.ownerInfo;
        /// <summary>
        /// These look a system up by the property's name string and cast it with as. Each returns
        /// null when no system is registered under that name or the system does not implement the
        /// interface.
        /// </summary>
        public ICitySystem CitySystem => GetComponent(nameof(CitySystem)) as ICitySystem;
        public IViewSystem ViewSystem => GetComponent(nameof(ViewSystem)) as IViewSystem;
        public ICrossSystem CrossSystem => GetComponent(nameof(CrossSystem)) as ICrossSystem;
        public IExpdSystem ExpdSystem => GetComponent(nameof(ExpdSystem)) as IExpdSystem;
        public IAOISystem AOISystem => GetComponent(nameof(AOISystem)) as IAOISystem;
        public ILocationSystem LocationSystem => GetComponent(nameof(LocationSystem)) as ILocationSystem;
        public IWonderSystem WonderSystem => GetComponent(nameof(WonderSystem)) as IWonderSystem;
        public IRallyMonsterSystem RallyMonsterSystem => GetComponent(nameof(RallyMonsterSystem)) as IRallyMonsterSystem; 
        public IStaticUnitCreateSystem StaticUnitCreateSystem => GetComponent(nameof(StaticUnitCreateSystem)) as IStaticUnitCreateSystem;
        public INavSystem NavSystem => GetComponent(nameof(NavSystem)) as INavSystem;

        // 场景帧结束和下一帧的task,用于同步逻辑和表现线程时接口调用
        private static TaskCompletionSource<bool> sEndFrameTask;
        /// <summary>
        /// These are static, so every scene and caller shares the same pair of pending tasks.
        /// </summary>
        private static TaskCompletionSource<bool> sNextFrameTask;

        public static Task WaitEndFrameAsync()
        {
            // Every caller that waits before the next FinishEndFrameTask gets the same task, which
            // is created on first request.
            if (sEndFrameTask == null)
            {
                sEndFrameTask = new TaskCompletionSource<bool>();
            }
            return sEndFrameTask.Task;
        }
        
        public static Task WaitNextFrameAsync()
        {
            if (sNextFrameTask == null)
            {
                sNextFrameTask = new TaskCompletionSource<bool>();
            }
            return sNextFrameTask.Task;
        }

        public static void FinishEndFrameTask()
        {
            // If nobody asked to wait since the last completion, there is nothing to complete.
            if (sEndFrameTask == null)
                return;
            var prev = sEndFrameTask;
            // The field is cleared before the task is completed. A continuation that runs inside
            // TrySetResult and waits again therefore gets a new pending task rather than the
            // finished one.
            sEndFrameTask = null;
            prev.TrySetResult(true);
        }
        
        public static void FinishNextFrameTask()
        {
            if (sNextFrameTask == null)
                return;
            var prev = sNextFrameTask;
            // Same clear-then-complete order as FinishEndFrameTask, so a waiter that re-awaits the
            // next frame from its continuation is not released at once.
            sNextFrameTask = null;
            prev.TrySetResult(true);
        }
    }
}
