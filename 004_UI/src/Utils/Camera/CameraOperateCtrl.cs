/*
 * Turns per-frame drag, pinch and twist values from an input provider into moves, zooms and
 * rotations of the camera transform, while keeping the ground point the camera looks at inside a
 * rectangle with rounded corners. Each Update reads the provider, lets CheckInputData decide which
 * gestures may act this frame, applies them, and then calls Use so each value is consumed once.
 * Drag and zoom both finish by clamping the view point and shifting the camera by the same
 * correction. mViewPosition caches that point and serves as the pivot for rotation. The operation
 * type persists across frames so that pinch and twist can lock in once enough input has
 * accumulated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utils.Camera
{
    public class CameraOperateCtrl : MonoBehaviour
    {
        /// <summary>
        /// Its y sets the ground plane height used by CalcViewPosition, and CheckPoint clamps x and
        /// z relative to it.
        /// </summary>
        [SerializeField]
        private Vector3 centerPosition;

        /// <summary>
        /// The allowed x offsets of the view point from centerPosition at the lowest zoom height,
        /// and zRange does the same for z; RangeAwake also builds the rounded corners from them,
        /// without any offset by centerPosition.
        /// </summary>
        [SerializeField]
        private Vector2 xRange = new Vector2(-50, 50);

        [SerializeField]
        private Vector2 zRange = new Vector2(-50, 50);

        /// <summary>
        /// Minimum (x) and maximum (y) camera local height that UpdateZoom allows; CheckPoint also
        /// maps the current height across this span.
        /// </summary>
        [SerializeField]
        private Vector2 zoomRange;

        /// <summary>
        /// Fraction of xRange still allowed at height zoomRange.y; CheckPoint interpolates from 1
        /// at the lowest height, and MaxHeightZScale does the same for z.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float MaxHeightXScale = 1f;

        [SerializeField, Range(0f, 1f)]
        private float MaxHeightZScale = 1f;

        /// <summary>
        /// Velocity state carried between SmoothDamp calls in UpdateZoom; because it is serialized,
        /// its inspector value is the starting velocity.
        /// </summary>
        [SerializeField]
        private Vector3 zoomVelocity;

        [SerializeField]
        private float moveSpeedFactor = 0.47f;

        /// <summary>
        /// Multiplies twist into degrees, while rotateMaxSpeed caps the turn in degrees per second.
        /// </summary>
        [SerializeField]
        private float rotateFactor = 1.59f;

        [SerializeField]
        private float rotateMaxSpeed = 180;

        [SerializeField]
        private float zoomSpeed = 9.33f;

        /// <summary>
        /// Height bands chosen by CurSpeed; zoomSpeed is used when the list is empty or no band
        /// contains the height.
        /// </summary>
        [SerializeField]
        private List<ZoomSpeedData> zoomSpeedDataList = new List<ZoomSpeedData>();

        [SerializeField]
        private bool allowDrag = true;

        [SerializeField]
        private bool allowScale = true;

        [SerializeField]
        private bool allowRotation = true;
        /// <summary>
        /// Accumulated absolute pinch and twist needed, while both are tentative, before
        /// CheckInputData locks into pure Pinch or pure Twist.
        /// </summary>
        public float totalPinch = 4.59f;
        public float totalTwist = 2.45f;
        /// <summary>
        /// Radius of the rounded corners in CheckPoint, and also how far each corner circle's
        /// centre is inset from the range edges.
        /// </summary>
        public float SmoothDistance = 4f;

        /// <summary>
        /// Half-angle in degrees of the cone, aimed from a corner circle's centre toward the
        /// corner, within which CheckPoint applies corner rounding.
        /// </summary>
        private float mSmoothAngle = 45;

        private Transform mTransform;
        /// <summary>
        /// Ground point hit by the camera's forward ray; rotation pivots around it, so it is
        /// refreshed after every move or zoom.
        /// </summary>
        private Vector3 mViewPosition;
        private ICameraOperateDataProvider mOperateDataProvider;

        public Action<float> zoomCallback;

        /// <summary>
        /// One CurSpeed band: its speed applies when the local height lies in [minHeight,
        /// maxHeight], with both ends included.
        /// </summary>
        [Serializable]
        public struct ZoomSpeedData
        {
            public float minHeight;
            public float maxHeight;
            public float speed;
        }

        public bool InOperation
        {
            get { return mCurOperateType != OperateType.None; }
        }

        public bool InMove
        {
            get { return mCurOperateType == OperateType.Drag; }
        }

        public bool InPinch
        {
            get { return mCurOperateType == OperateType.Pinch || mCurOperateType == OperateType.TwistAndPinch; }
        }

        public bool InTwist
        {
            get { return mCurOperateType == OperateType.Twist || mCurOperateType == OperateType.TwistAndPinch; }
        }

        public bool InRotation
        {
            get
            {
                return mCurOperateType == OperateType.Twist || mCurOperateType == OperateType.TwistAndPinch;
            }
        }

        public bool InZoom
        {
            get
            {
                return mCurOperateType == OperateType.Pinch || mCurOperateType == OperateType.TwistAndPinch;
            }
        }

        public float MoveSpeedFactor
        {
            get { return this.moveSpeedFactor; }
            set { this.moveSpeedFactor = value; }
        }

        public float RotateFactor
        {
            get { return this.rotateFactor; }
            set { this.rotateFactor = value; }
        }

        public float RotateMaxSpeed
        {
            get { return this.rotateMaxSpeed; }
            set { this.rotateMaxSpeed = value; }
        }

        public float ZoomSpeed
        {
            get { return this.zoomSpeed; }
            set { this.zoomSpeed = value; }
        }

        public Vector2 ZoomRange
        {
            get { return this.zoomRange; }
            set { this.zoomRange = value; }
        }

        /// <summary>
        /// Switches gesture input at the provider; while it is off, Update resets the operation to
        /// None each frame.
        /// </summary>
        public void SetEnable(bool canOperate)
        {
            if (canOperate)
            {
                mOperateDataProvider.Enable();
            }
            else
            {
                mOperateDataProvider.Disable();
            }
        }

        public bool IsEnabled
        {
            get { return mOperateDataProvider.IsEnabled; }
        }

        /// <summary>
        /// The provider is created here because OnEnable, which Unity runs after Awake, calls
        /// Enable on it; RangeAwake must also run before any CheckPoint call.
        /// </summary>
        private void Awake()
        {
            mTransform = transform;
            mOperateDataProvider = new CameraTouchOperateDataProvider();

            RangeAwake();
        }

        private void OnGUI()
        {

        }

        private void OnEnable()
        {
            mOperateDataProvider.Enable();

            // Seeds the rotation pivot from the current pose, since a twist can come before any
            // move or zoom.
            mViewPosition = CalcViewPosition(mTransform.position);
        }

        private void OnDisable()
        {
            mOperateDataProvider.Disable();
        }

        private float CurSpeed
        {
            get
            {
                var height = mTransform.localPosition.y;

                if (zoomSpeedDataList.Count==0)
                {
                    return zoomSpeed;
                }

                // Returns the speed of the first band in list order that contains the height, so
                // overlapping bands resolve by order; e.g. with bands [0,20] and [10,40], height
                // 15 gets the first band's speed.
                foreach (var data in zoomSpeedDataList.Where(data => height >= data.minHeight && height <= data.maxHeight))
                {
                    return data.speed;
                }
                
                return zoomSpeed;
            }
        }

        private void Update()
        {
            if (!mOperateDataProvider.IsEnabled)
            {
                // Resetting to None means the next gesture after re-enabling starts a fresh
                // TwistAndPinch accumulation.
                mCurOperateType = OperateType.None;
                return;
            }

            var delta = mOperateDataProvider.Delta;
            var pinch = mOperateDataProvider.Pinch;
            var twist = mOperateDataProvider.Twist;

            // May null out any of the three values and updates mCurOperateType, so only the
            // gestures it lets through are applied below.
            CheckInputData(ref delta, ref pinch, ref twist, allowDrag, allowScale, allowRotation);
            
            if (delta!=null)
            {
                // The plane height comes from whatever the gesture's start point hits. The
                // previous and current pointer positions are both projected onto that same plane,
                // so the world delta has no vertical part caused by different hits.
                var originPosition = CameraHelper.GetTouchWorldPoint(mOperateDataProvider.StartPosition);
                // Position minus delta rebuilds the pointer position of the previous frame.
                var lastPosition = CameraHelper.GetTouchWorldPoint(mOperateDataProvider.Position - delta.Value, originPosition.y);
                var curPosition = CameraHelper.GetTouchWorldPoint(mOperateDataProvider.Position, originPosition.y);

                UpdateMove(curPosition - lastPosition);
            }

            if (pinch != null)
            {
                UpdateZoom(pinch.Value);
                zoomCallback?.Invoke(pinch.Value);
            }

            if (twist != null)
            {
                UpdateRotation(twist.Value);
            }
            
            // Consumes this frame's values so they are not applied again on the next frame.
            mOperateDataProvider.Use();
        }

        private void UpdateMove(Vector3 delta)
        {
            var newPosition = mTransform.position;
            // Movement stays horizontal, and subtracting the delta moves the camera opposite to
            // the pointer so the ground appears to follow it.
            delta.y = 0;
            newPosition -= delta;

            //先计算一遍，把滑动结果平滑一下
            mViewPosition = CalcViewPosition(newPosition);
            // The difference between the clamped and unclamped view point; adding it to the camera
            // moves the view point onto the boundary without changing the orientation.
            var checkCorrectPos = CheckPoint(mViewPosition) - mViewPosition;
            newPosition += checkCorrectPos;

            mTransform.position = newPosition;
            // Recomputed from the corrected position so the rotation pivot matches the final pose.
            mViewPosition = CalcViewPosition(newPosition);
        }

        private void CheckViewPosition()
        {
            // Performs the same clamp as UpdateMove but without an input delta; UpdateZoom needs
            // it because the range allowed by CheckPoint depends on camera height.
            var newPosition = mTransform.position;

            //先计算一遍，把滑动结果平滑一下
            mViewPosition = CalcViewPosition(newPosition);
            var checkCorrectPos = CheckPoint(mViewPosition) - mViewPosition;
            newPosition += checkCorrectPos;

            mTransform.position = newPosition;
            mViewPosition = CalcViewPosition(newPosition);
        }

        private void UpdateRotation(float deltaAngle)
        {
            // A deltaAngle of 0 takes sign -1 but still yields a 0 angle, so the result is
            // unaffected.
            var sign = deltaAngle > 0 ? 1 : -1;
            // Example: twist 10 with rotateFactor 1.59 asks for 15.9 degrees, but with
            // rotateMaxSpeed 180 and deltaTime 0.016 the cap is 2.88, so the camera turns 2.88
            // degrees.
            var rotateAngle = Mathf.Clamp(Mathf.Abs(deltaAngle * rotateFactor), 0, rotateMaxSpeed * Time.deltaTime);
            rotateAngle *= sign;
            // Orbits about world up through the view point, so the camera keeps looking at the
            // same ground point.
            mTransform.RotateAround(mViewPosition, Vector3.up, rotateAngle);
        }

        private void UpdateZoom(float delta)
        {
            var curPosition = mTransform.localPosition;
            // The sign of the pinch picks the direction: positive moves along forward, negative
            // moves backwards.
            var moveDelta = delta * CurSpeed;
            var zoomDir = mTransform.forward;

            var point = curPosition + zoomDir * moveDelta;

            // Only y is tested, so a step that stays inside zoomRange is taken as it is.
            if (point.y >= zoomRange.x && point.y <= zoomRange.y)
            {
                // With a smooth time of 0.05 seconds, SmoothDamp covers only part of the step this
                // frame and carries the velocity in zoomVelocity.
                var newPosition = Vector3.SmoothDamp(curPosition, point, ref zoomVelocity, 0.05f);
                mTransform.localPosition = newPosition;

                CheckViewPosition();
            }
            else
            {
                if (point.y < zoomRange.x)
                {
                    // Solves for the distance along forward that lands exactly on the bound; e.g.
                    // y 12, forward.y -0.7 and min 10 give (10-12)/-0.7 = 2.86, and 12 + (-0.7 *
                    // 2.86) = 10. A flat forward divides by 1 instead of 0.
                    moveDelta = (zoomRange.x - curPosition.y) / (zoomDir.y != 0 ? zoomDir.y : 1);
                }
                else if (point.y > zoomRange.y)
                {
                    moveDelta = (zoomRange.y - curPosition.y) / (zoomDir.y != 0 ? zoomDir.y : 1);
                }

                point = curPosition + zoomDir * moveDelta;
                var newPosition = Vector3.SmoothDamp(curPosition, point, ref zoomVelocity, 0.05f);
                mTransform.localPosition = newPosition;

                CheckViewPosition();
            }

            // LookAt on the recomputed view point keeps the camera aimed at the ground point after
            // the clamp in CheckViewPosition.
            mViewPosition = CalcViewPosition(mTransform.position);
            mTransform.LookAt(mViewPosition);
        }

        private Vector3 CalcViewPosition(Vector3 pos)
        {
            // Horizontal plane at centerPosition.y; the view point is where the forward ray
            // starting at pos meets this plane.
            var plane = new Plane(Vector3.up, new Vector3(0, centerPosition.y, 0));
            var ray = new Ray(pos, mTransform.forward);
            plane.Raycast(ray, out var dist);
            var intersectPoint = ray.GetPoint(dist);

            return intersectPoint;
        }

        /// <summary>
        /// Updates the rectangular limits that CheckPoint clamps against; mSmoothDir is built only
        /// in RangeAwake.
        /// </summary>
        public void SetRange(Vector2 rangeX, Vector2 rangeZ)
        {
            xRange = rangeX;
            zRange = rangeZ;
        }

        public ICameraOperateDataProvider OperateDataProvider
        {
            get { return mOperateDataProvider; }
        }

        public OperateType CurOperateType
        {
            get { return mCurOperateType; }
        }

        /// <summary>
        /// Drag excludes the others. TwistAndPinch is the tentative state in which both pinch and
        /// twist are applied until one of them accumulates past its threshold.
        /// </summary>
        public enum OperateType
        {
            None,
            Pinch,
            Twist,
            TwistAndPinch,
            Drag
        }

        /// <summary>
        /// Running sums of absolute pinch and twist since TwistAndPinch was entered.
        /// </summary>
        private float mCurPinch;
        private float mCurTwist;
        private OperateType mCurOperateType;

        /// <summary>
        /// 检查输入数据，选择操作类型
        /// </summary>
        private void CheckInputData(ref Vector2? delta, ref float? pinch, ref float? twist, bool needDrag = true, bool needPinch = true, bool needRotation = true)
        {
            // Disabled gestures are dropped first, then near-zero pinch and twist; after that a
            // non-zero drag always wins and clears the rest.
            if (delta != null)
            {
                if (!needDrag)
                {
                    delta = null;
                }
            }

            if (pinch != null)
            {
                if (!needPinch)
                {
                    pinch = null;
                }
            }

            if (twist != null)
            {
                if (!needRotation)
                {
                    twist = null;
                }
            }

            if (pinch != null)
            {
                if (Mathf.Approximately(pinch.Value, 0))
                {
                    pinch = null;
                }
            }

            if (twist != null)
            {
                if (Mathf.Approximately(twist.Value, 0))
                {
                    twist = null;
                }
            }

            //三种输入都为空则返回None
            if (delta == null && pinch == null && twist == null)
            {
                mCurOperateType = OperateType.None;
                return;
            }

            //有移动则判定为移动
            if (delta != null)
            {
                // A zero-length drag counts as no drag, so a pinch or twist in the same frame can
                // still act.
                if (Mathf.Approximately(delta.Value.x, 0) && Mathf.Approximately(delta.Value.y, 0))
                {
                    delta = null;
                }
                else
                {
                    pinch = null;
                    twist = null;
                    mCurOperateType = OperateType.Drag;
                    return;
                }
            }

            //前面范围三个操作，现在delta一定是空的
            if (delta == null && pinch == null && twist == null)
            {
                mCurOperateType = OperateType.None;
                return;
            }

            // Entering from Drag or None resets the sums, so each new pinch or twist gesture is
            // measured from zero.
            if (mCurOperateType == OperateType.Drag ||
                mCurOperateType == OperateType.None)
            {
                mCurPinch = 0;
                mCurTwist = 0;
                mCurOperateType = OperateType.TwistAndPinch;
            }

            if (mCurOperateType == OperateType.TwistAndPinch)
            {
                if (pinch != null)
                {
                    mCurPinch += Mathf.Abs(pinch.Value);
                }

                if (twist != null)
                {
                    mCurTwist += Mathf.Abs(twist.Value);
                }


                // Pinch is tested first, so if both sums cross in the same frame Pinch wins; e.g.
                // pinch 2 then 3 sums to 5 ≥ 4.59, locking Pinch on the second frame.
                if (mCurPinch >= totalPinch)
                {
                    mCurOperateType = OperateType.Pinch;
                }
                else if (mCurTwist >= totalTwist)
                {
                    mCurOperateType = OperateType.Twist;
                }
            }

            if (mCurOperateType == OperateType.Pinch)
            {
                // A locked Pinch ends on the first frame without pinch input, even if twist
                // arrived, and the next frame starts TwistAndPinch again.
                if (pinch == null)
                {
                    mCurOperateType = OperateType.None;
                    return;
                }

                twist = null;
            }

            if (mCurOperateType == OperateType.Twist)
            {
                if (twist == null)
                {
                    mCurOperateType = OperateType.None;
                    return;
                }

                pinch = null;
            }

        }

        //边界处理,映射法

        public struct RangeData
        {
            /// <summary>
            /// Corner circle data: origin is the circle centre, inset by SmoothDistance on both
            /// axes, and end is the rectangle corner itself.
            /// </summary>
            public Vector3 origin; //原点
            public Vector3 end; //边界临近点
        }


        RangeData[] mSmoothDir;

        private void RangeAwake()
        {
            // Entry order is (xmin,zmin), (xmin,zmax), (xmax,zmax), (xmax,zmin); e.g. with ranges
            // (-50,50) and SmoothDistance 4, entry 0 has end (-50,0,-50) and origin (-46,0,-46).
            mSmoothDir = new RangeData[4];
            mSmoothDir[0] = new RangeData();
            mSmoothDir[0].end = new Vector3(xRange.x, 0, zRange.x);
            mSmoothDir[0].origin = new Vector3(xRange.x + SmoothDistance, 0, zRange.x + SmoothDistance);

            mSmoothDir[1] = new RangeData();
            mSmoothDir[1].end = new Vector3(xRange.x, 0, zRange.y);
            mSmoothDir[1].origin = new Vector3(xRange.x + SmoothDistance, 0, zRange.y - SmoothDistance);

            mSmoothDir[2] = new RangeData();
            mSmoothDir[2].end = new Vector3(xRange.y, 0, zRange.y);
            mSmoothDir[2].origin = new Vector3(xRange.y - SmoothDistance, 0, zRange.y - SmoothDistance);

            mSmoothDir[3] = new RangeData();
            mSmoothDir[3].end = new Vector3(xRange.y, 0, zRange.x);
            mSmoothDir[3].origin = new Vector3(xRange.y - SmoothDistance, 0, zRange.x + SmoothDistance);
        }

        public Vector3 CheckPoint(Vector3 point, float? height = null)
        {
            var checkCornerPos = point;
            for (var i = 0; i < mSmoothDir.Length; i++)
            {
                // diff includes y, since the origins sit at y 0 while view points sit at
                // centerPosition.y.
                var diff = point - mSmoothDir[i].origin;
                // A point is in a corner when it lies within mSmoothAngle of the direction toward
                // that corner and farther than SmoothDistance from the centre, and it is then
                // pulled onto the circle. Example: (-49,0,-49) against origin (-46,0,-46) is 4.24
                // away at 0 degrees, so it returns (-48.83,0,-48.83).
                if (Vector3.Angle(diff, mSmoothDir[i].end - mSmoothDir[i].origin) < mSmoothAngle
                    && diff.magnitude > SmoothDistance)
                {
                    checkCornerPos = diff.normalized * SmoothDistance + mSmoothDir[i].origin;
                    // A corner hit returns before the height scaling below, so corner points are
                    // never scaled.
                    return checkCornerPos;
                }
            }

            //需要根据高度修正最大范围，高度越低，放缩角度越开阔，看的范围越小，但我们需要固定的范围，所以是反比
            var cHeight = height ?? transform.position.y;
            // Maps height to 0..1 across zoomRange, or to 1 when the range is empty; height
            // defaults to this transform's world y, and e.g. zoomRange (10,30) with height 20
            // gives 0.5.
            var lerp = Mathf.Approximately(zoomRange.y, zoomRange.x)
                ? 1f
                : (cHeight - zoomRange.x) / (zoomRange.y - zoomRange.x);

            lerp = Mathf.Clamp01(lerp);

            // The scale runs from 1 at the lowest height to MaxHeightXScale at the highest and
            // never drops below 0.1; e.g. lerp 0.5 with scale 0.6 gives 0.8, so xRange (-50,50)
            // clamps x to [-40,40] around centerPosition.
            var diffX = Mathf.Lerp(1f, MaxHeightXScale, lerp);
            diffX = Mathf.Clamp(diffX, .1f, 1f);
            var diffZ = Mathf.Lerp(1f, MaxHeightZScale, lerp);
            diffZ = Mathf.Clamp(diffZ, .1f, 1f);

            // Clamping is done relative to centerPosition, and y passes through unchanged.
            var newPoint = point - centerPosition;

            newPoint.x = Mathf.Clamp(newPoint.x, xRange.x * diffX, xRange.y * diffX);
            newPoint.z = Mathf.Clamp(newPoint.z, zRange.x * diffZ, zRange.y * diffZ);

            return newPoint + centerPosition;
        }
    }
}
