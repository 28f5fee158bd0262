/*
 * Tweens local scale between from and to. The context-menu methods apply from or to to the object
 * rather than reading its current scale.
 */
using UnityEngine;

namespace Tween{public class TweenScale : UITweener
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;
        private Transform mTrans;

        private Transform CachedTransform
        {
            get
            {
                if (mTrans == null) mTrans = transform;

                return mTrans;
            }
        }

        private Vector3 Value
        {
            set => CachedTransform.localScale = value;
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // This is an unclamped linear blend. From 1 to 2 at factor 1.5 gives 2.5.
            Value = from * (1f - factor) + to * factor;
        }

        [ContextMenu("Quick Set Current In From")]
        public override void SetCurrentValueToStart()
        {
            Value = from;
        }

        [ContextMenu("Quick Set Current In To")]
        public override void SetCurrentValueToEnd()
        {
            Value = to;
        }
    }
}
