/*
 * Tweens a position linearly between from and to. Values are written to one of three targets:
 * anchoredPosition3D when rectTransform is set, otherwise the world position or the local position
 * depending on worldSpace. The same choice decides what the context-menu methods read back into
 * from or to. Because the transform is cached on first use, the mode flags can change between
 * updates without a new lookup.
 */
using UnityEngine;

namespace Tween{public class TweenPosition : UITweener
    {
        public Vector3 from;
        public Vector3 to;
        public bool worldSpace;
        public bool rectTransform;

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

                var rect = cachedTransform as RectTransform;

                // In rectTransform mode worldSpace is ignored. If the transform is not a
                // RectTransform, nothing is written.
                if (rectTransform)
                {
                    if (rect != null) rect.anchoredPosition3D = value;
                }
                else
                {
                    if (worldSpace)
                        cachedTransform.position = value;
                    else
                        cachedTransform.localPosition = value;
                }
            }

            get
            {
                if (cachedTransform == null) return Vector3.zero;

                if (rectTransform)
                {
                    var rect = cachedTransform as RectTransform;
                    return rect.anchoredPosition3D;
                }


                if (!worldSpace)
                    return cachedTransform.localPosition;
                return cachedTransform.position;
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // Vector3.Lerp clamps factor. For example, from (0,0,0) to (100,0,0) at 0.25 gives
            // (25,0,0).
            Value = Vector3.Lerp(from, to, factor);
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
