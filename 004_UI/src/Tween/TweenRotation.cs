/*
 * Tweens rotation between two sets of Euler angles, applied to the local or the world rotation
 * according to world. By default the angles themselves are interpolated. With bQuaternion set, the
 * interpolation is between the two rotations instead.
 */
using UnityEngine;

namespace Tween{public class TweenRotation : UITweener
    {
        public Vector3 from;
        public Vector3 to;
        public bool world;
        public bool bQuaternion;
        private Transform mTrans;

        private Transform CachedTransform
        {
            get
            {
                if (mTrans == null) mTrans = transform;

                return mTrans;
            }
        }

        private Quaternion Value
        {
            set
            {
                if (world)
                    CachedTransform.rotation = value;
                else
                    CachedTransform.localRotation = value;
            }
            get
            {
                if (!world)
                    return CachedTransform.localRotation;
                return CachedTransform.rotation;
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // The Euler path follows the numbers literally, so from 0 to 270 on y passes 135 at
            // factor 0.5. Both branches are unclamped, so a factor outside 0..1 overshoots.
            Value = bQuaternion ? Quaternion.LerpUnclamped(Quaternion.Euler(from), Quaternion.Euler(to), factor) : Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
        }

        [ContextMenu("Quick Set Current In From")]
        public override void SetCurrentValueToStart()
        {
            // eulerAngles comes back in the 0..360 range, so an angle entered as -90 is stored as
            // 270.
            from = Value.eulerAngles;
        }


        [ContextMenu("Quick Set Current In To")]
        public override void SetCurrentValueToEnd()
        {
            to = Value.eulerAngles;
        }
    }
}
