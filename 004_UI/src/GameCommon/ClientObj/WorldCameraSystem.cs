/*
 * Scene system that updates the scene camera every frame, tracks the camera's look-at point and
 * LOD, and reports view changes to the city unit as an UpdateViewReq message. On scene load it
 * picks the world-map or expedition camera, clamps its range to the map grid and, once the camera
 * finishes loading, applies any look-at target queued while no camera existed. Update sends a
 * request only after the view settles: at least one unit from the last sent position, not moving
 * fast, and at least 300 of GameTime.Time since the last send. Enter and Exit switch per-frame
 * updating on and off; Exit also resets the cached view.
 */
using System;
using System.Threading.Tasks;
using alteria;
using GameCommon;
using MapCommon;
using Render.LOD;
using Render.Scene;
using UI;
using UnityEngine;

namespace Map
{
    [Order(-940)]
    public class WorldCameraSystem : Map.SceneSystem, ILODGearProvider
    {
        /// <summary>
        /// Speeds above this, measured as distance per unit of deltaTime, mean the camera is still
        /// panning, so no view request is sent.
        /// </summary>
        private const float CAMERA_SPEED_THRESHOLD = 30;
        private const float CAMERA_MOVE_DISTANCE = 1;

        /// <summary>
        /// Position and GameTime.Time of the last UpdateViewReq; Update uses them to throttle
        /// sends.
        /// </summary>
        private Vector3 mLastSendViewPos;
        private long mLastSendTs;
        /// <summary>
        /// Null until the first valid look-at position after load or Enter; while null, Update
        /// sends a request at once.
        /// </summary>
        private Vector3? mViewCenter;
        private float? mHeight;
        private int mLod;
        private bool mNeedUpdate;
        private long mCityID;
        /// <summary>
        /// Look-at request stored while no camera is current; OnLoadCameraCompleted consumes it and
        /// then clears these fields.
        /// </summary>
        private Vector3? mLookTargetPos;
        private int? mLookLod;
        private bool mSmooth;
        private Action mOnFinished;
        /// <summary>
        /// One request object is reused for every send; only its position and lod are overwritten.
        /// </summary>
        private UpdateViewReq mUpdateViewReq;

        public override void Initialize()
        {
            base.Initialize();
            mNeedUpdate = true;
            mUpdateViewReq = new UpdateViewReq()
            {
                position = new Coord()
            };
        }
        
        public CameraControllerBase Current => SceneCameraManager.I?.Current;
        public int LOD 
        { 
            get => mLod;
            private set
            {
                // OnLODChanged is raised only on a real change, with the old level first and the
                // new one second.
                if (mLod == value)
                {
                    return;
                }

                var oldLod = mLod;
                mLod = value;
                OnLODChanged?.Invoke(oldLod, mLod);
            }
        }

        public Vector3 ViewCenter
        {
            get => mViewCenter ?? Vector3.zero;
            private set
            {
                // OnViewCenterChange fires only when the value changes, and not once the scene is
                // destroyed.
                if (mViewCenter != value)
                {
                    mViewCenter = value;
                    if (!Scene.IsDestroyed)
                    {
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnViewCenterChange, mViewCenter.Value);
                    }
                }
            }
        }

        public event Action<int, int> OnLODChanged; 
        
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            if (Scene.SceneMode == SceneMode.Expd)
            {
                // In expedition mode the player's own ID is the message target; otherwise the city
                // ID from scene metadata is used. Zero stops UpdateViewReq from sending.
                mCityID = Logic.G.Player?.ID ?? 0;
            }
            else
            {
                mCityID = Logic.G.Player?.GetMeta<Logic.SceneMeta>().CityID ?? 0;
            }
            
            SceneCameraManager.I?.OnShow(Scene.ID);
            SceneCameraManager.I?.SetDefaultCamera(Scene.SceneMode == SceneMode.Map ? GameCameraType.WorldMap : GameCameraType.ExpdMap);
            // Half the grid, rounded up, minus the border: a gridSize of 100 and a borderSize of 5
            // give 50 - 5 = 45, so the camera range is -45..45 on both axes.
            var half = Mathf.CeilToInt(Scene.SceneConfigData.gridSize * 0.5f) - Scene.SceneConfigData.borderSize;
            SceneCameraManager.I?.Current?.SetRange(new Vector2(-half, half), new Vector2(-half, half));
            // The entry position is queued as the look target, so OnLoadCameraCompleted moves the
            // camera there.
            mLookTargetPos = Scene.GetSceneData().enterPos?.V3;
            SceneCameraManager.I?.SetComplete(OnLoadCameraCompleted);
            // Falls back to LOD 1 when there is no camera.
            LOD = SceneCameraManager.I?.Current?.GetLod() ?? 1;
            UIHUDMapWidgets.ShowLayer((int)SceneLayerUtils.GetHudLayer(Scene.SceneMode));
        }

        public void Enter()
        {
            mNeedUpdate = true;
            UIHUDMapWidgets.ShowLayer((int)SceneLayerUtils.GetHudLayer(Scene.SceneMode));
            SceneCameraManager.I?.OnShow(Scene.ID);
            SceneCameraManager.I?.SetDefaultCamera(Scene.SceneMode == SceneMode.Map ? GameCameraType.WorldMap : GameCameraType.ExpdMap);
        }

        public void Exit()
        {
            mNeedUpdate = false;
            mViewCenter = null;
            // Sets the field directly, so OnLODChanged is not raised here; the next Update finds
            // mViewCenter null, reads the LOD again and sends at once.
            mLod = 0;
        }
        
        public override void Update(float deltaTime)
        {
            if (!mNeedUpdate)
            {
                return;
            }

            SceneCameraManager.I?.Update(deltaTime);
            if (Current == null || Current.Moving || Current.VirCamera == null)
            {
                return;
            }
            
            var curViewCenter = Current.GetLookAtPosition();
            // A look-at position of exactly zero is treated as not yet valid.
            if (curViewCenter == Vector3.zero)
            {
                return;
            }

            // On the first valid frame the request is sent straight away, with no throttling.
            if (mViewCenter == null)
            {
                LOD = Current.GetLod();
                ViewCenter = curViewCenter;
                UpdateViewReq();
                return;
            }
            
            LOD = Current.GetLod();
            var deltaMove = Vector3.Distance(curViewCenter, mLastSendViewPos);
            // Speed is measured against the previous frame's center, while deltaMove is measured
            // against the last sent position.
            var speed = Vector3.Distance(curViewCenter, mViewCenter.Value) / deltaTime;
            ViewCenter = curViewCenter;
            // Example: a center 0.5 from the last send is skipped; one 2 away that moved 1 in 0.02
            // (speed 50, above 30) is also skipped.
            if (deltaMove < CAMERA_MOVE_DISTANCE || speed > CAMERA_SPEED_THRESHOLD || Current.Moving
                                                 || GameCommon.GameTime.Time - mLastSendTs < 300)
            {
                return;
            }
            
            UpdateViewReq();
        }

        public override System.Threading.Tasks.Task Destroy(bool removeFromDB)
        {
            mLookTargetPos = null;
            mSmooth = false;
            mOnFinished = null;
            SceneCameraManager.I?.Clear(Scene.ID);
            UIHUDMapWidgets.HideLayer((int)SceneLayerUtils.GetHudLayer(Scene.SceneMode));
            return base.Destroy(removeFromDB);
        }

        public void MoveToLookTargetCurHeight(Vector3 lookTarget, bool smooth = false, Action onFinished = null)
        {
            // With no camera, the target is stored for OnLoadCameraCompleted, and a later call
            // overwrites an earlier one.
            if (Current == null)
            {
                mLookTargetPos = lookTarget;
                mSmooth = smooth;
                mOnFinished = onFinished;
                return;
            }
            
            Current.MoveToLookTargetCurHeight(lookTarget, smooth, onFinished);
        }

        public void MoveToLookTargetWithLod(Vector3 lookTarget, int? lod, bool smooth = false, Action onFinished = null)
        {
            if (Current == null)
            {
                mLookTargetPos = lookTarget;
                mSmooth = smooth;
                mOnFinished = onFinished;
                mLookLod = lod;
                return;
            }

            // A null lod falls back to moving at the current height.
            if (lod == null)
            {
                MoveToLookTargetCurHeight(lookTarget, smooth, onFinished);
                return;
            }
            
            Current.MoveToLookTargetWithLod(lookTarget, lod.Value, smooth, true, default, onFinished);
        }

        private void OnLoadCameraCompleted()
        {
            if (mLookTargetPos == null)
            {
                return;
            }

            // The queued LOD is used only on an LOD scene; otherwise the camera moves to the
            // target at low building height. In both cases the queued state is cleared afterwards.
            if (Current.IsLodScene && mLookLod != null)
            {
                MoveToLookTargetWithLod(mLookTargetPos.Value, mLookLod.Value, mSmooth, mOnFinished);
            }
            else
            {
                Current.MoveToLookBuildingLowHeight(mLookTargetPos.Value, mSmooth, mOnFinished);
            }
            
            mLookTargetPos = null;
            mSmooth = false;
            mOnFinished = null;
            mLookLod = null;
        }
        
        private void UpdateViewReq()
        {
            // No view request is sent at LOD 3.
            if (LOD == 3)
            {
                return;
            }
            
            if (mCityID == 0 || mViewCenter == null)
            {
                return;
            }

            mUpdateViewReq.position.Pos3 = mViewCenter.Value;
            mUpdateViewReq.lod = LOD;
            // Sent as a unit message addressed to mCityID; the sent position and time become the
            // new throttle baseline.
            GetSystem<Map.MsgSystem>().SendUnitMsg(mCityID, mUpdateViewReq);
            mLastSendViewPos = mViewCenter.Value;
            mLastSendTs = GameCommon.GameTime.Time;
        }
    }
}
