/*
 * Holds a map scene manager created in OnInit and passes scene creation, replay-scene retrieval,
 * removal and lookup through to it. Each frame it drives every scene through fixed, normal and
 * late update. Scene's next-frame tasks run before the per-scene updates, and its end-of-frame
 * tasks run after the late updates. After late update finishes, the manager purges scenes. When
 * the server connection is lost, all scenes are removed.
 */
using System.Threading.Tasks;
using alteria;
using GameCommon;
using Map;

namespace Logic
{
    /// <summary>
    /// 地图场景模块
    /// </summary>
    [Order(6)]
    public sealed class MapSceneModule : GameFlowModule, IFixedUpdate, IUpdate, ILateUpdate
    {
        /// <summary>
        /// 地图场景管理器
        /// </summary>
        private SceneManager mSceneManager;

        /// <summary>
        /// 创建地图场景
        /// </summary>
        /// <param name="sceneID">地图场景ID</param>
        /// <param name="data">地图场景数据</param>
        /// <returns>任务</returns>
        public Task<Scene> CreateSceneAsync(long sceneID, MapSceneData data)
        { return mSceneManager.CreateSceneAsync(sceneID, data); }

        /// <summary>
        /// 获取复刻地图场景
        /// </summary>
        /// <returns>地图场景</returns>
        public ValueTask<Scene> GetReplaySceneAsync()
        { return mSceneManager.GetReplaySceneAsync(); }

        /// <summary>
        /// 移除场景
        /// </summary>
        /// <param name="sceneID">场景ID</param>
        /// <param name="instantRemove">是否立即销毁</param>
        public void RemoveScene(long sceneID, bool instantRemove = false)
        { mSceneManager.RemoveScene(sceneID, instantRemove); }

        /// <summary>
        /// 获取场景
        /// </summary>
        /// <param name="sceneID">场景ID</param>
        /// <param name="checkLoading">检查加载状态</param>
        /// <returns>场景</returns>
        public Scene GetScene(long sceneID, bool checkLoading = false)
        { return mSceneManager.GetScene(sceneID, checkLoading); }

        /// <summary>
        /// 拥有场景
        /// </summary>
        /// <param name="sceneID">场景ID</param>
        /// <param name="checkLoading">检查加载状态</param>
        /// <returns>是否拥有场景</returns>
        public bool HasScene(long sceneID, bool checkLoading = false)
        { return mSceneManager.HasScene(sceneID, checkLoading); }

        public override bool OnInit()
        {
            mSceneManager = new SceneManager();
            return base.OnInit();
        }

        public override void OnLoseServer()
        {
            base.OnLoseServer();
            // Base handling runs first, then every scene is removed through the manager with true
            // passed.
            mSceneManager.RemoveAllScene(true);
        }

        void IFixedUpdate.FixedUpdate(float fixedDeltaTime)
        {
            foreach (var scene in mSceneManager.AllScenes())
            {
                scene.FixedUpdate(fixedDeltaTime);
            }
        }

        void IUpdate.Update(float deltaTime)
        {
            // This is called before the scene loop, so whatever it completes is in place before
            // any scene's Update runs this frame.
            Scene.FinishNextFrameTask();
            foreach (var scene in mSceneManager.AllScenes())
            {
                scene.Update(deltaTime);
            }
        }

        void ILateUpdate.LateUpdate(float deltaTime)
        {
            foreach (var scene in mSceneManager.AllScenes())
            {
                scene.LateUpdate(deltaTime);
            }

            // This comes after every scene's LateUpdate, and the purge is the last step. That way
            // the manager drops scenes only after all of them have finished this frame's ticks.
            Scene.FinishEndFrameTask();
            mSceneManager.PurgeScenes();
        }
    }
}
