/*
 * Hosts a pooled replay scene object that has its own camera, two model anchors and a water plane,
 * and hands that camera to the shared FollowUnitPosition state while it is active. InitFromData
 * awaits the pooled object. OnLoad then caches its child transforms and camera, and PushCamera
 * makes that camera the view camera. ReleaseCamera and Destroy give control back to the UI model
 * display camera. SetPosition, GetPosition and ViewPosToWorldPos convert between viewport and
 * world coordinates through that camera, so they rely on OnLoad having run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MapCommon;
using Services.Pool.UObjectPool;
using UI;
using UnityEngine;

namespace Map
{
    public class ReplayPerformSystem : SceneSystem
    {
        /// <summary>
        /// Set by Destroy so that an InitFromData still awaiting the pool gives its object back
        /// instead of binding it.
        /// </summary>
        private bool mBDestroy;
        private Transform mLeftRoot;
        private Transform mRightRoot;
        private Camera mCamera;
        private GameObject mGameObject;
        private Transform mWaterRoot;
        private CameraLookTargetTools mCameraLookTargetTools;
        private float mDefaultDistance;
        /// <summary>
        /// Index 0 is the left model root and index 1 the right one, in the order OnLoad adds them;
        /// SetPosition and GetPosition check indexes against this list.
        /// </summary>
        private readonly List<Transform> RootTrans = new List<Transform>();
        protected override async Task<bool> InitFromData()
        {
            GameObject obj = await Singleton<GameObjectPool>.Instance.GetWithDisplayKeyAsync("DK_ReplayPlayerController", 0, Scene.GetCancellationToken());
            // The await can finish after Destroy has run, so the object goes back to the pool and
            // failure is reported rather than binding it to a destroyed system.
            if (mBDestroy)
            {
                Singleton<GameObjectPool>.Instance.Release(obj);
                return false;
            }
            OnLoad(obj);
            return true;
        }

        private void OnLoad(GameObject obj)
        {
            mGameObject = obj;
            mGameObject.SetActive(true);
            var tran = mGameObject.transform;
            //bind
            tran.SetParent(Logic.G.NormalRoot);

            mLeftRoot = tran.Find("Root/ModelRoot/Left");
            mRightRoot = tran.Find("Root/ModelRoot/Right");
            mWaterRoot = tran.Find("Root/ModelRoot/Water");
            RootTrans.Add(mLeftRoot);
            RootTrans.Add(mRightRoot);


            // The camera is the first Camera under the loaded object, and its look tool's starting
            // distance becomes the value SetLookDistance falls back to.
            mCamera = tran.GetComponentInChildren<Camera>();
            mCameraLookTargetTools = mCamera.GetComponent<CameraLookTargetTools>();
            //初始时记住默认的distance
            mDefaultDistance = mCameraLookTargetTools.distance;
            PushCamera();

        }

        public void PushCamera(float distance = 0f)
        {
            if (mCamera == null)
            {
                return;
            }

            // The object is reactivated here because ReleaseCamera deactivates it.
            mGameObject.SetActive(true);
            mCamera.enabled = true;
            // While pushed, this camera is the shared view camera with unit scale 1, and the UI
            // model display camera is switched off so that only this one renders.
            FollowUnitPosition.sViewWorldCamera = mCamera;
            FollowUnitPosition.sGlobalScale = 1f;
            UIModelDisplayManager.Instance.SetCameraActive(false);
            SetLookDistance(distance);
        }

        public void ReleaseCamera()
        {
            FollowUnitPosition.sViewWorldCamera = null;
            FollowUnitPosition.sGlobalScale = 1f;
            UIModelDisplayManager.Instance.SetCameraActive(true);
            SetLookDistance(0);
            if (mGameObject != null)
                mGameObject.SetActive(false);
            if (mCamera != null)
                mCamera.enabled = false;
        }

        public void SetPosition(int index, Vector3 viewPos)
        {
            if (index < 0 || index >= RootTrans.Count)
            {
                return;
            }

            // In viewport coordinates, x and y run from 0 to 1 across the screen and z is the
            // distance in world units in front of the camera.
            var worldPos = mCamera.ViewportToWorldPoint(viewPos);
            RootTrans[index].position = worldPos;
        }

        public override Task Destroy(bool removeFromDB)
        {
            mBDestroy = true;
            // The UI model display camera is restored only when this camera is still pushed; after
            // ReleaseCamera it is already active.
            if (mCamera != null && mCamera.enabled)
            {
                UIModelDisplayManager.Instance.SetCameraActive(true);
            }
            FollowUnitPosition.sViewWorldCamera = null;
            FollowUnitPosition.sGlobalScale = 1f;
            if (mGameObject != null)
            {
                Singleton<GameObjectPool>.Instance.Release(mGameObject);
            }

            return base.Destroy(removeFromDB);
        }
        
        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= RootTrans.Count)
            {
                return Vector3.zero;
            }
            
            return RootTrans[index].position;
        }
        
        public Vector3 ViewPosToWorldPos(Vector3 viewPos)
        {
            if (mCamera == null)
            {
                return Vector3.zero;
            }

            // Projects the viewport point along the line from the camera onto the horizontal plane
            // at the water root's height. Example: worldPos.y 10, water y 0 and forward.y 0.5 give
            // scale 20, so the result's y is 10 - 0.5*20 = 0.
            var worldPos = mCamera.ViewportToWorldPoint(viewPos);
            var targetNormal = mWaterRoot.position;
            var forward = (mCamera.transform.position - worldPos).normalized;
            float scale = (worldPos.y - targetNormal.y) / forward.y;
            return worldPos - forward * scale;
        }

        //distance<=0表示重置为原来的distance,否则使用传入distance来设置
        public void SetLookDistance(float distance = 0)
        {
            if (mCameraLookTargetTools == null)
                return;
            mCameraLookTargetTools.distance = distance > 0 ? distance : mDefaultDistance;
            // ResetPosition is called after the assignment so the new distance is applied to the
            // camera.
            mCameraLookTargetTools.ResetPosition();
        }
    }
}
