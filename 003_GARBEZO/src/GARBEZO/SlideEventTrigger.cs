/*
 * Turns a drag on this RectTransform, or on any listed extra listener, into a single swipe
 * direction. BeginDrag records the pointer position. EndDrag compares the displacement with a
 * fraction of this rect's width and height and raises OnSlide at most once per drag. Listeners are
 * attached in Start, so dragTriggers must be filled before then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARBEZO
{
    [AddComponentMenu("GARBEZO/Event/Slide Event Trigger")]
    [RequireComponent(typeof(EventTriggerListener))]
    public class SlideEventTrigger : MonoBehaviour
    {
        /// <summary>
        /// Fraction of the rect's width (horizontal) or height (vertical) that the pointer must
        /// travel.
        /// </summary>
        [Range(0, 1)] public float slideRatioThreshold = 0.2f;
        public List<EventTriggerListener> dragTriggers;
        /// <summary>
        /// Shared by all attached listeners, so a BeginDrag on any of them overwrites the start
        /// point.
        /// </summary>
        private Vector2 m_StartPosition;
        private RectTransform m_Rect;
        public Action<SlideDirection> OnSlide { get; set; }

        private void Start()
        {
            m_Rect = transform as RectTransform;
            var trigger = GetComponent<EventTriggerListener>();
            trigger.AddListener(EventTriggerType.BeginDrag, OnBeginDrag);
            trigger.AddListener(EventTriggerType.EndDrag, OnEndDrag);

            if (dragTriggers != null)
            {
                foreach (EventTriggerListener eventTriggerListener in dragTriggers)
                {
                    eventTriggerListener.AddListener(EventTriggerType.BeginDrag, OnBeginDrag);
                    eventTriggerListener.AddListener(EventTriggerType.EndDrag, OnEndDrag);
                }
            }
        }

        private void OnBeginDrag(GameObject obj, PointerEventData args)
        {
            m_StartPosition = args.position;
        }

        private void OnEndDrag(GameObject obj, PointerEventData args)
        {
            Vector2 offset = args.position - m_StartPosition;
            // Horizontal is tested first and wins when both axes pass. With width 500 and
            // threshold 0.2 the limit is 100, so an offset of (120, 300) reports LeftToRight even
            // though y is larger. With height 400, an offset of (40, -90) passes the 80 limit and
            // reports TopToBottom.
            if (Mathf.Abs(offset.x) >= m_Rect.rect.width * slideRatioThreshold)
            {
                var dir = offset.x > 0 ? SlideDirection.LeftToRight : SlideDirection.RightToLeft;
                OnSlide?.Invoke(dir);
            }
            else if (Mathf.Abs(offset.y) >= m_Rect.rect.height * slideRatioThreshold)
            {
                var dir = offset.y > 0 ? SlideDirection.BottomToTop : SlideDirection.TopToBottom;
                OnSlide?.Invoke(dir);
            }
        }
    }
}
