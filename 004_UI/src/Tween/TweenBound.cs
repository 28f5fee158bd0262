/*
 * Resizes this RectTransform by interpolating its size between from and to with the tween factor.
 * For example, (100,50) to (200,50) at 0.5 gives (150,50). Size is read and written through
 * GetSize and SetSize, and the quick-set menu items copy the current size into from or to.
 */
using GARBEZO;
using UnityEngine;

namespace Tween
{
    public class TweenBound : UITweener
    {
        public Vector2 from;
        public Vector2 to;
        
        private RectTransform mTrans;
        public RectTransform Trans
        {
            get
            {
                if (mTrans == null) mTrans = transform as RectTransform;
                return mTrans;
            }
        }

        public Vector2 Value
        {
            get {
                // When the transform is not a RectTransform, the size reads as zero and setting it
                // does nothing.
                if (Trans == null) return Vector2.zero;
                return mTrans.GetSize();
            }
            set
            {
                var trans = Trans;
                if (trans == null) return;
                trans.SetSize(value);
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            Value = Vector2.Lerp(from, to, factor);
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
