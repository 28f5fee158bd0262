/*
 * Creates, tracks and tears down map scenes by long ID. CreateSceneAsync picks a builder by the
 * data's SceneMode, assembles the scene's systems from the object pool, parks the scene in
 * mLoadingScenes with a TaskCompletionSource while InitFromData runs, and moves it to mScenes on
 * success; concurrent callers for the same ID await that completion source instead of building a
 * second scene. RemoveScene and RemoveAllScene cancel loads by resolving that source with false,
 * and they either destroy scenes at once or queue them for PurgeScenes. LoadSceneBuilders has to
 * run first, or creation finds no builder.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Pool;
using Map.SceneBuilder;
using GARBEZO;

namespace Map
{
    /// <summary>
    /// 场景管理器
    /// </summary>
    public sealed class SceneManager
    {
        /// <summary>
        /// Scenes whose initialization succeeded; AllScenes, and GetScene without checkLoading,
        /// return only these.
        /// </summary>
        private Dictionary<long, Scene> mScenes = new Dictionary<long, Scene>();
        
        //扔在状态到场景初始化时会加载的场景字典
        private Dictionary<long, (TaskCompletionSource<bool>, Scene)> mLoadingScenes =
            new Dictionary<long, (TaskCompletionSource<bool>, Scene)>();

        /// <summary>
        /// Scenes waiting for PurgeScenes; both places that queue here store false as the flag
        /// later passed to Destroy.
        /// </summary>
        private Dictionary<long, (Scene sceneRemoved, bool instantRemove)> mToRemoveScenes =
            new Dictionary<long, (Scene sceneRemoved, bool instantRemove)>();

        

        public async Task<Scene> CreateSceneAsync(long sceneID, MapSceneData data)
        {
            // 已存在
            var scene = GetScene(sceneID);
            if (scene != null)
                return scene;

            // 加载中
            if (mLoadingScenes.TryGetValue(sceneID, out var pair))
            {
                // Another call is initializing this ID; its completion source yields true only
                // after the scene has been moved into mScenes.
                if (await pair.Item1.Task)
                    return GetScene(sceneID);

                return null;
            }
            
            // 初始化
            var builder = sSceneBuilders.GetValueOrDefault(data.basicData.sceneMode);
            // No builder is registered for this SceneMode, e.g. when LoadSceneBuilders has not
            // run.
            if (builder == null)
            {
                D.I?.ErrorFormat("CreateScene {0} failed: no builder for SceneMode {1}", sceneID, data.basicData.sceneMode);
                return null;
            }
            
            // No await occurs between the loading check above and registering this scene in
            // mLoadingScenes below, so a second call for this ID made while InitFromData is
            // pending finds the entry and waits on it.
            scene = new Scene(sceneID);
            // Each system type is taken from the pool, bound to the scene, initialized and added
            // in builder order; the first exception abandons the whole scene, which is not yet
            // registered anywhere.
            foreach (var sceneSystemType in builder.GetSceneSystemTypes())
            {
                try
                {
                    var system = (SceneSystem)Singleton<RecyclableObjectPool>.Instance.Get(sceneSystemType);
                    system.OnBindMaster(scene);
                    system.Initialize();
                    scene.AddSystem(system);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("CreateScene {0} failed: add system {1} Error.\n{2}", sceneID, sceneSystemType.Name,
                        e);
                    return null;
                }
            }

            //加载中字典创建
            mLoadingScenes[sceneID] = (new TaskCompletionSource<bool>(), scene);

            var success = false;
            try
            {
                // An exception from InitFromData is logged and handled the same as a false result.
                success = await scene.InitFromData(data);
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("CreateScene {0} failed: InitFromData error.\n{1}", sceneID, e);
            }

            try
            {
                if (!success)
                {
                    // The entry is removed and signalled only if it still holds this scene object;
                    // if RemoveScene cleared it or a newer load replaced it, that entry is left
                    // alone.
                    if (mLoadingScenes.TryGetValue(sceneID, out pair) && ReferenceEquals(pair.Item2, scene) && mLoadingScenes.Remove(sceneID))
                        pair.Item1.TrySetResult(false);

                    await scene.Destroy(false);
                    return null;
                }

                // 更新状态
                if (!mLoadingScenes.TryGetValue(sceneID, out pair) || !ReferenceEquals(pair.Item2, scene))
                {
                    await scene.Destroy(false);
                    return null;
                }
                mLoadingScenes.Remove(sceneID);

                mScenes[sceneID] = scene;
                D.I?.InfoFormat("CreateScene {0} success: sceneCID [{1}] sceneName [{2}]", sceneID,
                    data.basicData.sceneCID, scene.SceneConfig?.SceneName);

                // Waiters are released only after the scene is in mScenes, so their GetScene call
                // finds it.
                pair.Item1.TrySetResult(true);
                return scene;
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("CreateScene {0} failed: maybe Destroy error.\n{1}", sceneID, e);

                // Reached when Destroy throws; waiters still tied to this load are released with
                // false.
                if (mLoadingScenes.TryGetValue(sceneID, out pair) && ReferenceEquals(pair.Item2, scene) && mLoadingScenes.Remove(sceneID))
                    pair.Item1.TrySetResult(false);
                return null;
            }
        }

        public Scene GetScene(long sceneID, bool checkLoading = false)
        {
            if (mScenes.TryGetValue(sceneID, out var scene))
                return scene;

            // With checkLoading, a scene whose InitFromData has not finished is returned as well.
            if (!checkLoading || !mLoadingScenes.TryGetValue(sceneID, out var pair))
                return null;

            return pair.Item2;
        }

        public bool HasScene(long sceneID, bool checkLoading = false)
        {
            return mScenes.ContainsKey(sceneID) || (checkLoading && mLoadingScenes.ContainsKey(sceneID));
        }

        public void RemoveScene(long sceneID, bool instantRemove = false)
        {
            // Cancels a pending load: its waiters get false, and the running CreateSceneAsync
            // later finds its entry gone and destroys that scene itself.
            if (mLoadingScenes.Remove(sceneID, out var pair))
                pair.Item1.TrySetResult(false);

            if (mScenes.Remove(sceneID, out var scene))
            {
                // Instant removal starts Destroy without awaiting it; otherwise the scene waits
                // for the next PurgeScenes.
                if (instantRemove)
                    scene?.Destroy(false);
                else
                    mToRemoveScenes[sceneID] = (scene, false);
            }
        }

        #region All

        public IEnumerable<Scene> AllScenes()
        {
            return mScenes.Values;
        }

        public void RemoveAllScene(bool instantRemove = false)
        {
            if (instantRemove)
            {
                if (mScenes.Count > 0)
                {
                    // Keys are copied first because RemoveScene removes entries from mScenes
                    // during the loop.
                    var removeIDs = new List<long>(mScenes.Keys);
                    foreach (var id in removeIDs)
                        RemoveScene(id, true);
                }
            }
            else
            {
                foreach (var scene in mScenes.Values)
                    mToRemoveScenes[scene.ID] = (scene, false);
            }

            mScenes.Clear();

            // Every pending load is cancelled; each CreateSceneAsync still running then finds its
            // entry missing and destroys its own scene.
            foreach (var (_, pair) in mLoadingScenes)
                pair.Item1.TrySetResult(false);
            mLoadingScenes.Clear();
        }

        #endregion

        #region Purge

        public void PurgeScenes()
        {
            if (mToRemoveScenes.Count == 0)
                return;

            // Started without being awaited, so destruction continues after this method returns.
            DoPurgeScenesAsync();
        }

        /// <summary>
        /// 清除场景
        /// </summary>
        private async Task DoPurgeScenesAsync()
        {
            // The queue is copied and cleared first, so scenes queued while these are destroyed
            // wait for a later purge.
            var toRemoveScenes = new List<(Scene, bool)>(mToRemoveScenes.Values);
            mToRemoveScenes.Clear();
            
            using var _ = ListPool<Task>.Get(out var tasks);

            foreach (var (sceneRemove, instantRemove) in toRemoveScenes)
            {
                // All Destroy calls start before any is awaited, so the scenes are torn down
                // concurrently; the pooled task list is returned when the method completes.
                tasks.Add(sceneRemove.Destroy(instantRemove));
            }

            await Task.WhenAll(tasks);
        }

        #endregion
        
        #region 其他案例

        #region Builder

        /// <summary>
        /// SceneMode 和 Scene 的构建器的对应关系
        /// </summary>
        private static Dictionary<SceneMode, ISceneBuilder> sSceneBuilders = new Dictionary<SceneMode, ISceneBuilder>();

        /// <summary>
        /// Rebuilds the static SceneMode-to-builder map from every ISceneBuilder subtype that
        /// TypeManager collects; the first builder for a mode is kept and later ones are logged and
        /// skipped. Throws when none load, since CreateSceneAsync cannot build any scene without a
        /// builder.
        /// </summary>
        public static void LoadSceneBuilders()
        {
            sSceneBuilders.Clear();

            var builderTypes = Singleton<TypeManager>.Instance.CollectSubtypes(typeof(ISceneBuilder), true);
            foreach (var builderType in builderTypes)
            {
                var builder = (ISceneBuilder)Activator.CreateInstance(builderType.type);
                if (builder == null)
                {
                    D.I?.ErrorFormat("LoadSceneBuilders: {0} create failed", builderType.type);
                    continue;
                }

                if (sSceneBuilders.ContainsKey(builder.SceneMode()))
                {
                    D.I?.ErrorFormat("LoadSceneBuilders: builder for SceneMode {0} already exists", builder.SceneMode());
                    continue;
                }

                sSceneBuilders.Add(builder.SceneMode(), builder);
            }

            if (sSceneBuilders.Count == 0)
                throw new Exception("LoadSceneBuilders: no builder loaded");
        }
        #endregion
        
        #region Replay

        public async ValueTask<Scene> GetReplaySceneAsync()
        {
            // The replay scene uses the fixed ID -2; a scene still loading under that ID is
            // returned without waiting for it to finish.
            if (HasScene(-2L, true))
                return GetScene(-2L, true);

            if (await CreateReplaySceneAsync())
                return GetScene(-2L, true);

            return null;
        }

        private async Task<bool> CreateReplaySceneAsync()
        {
            var sceneID = -2;
            // Only the scene mode is filled in; the Replay builder supplies the scene's system
            // types.
            var sceneData = new MapSceneData() {basicData = new MapSceneBasicData() {sceneMode = SceneMode.Replay}};
            var scene = await CreateSceneAsync(sceneID, sceneData);
            if (scene == null)
            {
                D.I?.ErrorFormat("CreateReplayScene failed: sceneID {0}, sceneMode {1}", sceneID,
                    sceneData.basicData.sceneMode);
                return false;
            }

            // Reached only after CreateSceneAsync has placed the scene in mScenes; a failed
            // creation returns false before this call.
            scene.OnSceneLoaded();
            return true;
        }
        #endregion
        #endregion
    }
}
