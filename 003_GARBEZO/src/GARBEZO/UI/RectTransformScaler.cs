/*
 * Counter-scales a RectTransform by comparing its own rect size with its parent's and setting
 * localScale to the inverse of the resulting factor. It keeps a RectTransformScaleParent on the
 * parent and subscribes Handle to its OnSizeChanged, so the factor is recomputed when the parent
 * resizes, on enable and after re-parenting. Just before the parent changes, the old notifier is
 * unsubscribed and given Init(false), which keeps it enabled only while other subscribers remain.
 */
using UnityEngine;
using Common = GARBEZO.Common;

namespace GARBEZO.UI
{
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class RectTransformScaler : MonoBehaviour
    {
        public enum MatchMode
        {
            MatchWidthOrHeight = 0,
            Expand,
            Shrink,
        }

        public MatchMode matchMode;
        /// <summary>
        /// Used only in MatchWidthOrHeight mode: 0 follows the width ratio, 1 the height ratio, and
        /// values between blend them geometrically.
        /// </summary>
        [Range(0, 1)] public float matchWidthOrHeight;

        public GameObject ParentObj;

        void Awake()
        {
            if (transform.parent != null)
            {
                // When a parent exists, this replaces any ParentObj set in the inspector.
                ParentObj = transform.parent.gameObject;
            }

            if (ParentObj != null)
            {
                var parent = Common.CheckAddComponent<RectTransformScaleParent>(ParentObj);
                parent.Init(true);
                // Subscribed once here; OnDestroy removes the subscription.
                parent.OnSizeChanged += Handle;
            }
        }

        // Called when the active state of the gameObject or the game object's parent changes.
        private void OnEnable()
        {
            // Also runs in the editor because of ExecuteAlways.
            Handle();
        }

        void OnDestroy()
        {
            if (ParentObj != null && ParentObj.TryGetComponent(out RectTransformScaleParent parent))
            {
                parent.OnSizeChanged -= Handle;
            }
        }

        void Handle()
        {
            {
                if (transform.parent == null)
                {
                    D.I?.Warn("[RectTransformScaler] Null parent.");
                    return;
                }

                // The parent must be a RectTransform, or the cast throws.
                Vector2 size = ((RectTransform)transform.parent).rect.size;
                Vector2 canvasSize = ((RectTransform)transform).rect.size;

                float scaleFactor = 1.0f;

                switch (matchMode)
                {
                    case MatchMode.MatchWidthOrHeight:
                    {
                        // Interpolates log2 ratios. Example: own size 1920x1080 over a 960x1080
                        // parent with a match of 0.5 gives log2 values 1 and 0, which blend to
                        // 0.5, so the factor is 2^0.5 ≈ 1.414 and the localScale is ≈ 0.707.
                        scaleFactor = Mathf.Pow(2,
                            Mathf.Lerp(Mathf.Log(canvasSize.x / size.x, 2),
                                Mathf.Log(canvasSize.y / size.y, 2),
                                matchWidthOrHeight));
                    }
                        break;
                    // With the same sizes, the ratios 2 and 1 give a factor of 2 and a localScale
                    // of 0.5.
                    case MatchMode.Expand:
                    {
                        // Under Expand the larger ratio becomes the smallest scale, so the whole
                        // rect stays within the parent.
                        scaleFactor = Mathf.Max((float)(canvasSize.x / size.x), (float)(canvasSize.y / size.y));
                    }
                        break;
                    case MatchMode.Shrink:
                    {
                        // With those sizes Shrink picks 1, leaving the scale at 1.
                        scaleFactor = Mathf.Min((float)(canvasSize.x / size.x), (float)(canvasSize.y / size.y));
                    }
                        break;
                }

                SetScaleFactor(scaleFactor);
            }
        }

        void SetScaleFactor(float scaleFactor)
        {
            // Only a NaN result, for example from a 0/0 size ratio that makes the factor NaN,
            // resets the scale to one. The division applies to z as well, so a factor of 2 gives
            // (0.5, 0.5, 0.5).
            float reverseScale = 1 / scaleFactor;
            if (float.IsNaN(reverseScale))
            {
                transform.localScale = Vector3.one;
                return;
            }

            transform.localScale = Vector3.one / scaleFactor;
        }

        void OnTransformParentChanged()
        {
            if (transform.parent == null)
            {
                return;
            }

            // Handle reads transform.parent directly, so it already sizes against the new parent
            // before ParentObj is updated.
            Handle();

            ParentObj = transform.parent.gameObject;
            // The new parent gets a notifier enabled and Handle subscribed; the old one was
            // unsubscribed just before the change, and disabled if no other scaler listens to it.
            var parent = Common.CheckAddComponent<RectTransformScaleParent>(ParentObj);
            parent.Init(true);
            parent.OnSizeChanged += Handle;
        }

        private void OnBeforeTransformParentChanged()
        {
            if (ParentObj != null)
            {
                // CheckAddComponent puts a notifier on the old parent if it has none. Init(false)
                // still leaves notifying on while other handlers stay subscribed.
                var parent = Common.CheckAddComponent<RectTransformScaleParent>(ParentObj);
                parent.OnSizeChanged -= Handle;
                parent.Init(false);
                ParentObj = null;
            }
        }
    }
}
