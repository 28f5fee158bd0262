/*
 * Ties the scene to the shared scene camera manager, counts down a delay before build perspective
 * is allowed, and forwards per-frame camera updates. OnSceneLoaded shows the manager for this
 * scene and sets the default camera from scene data, falling back to Normal. It then requires a
 * "Camera" root object holding a Camera and reads the default blend time from its
 * CinemachineBrain. Enter restarts the countdown and switches camera, Exit turns perspective off
 * at once, and Update turns it back on when the countdown runs out.
 */
using System;
using Cinemachine;
using EasyBuildSystem.Features;
using GameCommon;
using Render;

namespace Render.Scene
{
    public class CameraSystem : SceneSystem, IUpdate
    {
        public CameraControllerBase Current => SceneCameraManager.I?.Current;

        /// <summary>
        /// Seconds left before perspective is re-enabled; float.MaxValue means no countdown is
        /// pending.
        /// </summary>
        private float mOpenPerspectiveDelayTime = float.MaxValue;
        private float mDefaultBlendTime = 1f;
        
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            SceneCameraManager.I?.OnShow(Scene.ID);
            
            var cameraType = Scene.GetData<GameCameraType>(GameCameraType.Normal);
            // The second argument is true only for the City camera type.
            SceneCameraManager.I?.SetDefaultCamera(cameraType, cameraType == GameCameraType.City);

            var cameraGo = GetSystem<LocalUnitySceneSystem>().FindRootGameObject("Camera");
            if (cameraGo == null)
            {
                // A missing camera object is fatal: scene load throws instead of running without a
                // camera.
                throw new Exception("cannot find Camera GameObject in scene: " + Scene.Name);
            }

            var camera = cameraGo.GetComponentInChildren<UnityEngine.Camera>(true);
            if (camera == null)
            {
                throw new Exception("cannot find Camera component in Camera GameObject in scene: " + Scene.Name);
            }

            var brain = camera.GetComponent<CinemachineBrain>();
            mDefaultBlendTime = brain.m_DefaultBlend.m_Time;
            // The delay equals the blend time, so perspective is allowed once the camera blend
            // should have finished.
            mOpenPerspectiveDelayTime = mDefaultBlendTime;

            UI.UIHUDMapWidgets.ShowLayer((int)Global.UnityLayers.Default);
        }

        public void Enter()
        {
            mOpenPerspectiveDelayTime = mDefaultBlendTime;

            var sceneCameraManager = SceneCameraManager.I;
            sceneCameraManager?.OnShow(Scene.ID);
            
            var cameraType = Scene.GetData<GameCameraType>(GameCameraType.Normal);
            sceneCameraManager?.SwitchCamera(cameraType);
            
            UI.UIHUDMapWidgets.ShowLayer((int)Global.UnityLayers.Default);
        }

        public void Exit()
        {
            BuildManager.CanPerspective = false;
        }

        public void Update(float deltaTime)
        {
            mOpenPerspectiveDelayTime -= deltaTime;
            // Example: with a 0.5 s delay and 0.2 s frames the value goes 0.3, 0.1, -0.1, so it
            // fires on the third update. It is then parked at MaxValue, so it fires once per Enter
            // or load.
            if (mOpenPerspectiveDelayTime <= 0)
            {
                BuildManager.CanPerspective = true;
                mOpenPerspectiveDelayTime = float.MaxValue;
            }
            
            SceneCameraManager.I?.Update(deltaTime);
        }
        
        public override void OnDestroy()
        {
            SceneCameraManager.I?.Clear(Scene.ID);
        }
        
        public void ResetNormalCameraPosition(bool self)
        {
            SceneCameraManager.I?.ResetNormalCameraPosition(self);
        }
    }
}
