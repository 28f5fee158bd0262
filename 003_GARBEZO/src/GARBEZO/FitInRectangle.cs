/*
 * Resizes a Graphic so its texture keeps its aspect ratio while covering a target RectTransform,
 * and refits whenever the target's size changes. OnEnable fits once and subscribes to a private
 * Notifier component, adding it to the target if needed. OnDisable unsubscribes and leaves the
 * notifier on the target for reuse.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO
{
    /// <summary>
    /// Sizes a graphic to its texture's aspect ratio, scaled so that it covers the target rectangle.
    /// </summary>
    [DisallowMultipleComponent]
    public class FitInRectangle : MonoBehaviour
    {
        [SerializeField] private RectTransform target;
        [SerializeField] private Graphic graphic;

        void Awake()
        {
            // Defaults: the target is the parent RectTransform and the graphic is the Graphic on
            // this object. Awake runs before the first OnEnable, so Fit sees these values.
            if (target == null && transform.parent != null)
            {
                target = transform.parent as RectTransform;
            }

            if (graphic == null)
            {
                graphic = GetComponent<Graphic>();
            }
        }

        void OnEnable()
        {
            Fit();
            RegisterEvent();
        }

        void OnDisable()
        {
            UnregisterEvent();
        }

        private void RegisterEvent()
        {
            if (target == null) return;

            // A single notifier per target is shared by every fitter that targets it.
            if (!target.TryGetComponent(out Notifier listener))
            {
                listener = target.gameObject.AddComponent<Notifier>();
            }

            listener.OnDimensionsChange += OnTargetDimensionsChange;
        }

        private void UnregisterEvent()
        {
            if (target == null) return;

            if (target.TryGetComponent(out Notifier listener))
            {
                listener.OnDimensionsChange -= OnTargetDimensionsChange;
            }
        }

        private void OnTargetDimensionsChange(RectTransform rectTransform)
        {
            if (rectTransform == target)
            {
                Fit();
            }
        }

        /// <summary>
        /// Alternative defaults: a Graphic from this object or its children, with that graphic's
        /// parent as the target.
        /// </summary>
        private void AutoAssign()
        {
            if (graphic == null)
            {
                graphic = GetComponentInChildren<Graphic>();
            }

            if (target == null && graphic != null)
            {
                target = graphic.rectTransform.parent as RectTransform;
            }
        }


        public void Fit()
        {
            if (target == null || graphic == null)
            {
                D.I?.Error("RectTransform or Graphic is not assigned.");
                return;
            }

            Texture texture = graphic.mainTexture;
            if (texture == null)
            {
                D.I?.Error("Graphic does not have a main texture.");
                return;
            }

            Rect targetRect = target.rect;

            // Texture pixels per target unit on each axis; the smaller ratio is the one that still
            // fills both axes. Example: a 200x100 texture on a 100x100 target gives ratios 2 and
            // 1. The size becomes 200x100, which covers the target and overflows its width.
            float widthRatio = texture.width / targetRect.width;
            float heightRatio = texture.height / targetRect.height;

            float ratio = Mathf.Min(widthRatio, heightRatio);

            float finalWidth = texture.width / ratio;
            float finalHeight = texture.height / ratio;

            // sizeDelta equals the size only when the graphic's anchors meet at one point; with
            // stretched anchors it is added to the anchored area.
            graphic.rectTransform.sizeDelta = new Vector2(finalWidth, finalHeight);
        }

        private class Notifier : UIBehaviour
        {
            public event Action<RectTransform> OnDimensionsChange;

            /// <summary>
            /// Unity calls this when the RectTransform's size changes. The notifier passes its own
            /// RectTransform, which OnTargetDimensionsChange compares with its target.
            /// </summary>
            protected override void OnRectTransformDimensionsChange()
            {
                RectTransform rectTransform = GetComponent<RectTransform>();

                OnDimensionsChange?.Invoke(rectTransform);
            }

        }
    }
}
