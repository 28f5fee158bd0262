/*
 * Works as a ContentSizeFitter that, when its own rect changes size, forces an immediate layout
 * rebuild of its parent RectTransform at most once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    [System.Obsolete("以ContentSizeFitter替代")]
    public class GARBEZOContentSizeFitter : ContentSizeFitter
    {
        private DrivenRectTransformTracker m_Tracker;

        /// <summary>
        /// Holds the frame number of the last forced rebuild, starting at 0.
        /// </summary>
        private int lastFrameCnt;

        [System.NonSerialized] private RectTransform m_Rect;

        private RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                    m_Rect = GetComponent<RectTransform>();
                return m_Rect;
            }
        }

        protected GARBEZOContentSizeFitter()
        {
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (!IsActive())
                return;
            if (rectTransform.hasChanged && Time.frameCount != lastFrameCnt &&
                rectTransform.parent != null &&
                rectTransform.parent.GetComponent<RectTransform>() != null)
            {
                // This is stored before the rebuild, so dimension changes caused by the rebuild
                // itself in the same frame fail the frame check and do not rebuild again.
                lastFrameCnt = Time.frameCount;
                LayoutRebuilder.ForceRebuildLayoutImmediate(
                    rectTransform.parent.GetComponent<RectTransform>());
            }
        }
    }
}
