/*
 * Tracks one scene's name, asset path and load state for the scene service, plus what is recorded
 * when loading finishes: load time, active-scene flag, culling mask and main camera. The service
 * sets State and LoadSceneWrapper while operations run and reports progress through
 * NotifyLoadProgress. OnLoaded turns a finished load into LOADED, and the service reuses
 * TrySetActiveScene when choosing a replacement active scene.
 */
using System;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Services.Scene
{
    public class UnitySceneWrapper
    {
        private Action<string, float> mLoadProgressEvent;

        public string Name { get; }

        public string Path { get; }

        public LogicState State { get; set; }

        public bool SetActiveScene { get; private set; }
        public int? CameraCullingMask { get; private set; }
        public Camera MainCamera { get; private set; }
        /// <summary>
        /// UTC ticks at OnLoaded, 0 until then; the service sorts by it to find the oldest and
        /// newest scenes.
        /// </summary>
        public long LoadedTime { get; private set; }
        
        public event Action<string, float> OnLoadProgress
        {
            // Each new subscriber gets one immediate callback: 1 when LOADED, otherwise the
            // pending AsyncOperation's progress, or 0 when there is none.
            add {
                mLoadProgressEvent += value;
                
                if (State == LogicState.LOADED)
                {
                    value(Name, 1f);
                }
                else
                {
                    value(Name, LoadSceneWrapper?.AsyncOperation?.progress ?? 0f);
                }
            }
            remove {
                mLoadProgressEvent -= value;
            }
        }

        public LoadSceneWrapper LoadSceneWrapper { get; set; }

        public enum LogicState
        {
            NOT_LOADED, // 未加载
            LOADING,    // 加载中
            WAITING_ACTIVE, // 等待激活
            LOADED,     // 加载完毕
            UNLOADING,  // 卸载中(场景正在卸载)
        }

        public UnitySceneWrapper(string name, string path, LogicState state)
        {
            this.Name = name;
            this.Path = path;
            this.State = state;
        }

        public void NotifyLoadProgress(float progress)
        {
            mLoadProgressEvent?.Invoke(Name, progress);
        }

        

        /// <summary>
        /// Fails and resets to NOT_LOADED when Unity has no valid scene by this name. Otherwise it
        /// records the load parameters, finds the camera and, if requested, makes the scene active.
        /// </summary>
        public bool OnLoaded(bool setToActiveScene, int? cameraCullingMask)
        {
            var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(Name);
            if (!scene.IsValid())
            {
                State = LogicState.NOT_LOADED;
                return false;
            }
            State = LogicState.LOADED;
            LoadedTime = DateTime.UtcNow.Ticks;
            SetActiveScene = setToActiveScene;
            CameraCullingMask = cameraCullingMask;
            FindMainCamera(ref scene);
            TrySetActiveScene();
            return true;
        }

        /// <summary>
        /// Works only on a LOADED scene. The scene is made active only when the flag changes from
        /// false to true; turning the flag off leaves Unity's active scene as it is.
        /// </summary>
        public void SetParameters(bool setToActiveScene, int? cameraCullingMask)
        {
            if (State != LogicState.LOADED)
            {
                D.I?.ErrorFormat("SetParameters failed, scene {0} state is {1}", Name, State);
                return;
            }

            var isSetActive = SetActiveScene;
            this.SetActiveScene = setToActiveScene;
            this.CameraCullingMask = cameraCullingMask;
            if (!isSetActive && setToActiveScene)
            {
                TrySetActiveScene();
            }
        }
        
        /// <summary>
        /// True only when this scene is LOADED, flagged to be active and still valid in Unity; the
        /// service relies on false to skip a scene being unloaded.
        /// </summary>
        public bool TrySetActiveScene()
        {
            if (State == LogicState.LOADED && SetActiveScene)
            {
                var scene = SceneManager.GetSceneByName(Name);
                if (scene.IsValid())
                {
                    SceneManager.SetActiveScene(scene);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches root by root for a camera tagged MainCamera among active descendants. Each root
        /// that has cameras overwrites MainCamera, so a root with cameras but none tagged leaves it
        /// null, and UpdateMainCamera then ignores the scene.
        /// </summary>
        private void FindMainCamera(ref UnityEngine.SceneManagement.Scene scene)
        {
            using var pooledObject1 = ListPool<GameObject>.Get(out var rootObjectList);
            scene.GetRootGameObjects(rootObjectList);
            foreach (var rootObject in rootObjectList)
            {
                using var pooledObject2 = ListPool<Camera>.Get(out var cameraList);
                rootObject.GetComponentsInChildren<Camera>(false, cameraList);
                if (cameraList.Count > 0)
                {                    
                    MainCamera = cameraList.Find(c => c.CompareTag("MainCamera"));
                    if (MainCamera)
                    {
                        return;
                    }
                }
            }
        }
    }
}
