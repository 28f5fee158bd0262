/*
 * Drives one Cinemachine virtual camera for a scene view, and is shared by every per-view
 * controller below. The constructor records the camera's starting pose, hooks the optional
 * position and rotation tweens, and makes sure a CameraMoveBindData component exists to supply
 * speeds, heights and offsets. Move requests resolve to a pan that keeps the current height, or a
 * slide along the forward axis that changes height; MoveTo chains these through tween-finish
 * callbacks. Per-frame Update mirrors the user-operation flags and steps target following. Watch
 * mode saves the pose once, animates to an orbit view, and blocks most moves until CancelWatch
 * restores it.
 */
using System;
using Cinemachine;
using GameEvent;
using UnityEngine;
using Utils.Camera;

namespace Render.Scene
{
    public class CameraControllerBase
    {
        public readonly CinemachineVirtualCameraBase VirCamera;
        /// <summary>
        /// Set on each Enter and read by Back to decide which camera to return to.
        /// </summary>
        private CameraControllerBase mLastCtrl;
        protected readonly SceneCameraManager Mgr;
        /// <summary>
        /// Pose captured at construction, before any movement; ResetPos and
        /// SetDefaultPositionAndRotation fall back to it.
        /// </summary>
        private readonly Vector3 DefaultPos;
        private readonly Quaternion DefaultQuaternion;

        protected readonly Tween.TweenPosition TweenPos;
        protected readonly Tween.TweenRotation TweenRot;

        public readonly Utils.Camera.CameraOperateCtrl mCameraOperateCtrl;
        public readonly CameraMoveBindData mBindData;
        /// <summary>
        /// Pending callbacks for the running tweens, consumed once by the finish handlers; starting
        /// a new tween replaces them without calling the old one.
        /// </summary>
        private Action mOnMoveFinish;
        private Action mOnRotationFinish;
        private bool mInOperateMoe;
        private bool mInOperateRotation;
        private bool mInOperateZoom;

        private FollowData mFollowData;
        /// <summary>
        /// Target of the guided move in progress; cleared when the move tween finishes, so it also
        /// marks that a guided move is pending.
        /// </summary>
        private Vector3? mLastLookTarget;
        /// <summary>
        /// Pose from before the first WatchTarget call; null means the camera is not watching or
        /// has finished restoring.
        /// </summary>
        private TransformRecord? mTransformRecord;
        
        protected Transform Trans => VirCamera.transform;
        
        public GameCameraType Type { get; }
        
        protected virtual CameraMoveBindData BindData => mBindData;
        
        public CameraControllerBase(CameraBindDataBase dataBase, SceneCameraManager mgr)
        {
            Type = dataBase.Type;
            VirCamera = dataBase.GetComponent<CinemachineVirtualCameraBase>();
            // Starts inactive; only Enter shows it.
            VirCamera.gameObject.SetActive(false);

            Mgr = mgr;
            var trans = VirCamera.transform;
            DefaultPos = trans.position;
            DefaultQuaternion = trans.rotation;

            TweenPos = VirCamera.GetComponent<Tween.TweenPosition>();
            TweenRot = VirCamera.GetComponent<Tween.TweenRotation>();
            if (TweenPos != null)
            {
                TweenPos.OnFinished += OnMoveTweenFinished;
            }

            if (TweenRot != null)
            {
                TweenRot.OnFinished += OnRotationTweenFinished;
            }

            // A camera with no bind data gets a default component tagged with the camera type, so
            // BindData reads never see null here.
            mBindData = VirCamera.GetComponent<CameraMoveBindData>();
            if (mBindData == null)
            {
                mBindData = VirCamera.gameObject.AddComponent<CameraMoveBindData>();
                mBindData.Type = dataBase.Type;
            }

            // The operation controller is optional, and most members check it for null.
            VirCamera.TryGetComponent(out mCameraOperateCtrl);
        }

        private void OnMoveTweenFinished()
        {
            // The callback is cleared before it runs, so a callback that starts a new move can
            // store its own callback without it being wiped.
            Moving = false;
            mLastLookTarget = null;
            var callback = mOnMoveFinish;
            mOnMoveFinish = null;
            callback?.Invoke();
        }

        private void OnRotationTweenFinished()
        {
            Rotation = false;
            var callback = mOnRotationFinish;
            mOnRotationFinish = null;
            callback?.Invoke();
        }

        public virtual void Enter(CameraControllerBase last)
        {
            mLastCtrl = last;
            VirCamera.gameObject.SetActive(true);
            
            // Subscribes only while active; Exit removes every handler registered with this
            // controller as owner.
            GameEvent.EventMgr.I.RegisterEvent<bool>(GameEvent.TEventType.SetCameraOperationEnable, SetCameraOperationEnable, this);
        }

        public virtual void Exit(CameraControllerBase next)
        {
            VirCamera.gameObject.SetActive(false);
            
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        public virtual void Update(float deltaTime)
        {
            // Any drag, twist or pinch by the user stops target following.
            if (mCameraOperateCtrl != null && mCameraOperateCtrl.InOperation)
            {
                CancelFollow();
            }

            if (mCameraOperateCtrl != null)
            {
                // Assigning through the properties fires start or end events only when a flag
                // changes.
                InOperateMove = mCameraOperateCtrl.InMove;
                InOperateRotation = mCameraOperateCtrl.InTwist;
                InOperateZoom = mCameraOperateCtrl.InPinch;
            }
            
            FollowUpdate(deltaTime);
        }

        public virtual void Clear()
        {
            mOnMoveFinish = null;
        }

        public virtual void ResetPos(bool smooth = false)
        {
            var trans = VirCamera.transform;
            if (trans != null)
            {
                // The named argument endPos selects the protected overload, which moves straight
                // to the stored position and does not treat it as a look target.
                MoveToPosition(endPos: DefaultPos, smooth: smooth);
                trans.rotation = DefaultQuaternion;
            }
        }

        private void SetCameraOperationEnable(bool enable)
        {
            if (mCameraOperateCtrl == null)
            {
                return;
            }
            
            // Disabling always applies. Enabling during watch mode goes through only if CheckWatch
            // lets it, which happens when a tween is still running and gets forced to its end.
            if (enable != mCameraOperateCtrl.IsEnabled)
            {
                if (enable && InWatch)
                {
                    if (CheckWatch())
                    {
                        SetOperateEnable(enable);
                    }
                }
                else
                {
                    SetOperateEnable(enable);                    
                }
            }
        }

        protected virtual void SetOperateEnable(bool enable)
        {
            if (mCameraOperateCtrl != null)
            {
                mCameraOperateCtrl.SetEnable(enable);
            }
        }
        
        public virtual void Back()
        {
            if (Mgr == null)
            {
                return;
            }

            if (mLastCtrl == null)
            {
                // With no previous controller, Back returns to the manager's default camera type.
                Mgr.ShowCamera(Mgr.DefaultCameraType, this);
            }
            else
            {
                Mgr.ShowCamera(mLastCtrl.Type, this);
            }
        }

        public Vector3 GetLookAtPosition()
        {
            var camPos = Trans.position;
            var forward = Trans.forward;

            // Finds where the forward ray meets the plane y = 0. For example, position (0,10,0)
            // and forward (0,-0.6,0.8) give offsetY = -16.67 and a result of (0,0,13.33).
            var offsetY = camPos.y / forward.y;
            return camPos - forward * offsetY;
        }

        public int GetLod()
        {
            // Returns 0 when there is no height table, and callers treat that as a scene without
            // LOD.
            if (mBindData == null || mBindData.lodHeight == null || mBindData.lodHeight.Length <= 0)
            {
                return 0;
            }

            var curY = Trans.position.y;
            // LOD is 1 + the index of the first threshold at or above the camera height, or Length
            // + 1 above them all. For example, thresholds {20,40} map y = 30 to 2 and y = 50 to 3.
            for (var i = 0; i < mBindData.lodHeight.Length; i++)
            {
                if (curY <= mBindData.lodHeight[i])
                {
                    return i + 1;
                }
            }

            return mBindData.lodHeight.Length + 1;
        }
        
        public void SetDefaultPositionAndRotation(Vector3 pos, Quaternion rot)
        {
            var trans = VirCamera.transform;
            if (trans != null)
            {
                trans.position = pos;
                trans.rotation = rot;
                
                if (mCameraOperateCtrl != null)
                {
                    var eulerAngle = rot.eulerAngles;
                    var defaultEulerAngle = DefaultQuaternion.eulerAngles;
                    // If the given pose is outside the zoom heights, or is pitched differently
                    // from the default, the camera is rotated back to the default and moved at
                    // once so it looks at the same ground point from the maximum zoom height.
                    if (pos.y < mCameraOperateCtrl.ZoomRange.x || pos.y > mCameraOperateCtrl.ZoomRange.y ||
                        !Mathf.Approximately(eulerAngle.x, defaultEulerAngle.x))
                    {
                        trans.rotation = DefaultQuaternion;
                        var lookPos = GetLookAtPosition();
                        MoveTo(lookPos, mCameraOperateCtrl.ZoomRange.y);
                    }
                }
            }
        }
        
        public bool InOperateMove {
            get { return mInOperateMoe; } 
            set
            {
                // The guard makes sure each start or end event fires once per change.
                if (mInOperateMoe == value)
                {
                    return;
                }
                mInOperateMoe = value;
                EventMgr.I.FireEvent(mInOperateMoe ? TEventType.OnOperateMoveStart : TEventType.OnOperateMoveEnd);
            }
        }
        
        public bool InOperateRotation
        {
            get { return mInOperateRotation;} 
            set
            {
                if (mInOperateRotation == value)
                {
                    return;
                }
                
                mInOperateRotation = value;
                EventMgr.I.FireEvent(mInOperateRotation ? TEventType.OnOperateRotationStart : TEventType.OnOperateRotationEnd);
            }
        }
        
        public bool InOperateZoom
        {
            get { return mInOperateZoom; }
            set
            {
                if (mInOperateZoom == value)
                {
                    return;
                }
                
                mInOperateZoom = value;
                EventMgr.I.FireEvent(mInOperateZoom ? TEventType.OnOperateZoomStart : TEventType.OnOperateZoomEnd);
            }
        }
        
        public void SetRange(Vector2 rangeX, Vector2 rangeZ)
        {
            if (mCameraOperateCtrl != null)
            {
                mCameraOperateCtrl.SetRange(rangeX, rangeZ);
            }
        }

        /// <summary>
        /// 获取视野中央的坐标，相机空间转世界空间
        /// </summary>
        public Vector3 GetViewPosition(float h = 0)
        {
            var trans = VirCamera.transform;
            return SGetViewPosition(trans.position, trans.forward, h);
        }

        /// <summary>
        /// 获取视野中央的坐标，相机空间转世界空间
        /// </summary>
        public static Vector3 SGetViewPosition(Vector3 pos, Vector3 forward, float h = 0)
        {
            // Walks along forward by the vertical gap divided by the vertical part of forward. The
            // point lands on the plane y = h only when forward points toward that plane.
            var offset = Mathf.Abs(pos.y - h) / Mathf.Abs(forward.y);
            return forward * offset + pos;
        }

        /// <summary>
        /// 相机跟随目标
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="bKeepHeight">是否保持相机高度不变</param>
        /// <param name="targetDestination"></param>
        public void FollowTarget(Transform trans, bool bKeepHeight, Vector3 targetDestination, Action callback = null)
        {
            if (trans == null)
            {
                return;
            }

            // Following is paused during the approach move, so FollowUpdate does not fight the
            // tween; the completion callback lifts the pause.
            mFollowData.Clear();
            mFollowData.pause = true;
            mFollowData.followTrans = trans;
            mFollowData.targetPos = targetDestination;
            
            // Falls back to height 10 when no bind data is available, unless bKeepHeight keeps the
            // current height.
            var height = BindData ? BindData.defaultHeight : 10f;
            height = bKeepHeight ? Trans.position.y : height;
            MoveTo(trans.position, height, true, default, () =>
            {
                mFollowData.pause = false;
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 取消镜头跟随
        /// </summary>
        public void CancelFollow()
        {
            mFollowData.Clear();
        }
        
        private void FollowUpdate(float deltaTime)
        {
            if (!mFollowData.IsValid || mFollowData.pause || mFollowData.followTrans == null)
            {
                return;
            }
            
            FollowTarget(mFollowData.followTrans);
            // A default (zero) targetPos means there is no destination, so following continues
            // until it is cancelled. Otherwise it stops once the target is within 0.5 units of
            // targetPos.
            if (mFollowData.targetPos != default && Vector3.Distance(mFollowData.targetPos, mFollowData.followTrans.position) < 0.5f)
            {
                CancelFollow();
            }
        }
        
        private void FollowTarget(Transform trans)
        {
            if (VirCamera == null || trans == null)
            {
                return;
            }

            var pos = trans.position;
            var campos = Trans.position;
            var targetPos = Vector3.zero;
            Vector3 dir = Trans.forward;    

            // Places the camera at its current height so that its forward ray passes through the
            // target; pos.y + dir.y * offsetY equals campos.y.
            var offsetY = (campos.y - pos.y) / dir.y;   //偏移量

            targetPos = pos + dir * offsetY;

            Trans.position = targetPos;
        }

        /// <summary>
        /// 相机是否正在移动中
        /// </summary>
        public bool Moving { get; private set; }

        /// <summary>
        /// 相机是否正在旋转
        /// </summary>
        public bool Rotation { get; private set; }

        /// <summary>
        /// 是否在观察状态
        /// </summary>
        public bool InWatch { get; private set; }

        /// <summary>
        /// Snaps running tweens to their end values. Finish callbacks run only when InvokeEnd is
        /// true; otherwise they stay stored until the next tween replaces them.
        /// </summary>
        protected void ResetTween(bool InvokeEnd = false)
        {
            if (TweenPos.enabled)
            {
                TweenPos.ResetToEnd();
                Moving = false;
                mLastLookTarget = null;
                if (InvokeEnd)
                {
                    OnMoveTweenFinished();
                }
            }

            if (TweenRot.enabled)
            {
                TweenRot.ResetToEnd();
                Rotation = false;
                if (InvokeEnd)
                {
                    OnRotationTweenFinished();
                }
            }
        }

        protected void PlayMove(Vector3 endPos, float duration, Action onFinished = null)
        {
            var startPos = Trans.position;
            if (duration > 0)
            {
                Moving = true;
                // Any callback still pending from an earlier move is replaced here and is never
                // called.
                mOnMoveFinish = onFinished;

                TweenPos.duration = duration;
                TweenPos.from = startPos;
                TweenPos.to = endPos;

                TweenPos.ResetToBegin();
                TweenPos.Play();
            }
            else
            {
                // A zero duration moves instantly and calls onFinished before returning.
                mOnMoveFinish = null;
                TweenPos.ResetToBeginning();
                Trans.position = endPos;
                onFinished?.Invoke();
            }
        }

        protected void PlayRotation(Vector3 euler, float duration, Action onFinished = null, bool minAngle = true)
        {
            if (duration > 0)
            {
                Rotation = true;
                var startEuler = Trans.rotation.eulerAngles;
                if (minAngle)
                {
                    // Each axis is unwrapped to the nearest turn. For example, from 350 to 10 the
                    // offset is -340, so the target becomes 370 and the tween turns 20°.
                    euler.x = GetMinAngle(startEuler.x, euler.x);
                    euler.y = GetMinAngle(startEuler.y, euler.y);
                    euler.z = GetMinAngle(startEuler.z, euler.z);
                }

                mOnRotationFinish = onFinished;
                TweenRot.duration = duration;
                TweenRot.from = startEuler;
                TweenRot.to = euler;

                TweenRot.ResetToBegin();
                TweenRot.Play();
            }
            else
            {
                mOnRotationFinish = null;
                TweenRot.ResetToBeginning();
                Trans.eulerAngles = euler;
                onFinished?.Invoke();
            }
        }

        private void PlayMoveAndRotation(Vector3 endPos, Vector3 endRotation, float duration, Action onFinished = null)
        {
            PlayMove(endPos, duration, onFinished);
            // Only the move carries the callback, and both tweens share one duration.
            PlayRotation(endRotation, duration);
        }

        private static float GetMinAngle(float start, float euler)
        {
            var offsetAngle = euler - start;
            if (offsetAngle > 180f)
            {
                euler -= 360f;
            }
            else if (offsetAngle < -180f)
            {
                euler += 360f;
            }

            return euler;
        }

        private void MoveToPosition(Vector3 lookTarget, bool smooth = false, bool horizontal = false, Vector3 moveOffset = default, Action onFinished = null)
        {
            var curCamPos = Trans.position;
            Vector3 nextCamPos = Vector3.zero;

            if (horizontal)
            {
                Vector3 dir = Trans.forward;    
                // Horizontal mode keeps the current height and places the camera so its forward
                // ray hits lookTarget, then shifts it by moveOffset.
                var offsetY = (curCamPos.y - lookTarget.y) / dir.y;   //偏移量

                nextCamPos = lookTarget + dir * offsetY + moveOffset;
            }
            else
            {
                // Otherwise the camera pans within the plane perpendicular to forward, so its
                // distance along the view axis does not change.
                var offset = Vector3.ProjectOnPlane(lookTarget - curCamPos, Trans.forward);
                nextCamPos = curCamPos + offset;
            }

            // Moves shorter than faultTolerantRadius are skipped, and the callback is still
            // called.
            if (Vector3.Distance(nextCamPos, curCamPos) < BindData.faultTolerantRadius)
            {
                onFinished?.Invoke();
                return;
            }

            MoveToPosition(nextCamPos, smooth, onFinished);
        }

        protected void MoveToPosition(Vector3 endPos, bool smooth = false, Action onFinished = null)
        {
            // Duration scales with distance. For example, 30 units at moveSpeed 10 gives 3 s, then
            // clamped to the min and max durations. It is used only when smooth is set.
            var duration = Vector3.Distance(Trans.position, endPos) / BindData.moveSpeed;
            duration = Mathf.Clamp(duration, BindData.moveMinDuration, BindData.moveMaxDuration);
            PlayMove(endPos, smooth ? duration : 0, onFinished);
        }

        private void MoveToHeight(float height, bool smooth = false, Action onFinished = null)
        {
            var pos = Trans.position;
            var forward = Trans.forward;
            
            // Slides along forward to reach the height, which keeps the camera looking at the same
            // ground point.
            var offsetY = (height - pos.y) / forward.y;
            var endPos = pos + forward * offsetY;
            PlayMove(endPos, smooth ? BindData.scaleDuration : 0, onFinished);
        }
        
        private void MoveTo(Vector3 lookTarget, float height, bool smooth = false, Vector3 moveOffset = default, Action onFinished = null)
        {
            var curCamPos = Trans.position;
            // If the height change is within tolerance, the camera only pans. When it is above the
            // target height it pans first and then descends; when it is below, it rises first and
            // then pans. Either order ends looking at lookTarget plus moveOffset.
            if (Mathf.Abs(height - curCamPos.y) <= BindData.faultTolerantHeight)
            {
                MoveToPosition(lookTarget, smooth, true, moveOffset, onFinished);
            }
            else
            {
                if (curCamPos.y > height)
                {
                    MoveToPosition(lookTarget, smooth, true, moveOffset, () =>
                    {
                        MoveToHeight(height, smooth, onFinished);
                    });
                }
                else
                {
                    MoveToHeight(height, smooth, () =>
                    {
                        MoveToPosition(lookTarget, smooth, true, moveOffset, onFinished);
                    });
                }
            }
        }

        public void MoveToLookBuildingLowHeight(Vector3 lookTarget, bool smooth = false, Action onFinished = null)
        {
            MoveToLookTargetLowHeight(lookTarget, smooth, BindData.viewBuildingOffset, onFinished);
        }

        public void MoveToLookTargetLowHeight(Vector3 lookTarget, bool smooth = false,Vector3 moveOffset = default, Action onFinished = null)
        {
            // In watch mode the move is refused unless a running tween was forced to finish.
            if (!CheckWatch())
            {
                return;
            }

            CancelFollow();
            MoveTo(lookTarget, BindData.defaultHeight, smooth, moveOffset, onFinished);
        }

        public void MoveToLookTargetCurHeight(Vector3 lookTarget, bool smooth = false, Action onFinished = null)
        {
            if (!CheckWatch())
            {
                return;
            }
            
            // The bind data can force these moves to the default height.
            if (BindData.moveWithDefaultHeight)
            {
                MoveToLookBuildingLowHeight(lookTarget, smooth, onFinished);
                return;
            }
            
            CancelFollow();
            
            MoveToPosition(lookTarget, smooth, true, BindData.viewBuildingOffset, onFinished);
        }

        public void MoveToLookTarget(Vector3 lookTarget, bool smooth = false, Vector3 moveOffset = default, Action onFinished = null)
        {
            if (!CheckWatch())
            {
                return;
            }

            CancelFollow();
            MoveToPosition(lookTarget, smooth, true, moveOffset, onFinished);
        }

        public void MoveToLookTargetWithGuide(Vector3 lookTarget, bool smooth = false, Action onFinished = null)
        {
            // While a guided move is running, a new request within 1 unit of its target is
            // ignored, so repeated calls do not restart the tween.
            if (Moving && mLastLookTarget.HasValue && Vector3.Distance(lookTarget, mLastLookTarget.Value) < 1f)
            {
                return;
            }
            
            // The watch check is skipped while a guided move is pending.
            if (!mLastLookTarget.HasValue && !CheckWatch())
            {
                return;
            }
            
            CancelFollow();

            // A zero guideEuler leaves the rotation as it is; any other value is applied at once,
            // before the move starts.
            if (BindData.guideEuler != default)
            {
                Trans.eulerAngles = BindData.guideEuler;
            }
            mLastLookTarget = lookTarget;
            
            MoveTo(lookTarget, BindData.guideHeight, smooth, BindData.guideOffset, onFinished);
        }

        /// <summary>
        /// 切换Lod
        /// </summary>
        /// <param name="lodOffset">-1,0,1 往下一次，保持当前，往上一次</param>
        /// <param name="smooth"></param>
        /// <param name="onFinished"></param>
        public void MoveToNextLod(int lodOffset, bool smooth = false, Action onFinished = null)
        {
            var lod = GetLod();
            if (lod <= 0)
            {
                return;
            }

            var nextLod = lod + lodOffset;
            // LOD numbers are 1-based indexes into lodDefaultHeight. For example, with three
            // heights, lod 3 + 1 = 4 is out of range and nothing happens.
            if (nextLod > BindData.lodDefaultHeight.Length || nextLod <= 0)
            {
                return;
            }

            var height = BindData.lodDefaultHeight[nextLod - 1];
            MoveToHeight(height, smooth, onFinished);
        }

        public bool IsLodScene => BindData.lodDefaultHeight is {Length: > 0};

        public void MoveToLookTargetWithLod(Vector3 lookTarget, int lod, bool smooth = false, bool resetHeight = true, Vector3 moveOffset = default,
            Action onFinished = null)
        {
            if (!CheckWatch())
            {
                return;
            }

            CancelFollow();
            // Without an LOD table, or with a current LOD of 0, the camera goes to the default
            // height.
            if (BindData.lodDefaultHeight == null || BindData.lodDefaultHeight.Length == 0)
            {
                MoveTo(lookTarget, BindData.defaultHeight, smooth, moveOffset, onFinished);
                return;
            }

            var curLod = GetLod();
            if (curLod <= 0)
            {
                MoveTo(lookTarget, BindData.defaultHeight, smooth, moveOffset, onFinished);
                return;
            }

            // If the requested LOD matches the current one and resetHeight is false, the camera
            // keeps its exact height instead of snapping to the LOD's default height.
            if (lod == curLod && !resetHeight)
            {
                MoveTo(lookTarget, Trans.position.y, smooth, moveOffset, onFinished);
                return;
            }
            
            // Out-of-range LOD requests are clamped to the first or last height.
            lod = Mathf.Clamp(lod, 1, BindData.lodDefaultHeight.Length);
            MoveTo(lookTarget, BindData.lodDefaultHeight[lod - 1], smooth, moveOffset, onFinished);
        }

        public void WatchTarget(Vector3 target, float? watchAngle = null, float? watchDistance = null, float? watchAnimDuration = null)
        {
            if (watchAngle == null)
            {
                watchAngle = BindData.watchAngle;
            }

            if (watchDistance == null)
            {
                watchDistance = BindData.watchDistance;
            }

            if (watchAnimDuration == null)
            {
                watchAnimDuration = BindData.watchAnimDuration;
            }

            // Only the first watch records the pose, so chained watches still restore the view
            // from before watching began.
            mTransformRecord = mTransformRecord ??new TransformRecord
            {
                position = Trans.position,
                eulerAngles = Trans.eulerAngles
            };
            
            Vector3 camRight = Trans.right;
            // Builds a level forward direction from the camera's right axis, pitches it by
            // watchAngle about that axis, and backs off watchDistance from the target along it.
            Vector3 endForward = Vector3.Cross(camRight, Vector3.up);
            endForward = Quaternion.AngleAxis(watchAngle.Value, camRight) * endForward;

            Vector3 endPos = target - endForward * watchDistance.Value;
            Quaternion endQuaternion = Quaternion.LookRotation(endForward);
            
            SetOperateEnable(false);
            InWatch = true;
            PlayMoveAndRotation(endPos, endQuaternion.eulerAngles, watchAnimDuration.Value);
        }

        public void CancelWatch()
        {
            // Does nothing when the camera is not watching.
            if (mTransformRecord == null)
            {
                return;
            }

            var record = mTransformRecord.Value;
            // Operation is re-enabled, and watch state cleared, only when the restoring move
            // finishes.
            PlayMoveAndRotation(record.position, record.eulerAngles, BindData.watchAnimDuration, OnCancelWatchFinish);
        }

        private void OnCancelWatchFinish()
        {
            SetOperateEnable(true);
            mTransformRecord = null;
            InWatch = false;
        }

        private bool CheckWatch()
        {
            // Returns true outside watch mode. In watch mode it returns true only after forcing a
            // running tween to end with its callbacks; if that tween is the cancel-watch
            // animation, this also clears InWatch.
            if (InWatch)
            {
                // 观察状态下，强行取消移动
                if (Moving || Rotation)
                {
                    ResetTween(true);
                    return true;
                }
            }
            
            return !InWatch;     
        }

        public TransformRecord? WatchRecord => mTransformRecord;

        public struct TransformRecord
        {
            public Vector3 position;
            public Vector3 eulerAngles;
        }
    }

    /// <summary>
    /// Follow state held by value; followTrans being non-null is what marks it active.
    /// </summary>
    public struct FollowData
    {
        public Vector3 targetPos;
        public Transform followTrans;
        public bool pause;

        public bool IsValid => followTrans != null;

        public void Clear()
        {
            // Clearing an empty record changes nothing, including pause.
            if (followTrans == null)
            {
                return;
            }
            targetPos = default;
            followTrans = null;
            pause = false;
        }
    }
}
