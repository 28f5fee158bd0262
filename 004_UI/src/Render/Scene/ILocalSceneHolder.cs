/*
 * Starts a local scene through the LocalSceneModule, polls it once per frame until it is loaded or
 * destroyed, and removes it if the caller's token is cancelled while it is still loading. Static
 * helpers look up the holder's scene by its SceneID to destroy it or to switch its camera and game
 * objects on and off. The holder stores the generated SceneID, supplies the SceneData, and can
 * receive load progress between 0 and 1. Each helper reads holder.SceneID, so CreateSceneAsync
 * must have run before any of them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Cysharp.Threading.Tasks;
using Logic;
using GARBEZO;

namespace Render.Scene
{
    public interface ILocalSceneHolder : ISceneBuilder
    {
        public long SceneID { get; set; }

        public SceneData SceneData { get; }

        public float PrepareProgress { set; }

        /// <summary>
        /// Resolves true once the scene reaches Loaded and false when module creation fails or the
        /// scene is destroyed first, including through cancellation. The caller attributes are only
        /// used in the timeout warning.
        /// </summary>
        public static async UniTask<bool> CreateSceneAsync(ILocalSceneHolder holder, bool updateProgress,
            bool ignoreSceneLoaderWhenCancel, CancellationToken cancellationToken,
            [CallerMemberName] string callerName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            if (updateProgress)
            {
                holder.PrepareProgress = 0f;
            }

            // Each call gets a fresh ID, and it is stored on the holder before creation so later
            // lookups through GetScene can find it.
            var sceneID = Singleton<GameCommon.IdGenerater>.Instance.GenerateId();
            holder.SceneID = sceneID;

            var localSceneModule = GameApp.I.GetModule<LocalSceneModule>();
            var scene = localSceneModule.CreateScene(sceneID, holder, holder.SceneData);

            // A null scene means the module could not create it, so nothing is registered against
            // the token.
            if (scene == null)
            {
                return false;
            }

            var createState = new CreateState()
            {
                sceneID = sceneID, holderType = holder.GetType(), ignoreSceneLoader = ignoreSceneLoaderWhenCancel
            };

            // The registration is disposed when the method returns, so cancelling after the wait
            // has finished no longer removes the scene.
            using var _ = cancellationToken.Register(state =>
            {
                // The scene is removed only while result is still null. After the loop sets a
                // result, a late cancellation does nothing.
                if (state is not CreateState { result: null } cancelState)
                    return;

                GARBEZO.D.I?.DebugFormat("{0} create scene {1} cancel",
                    cancelState.holderType.Name, cancelState.sceneID);
                GameApp.I.GetModule<LocalSceneModule>().RemoveScene(cancelState.sceneID, cancelState.ignoreSceneLoader);
            }, createState);

            var lastLogRealTime = UnityEngine.Time.realtimeSinceStartup;

            // The loop ends when result is set. If cancellation removed the scene, IsDestroyed
            // becomes true and the next pass sets result to false.
            while (createState is not { result: not null })
            {
                if (scene.IsLoaded)
                {
                    if (updateProgress)
                    {
                        holder.PrepareProgress = 1f;
                    }

                    createState.result = true;
                    break;
                }

                if (scene.IsDestroyed)
                {
                    createState.result = false;
                    break;
                }

                if (updateProgress)
                {
                    // The first 10% is reserved for starting creation, so a LoadProgress of 0.5
                    // shows as 0.1 + 0.5 * 0.9 = 0.55.
                    holder.PrepareProgress = 0.1f + scene.LoadProgress * 0.9f;
                }

                await UniTask.NextFrame();

                var now = UnityEngine.Time.realtimeSinceStartup;
                // Real time is used, so time scale has no effect on this check. The warning and
                // trace repeat every 5 seconds for as long as the wait continues.
                if (now - lastLogRealTime >= 5f)
                {
                    lastLogRealTime = now;
                    GARBEZO.D.I?.WarnFormat("Create scene timeout: {0}::{1}::{2}", callerName,
                        callerFilePath, callerLineNumber);

                    using (GameCommon.Pool.DictionaryPool<string, string>.Get(out var parameters))
                    {
                        parameters.Add("caller_name", callerName);
                        parameters.Add("caller_file_path", callerFilePath);
                        parameters.Add("caller_line_number", callerLineNumber.ToString());
                        GARBEZO.SdkManager.Instance.TraceApplicationLog("CreateSceneTimeout", parameters);
                    }
                }
            }

            // Each break sets result, so the value is never null here.
            return createState.result.Value;
        }

        /// <summary>
        /// First asks the module to remove the scene by ID. The Unity scene is unloaded by name
        /// directly only when the module had no such scene and ignoreSceneLoader is false.
        /// </summary>
        public static void DestroyScene(ILocalSceneHolder holder, bool ignoreSceneLoader = false)
        {
            var removed = GameApp.I.GetModule<LocalSceneModule>().RemoveScene(holder.SceneID, ignoreSceneLoader);

            if (removed || ignoreSceneLoader)
            {
                return;
            }

            Singleton<Services.Scene.UnitySceneService>.Instance
                .UnloadSceneAsync(new Services.Scene.UnloadSceneData(holder.SceneData.Name, true))
                .Forget();
        }

        public static Render.Scene.Scene GetScene(ILocalSceneHolder holder)
        {
            var localSceneModule = GameApp.I.GetModule<LocalSceneModule>();
            return localSceneModule.GetScene(holder.SceneID);
        }

        /// <summary>
        /// Enters the camera before showing the scene's objects and returns false when no scene is
        /// registered under the holder's ID.
        /// </summary>
        protected static bool ActivateSceneCommon(ILocalSceneHolder holder)
        {
            var scene = GetScene(holder);
            if (scene == null)
            {
                return false;
            }

            var cameraSystem = scene.GetSystem<CameraSystem>();
            cameraSystem?.Enter();

            Utils.USceneObjectRegistry.SetAllGameObjectsActive(scene.Name, true);
            return true;
        }

        /// <summary>
        /// Reverses the activation order: the objects are hidden first, then the camera exits.
        /// </summary>
        protected static bool DeactivateSceneCommon(ILocalSceneHolder holder)
        {
            var scene = GetScene(holder);
            if (scene == null)
            {
                return false;
            }

            Utils.USceneObjectRegistry.SetAllGameObjectsActive(scene.Name, false);

            var cameraSystem = scene.GetSystem<CameraSystem>();
            cameraSystem?.Exit();
            return true;
        }

        /// <summary>
        /// This state is shared between the polling loop and the cancellation callback. A null
        /// result means the scene is still pending.
        /// </summary>
        private class CreateState
        {
            public long sceneID;
            public Type holderType;
            public bool ignoreSceneLoader;
            public bool? result;
        }
    }
}
