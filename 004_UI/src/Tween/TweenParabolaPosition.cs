/*
 * Moves a transform along a curved path. It adds a gravity-like offset along dir to a straight
 * blend from from to to, and writes the result to the local or world position. The offset is zero
 * at both ends, so the start and end points are exactly from and to.
 */
using UnityEngine;

namespace Tween{public class TweenParabolaPosition : UITweener
    {
        public Vector3 dir = Vector3.up * 9.8f;
        public Vector3 from;
        public Vector3 to;
        public bool worldSpace;

        private Transform mTrans;

        private Transform cachedTransform
        {
            get
            {
                if (mTrans == null) mTrans = transform;

                return mTrans;
            }
        }

        public Vector3 Value
        {
            set
            {
                if (cachedTransform == null) return;

                if (worldSpace)
                    cachedTransform.position = value;
                else
                    cachedTransform.localPosition = value;
            }

            get
            {
                if (cachedTransform == null) return Vector3.zero;

                if (!worldSpace)
                    return cachedTransform.localPosition;
                return cachedTransform.position;
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // The start speed is chosen so the offset returns to zero at t = duration. That is
            // -dir*d²/2 + dir*d²/2 = 0.
            var startSpeed = -dir * duration * 0.5f;
            var t = duration * factor;
            // The offset is largest at the midpoint. With the default dir (0,9.8,0) and duration
            // 1, t = 0.5 gives -4.9*0.5 + 0.5*9.8*0.25 = -1.225 along y.
            var dis = startSpeed * t + 0.5f * dir * t * t;
            Value = Vector3.Lerp(from, to, factor) + dis;
        }

        [ContextMenu("Quick Set Current In From")]
        public override void SetCurrentValueToStart()
        {
            from = Value;
        }

        [ContextMenu("Quick Set Current In To")]
        public override void SetCurrentValueToEnd()
        {
            to = Value;
        }
    }
}
