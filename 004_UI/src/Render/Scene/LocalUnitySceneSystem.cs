/*
 * Loads the Unity scene named after the owning scene when the system initialises, and passes load
 * progress to the owning scene. Once the load succeeds, it waits frame by frame until
 * AllowSceneActivation is true, checks that the Unity scene is valid, and calls the owner's
 * OnSceneLoaded once. Destroying the system unloads the Unity scene unless RetainsSceneWhenDestroy
 * is set. The loaded scene's root objects can be listed or found by name.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using Services.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Render.Scene
{
    public class LocalUnitySceneSystem : SceneSystem, ISceneLoader
    {
        /// <summary>
        /// Loading runs in the background under the scene's cancellation token, and true is
        /// returned before it finishes.
        /// </summary>
        public override bool OnInit()
        {
            LoadSceneAsync(Scene.GetCancellationToken()).Forget();
            return true;
        }

        public override void OnDestroy()
        {
            if (!RetainsSceneWhenDestroy)
            {
                Singleton<UnitySceneService>.Instance.UnloadSceneAsync(new UnloadSceneData(Scene.Name, true)).Forget();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Leaves the list as it was when no valid scene with that name exists.
        /// </summary>
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(Scene.Name);
            if (scene.IsValid())
            {
                scene.GetRootGameObjects(rootGameObjects);
            }
        }

        /// <summary>
        /// Returns the first root object whose name matches exactly, or null.
        /// </summary>
        public GameObject FindRootGameObject(string name)
        {
            using (ListPool<GameObject>.Get(out var rootObjects))
            {
                GetRootGameObjects(rootObjects);
                foreach (var obj in rootObjects)
                {
                    if (obj.name == name)
                    {
                        return obj;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// 是否允许加载完毕立即自动激活场景，若不激活，需手动调用 <see cref="RenderScene.OnSceneLoaded()"/>
        /// </summary>
        public bool AllowSceneActivation { get; set; }

        /// <summary>
        /// Scene销毁时，是否保留Unity Scene
        /// </summary>
        public bool RetainsSceneWhenDestroy { get; set; }

        /// <summary>
        /// Layers used when the scene's data holds no "cullingMask" entry.
        /// </summary>
        private static readonly int DefaultCullingMask = Global.UnityLayers.GetMask(
            Global.UnityLayers.Default,
            Global.UnityLayers.Furniture,
            Global.UnityLayers.Entrance,
            Global.UnityLayers.Wall, Global.UnityLayers.Road, Global.UnityLayers.Reserve2);

        private async UniTaskVoid LoadSceneAsync(System.Threading.CancellationToken token)
        {
            string sceneName = Scene.Name;
            int cullingMask = Scene.GetData("cullingMask", DefaultCullingMask);
            LoadSceneData args = new LoadSceneData(sceneName, true, cullingMask);
            LoadSceneResult result = await Singleton<UnitySceneService>.Instance.LoadSceneAsync(args, OnLoadSceneProgress);

            // A failed load returns without calling OnSceneLoaded.
            if (result != LoadSceneResult.Success)
            {
                return;
            }

            while (true)
            {
                try
                {
                    token.ThrowIfCancellationRequested();

                    // AllowSceneActivation starts false, so until it is set the loop waits one
                    // frame at a time, or until the token is cancelled.
                    if (AllowSceneActivation)
                    {
                        if (!UnityEngine.SceneManagement.SceneManager.GetSceneByName(Scene.Name).IsValid())
                        {
                            throw new Exception($"scene {sceneName} is not valid");
                        }

                        Scene.OnSceneLoaded();
                        break;
                    }
                    else
                    {
                        await UniTask.NextFrame(token);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation, whether from the token check or from the frame wait, ends the
                    // loop without calling OnSceneLoaded.
                    GARBEZO.D.I?.DebugFormat("scene {0} load cancelled", sceneName);
                    break;
                }
                catch (Exception e)
                {
                    // Any other exception, including the invalid-scene one and any thrown by
                    // OnSceneLoaded, also ends the loop after being passed to the SDK manager's
                    // LogException.
                    GARBEZO.D.I?.Error("Load unity scene exception", e);
                    Singleton<GARBEZO.SdkManager>.Instance.LogException(e);
                    break;
                }
            }
        }

        /// <summary>
        /// Progress callback from UnitySceneService; it is skipped when Scene is null.
        /// </summary>
        private void OnLoadSceneProgress(string sceneName, float progress)
        {
            if (Scene != null)
            {
                Scene.LoadProgress = progress;
            }
        }
    }
}
