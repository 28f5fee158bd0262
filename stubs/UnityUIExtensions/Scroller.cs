// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.Scroller, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions.EasingCore;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Drives a FancyScrollView's position, counted in items: ScrollTo selects an item and moves
    /// there over the given time (frame by frame, eased), reporting each position to the
    /// OnValueChanged callback.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Scroller : UIBehaviour
    {
        private Action<float> onValueChanged;
        private Action<int> onSelectionChanged;
        private int totalCount;
        private float currentPosition;

        private bool autoScrolling;
        private float startTime;
        private float duration;
        private float startPosition;
        private float endPosition;
        private Ease easing;
        private Action onComplete;

        public void OnValueChanged(Action<float> callback) => onValueChanged = callback;

        public void OnSelectionChanged(Action<int> callback) => onSelectionChanged = callback;

        public void SetTotalCount(int totalCount) => this.totalCount = totalCount;

        /// <summary>Selects the item and moves to it over duration seconds (at once when duration is 0).</summary>
        public void ScrollTo(int index, float duration, Ease easing, Action onComplete = null)
        {
            if (totalCount > 0)
                index = Mathf.Clamp(index, 0, totalCount - 1);
            onSelectionChanged?.Invoke(index);
            if (duration <= 0f)
            {
                autoScrolling = false;
                UpdatePosition(index);
                onComplete?.Invoke();
                return;
            }
            autoScrolling = true;
            startTime = Time.unscaledTime;
            this.duration = duration;
            startPosition = currentPosition;
            endPosition = index;
            this.easing = easing;
            this.onComplete = onComplete;
        }

        private void UpdatePosition(float position)
        {
            currentPosition = position;
            onValueChanged?.Invoke(currentPosition);
        }

        private void Update()
        {
            if (!autoScrolling)
                return;
            var t = Mathf.Clamp01((Time.unscaledTime - startTime) / duration);
            var eased = easing == Ease.OutCubic ? 1f - Mathf.Pow(1f - t, 3f) : t;
            UpdatePosition(Mathf.LerpUnclamped(startPosition, endPosition, eased));
            if (t < 1f)
                return;
            autoScrolling = false;
            var complete = onComplete;
            onComplete = null;
            complete?.Invoke();
        }
    }
}
