/*
 * A ScrollRect that can be switched off for drag input, and can pass its drags on to its parent.
 * Each drag callback first checks scrollable, then runs the base scrolling, then forwards to the
 * parent when handleDrag is off, then calls the optional external callback. IsDragging is set at
 * begin drag and cleared at end drag or when the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GARBEZO.UI
{
    public class GARBEZOScrollRect : ScrollRect
    {
        /// <summary>
        /// True from a begin drag that passed the scrollable check until the matching end drag or
        /// OnDisable.
        /// </summary>
        public bool IsDragging { get; private set; }

        /// <summary>
        /// When false, the rect still scrolls, and each drag event is also sent up the hierarchy,
        /// starting at the parent object, to the nearest handler for that event type.
        /// </summary>
        public bool handleDrag = true;
        /// <summary>
        /// When false, every drag callback returns at once, so there is no base scrolling, no
        /// forwarding, no callbacks and no change to IsDragging.
        /// </summary>
        public bool scrollable = true;

        public UnityAction<PointerEventData> onBeginDrag { get; set; }

        public UnityAction<PointerEventData> onDrag { get; set; }

        public UnityAction<PointerEventData> onEndDrag { get; set; }

        /// <summary>
        /// Axis 0 of the base SetNormalizedPosition is horizontal; axis 1, used below, is vertical.
        /// </summary>
        public void SetHorizontalValue(float value)
        {
            SetNormalizedPosition(value, 0);
        }

        public void SetVerticalValue(float value)
        {
            SetNormalizedPosition(value, 1);
        }
	
		public override void OnBeginDrag(PointerEventData eventData)
		{
			if(!scrollable)
			{
				return;
			}
            base.OnBeginDrag(eventData);
            if (!handleDrag)
            {
                ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(transform.parent.gameObject, eventData,
                    ExecuteEvents.beginDragHandler);
            }
            onBeginDrag?.Invoke(eventData);
            // This is set after the callback runs, so onBeginDrag handlers still read the previous
            // value.
            IsDragging = true;
        }

        public override void OnDrag(PointerEventData eventData)
        {
	        if(!scrollable)
	        {
		        return;
	        }
			base.OnDrag(eventData);
			if(!handleDrag)
			{
				ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.dragHandler);
			}
            onDrag?.Invoke(eventData);
            
		}

        public override void OnEndDrag(PointerEventData eventData)
        {
	        if(!scrollable)
	        {
		        return;
	        }
			base.OnEndDrag(eventData);
            if (!handleDrag)
            {
                ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(transform.parent.gameObject, eventData,
                    ExecuteEvents.endDragHandler);
            }

            onEndDrag?.Invoke(eventData);
            IsDragging = false;
        }

        /// <summary>
        /// Skipping the base here means a press while scrolling is off gets none of the base's
        /// start-of-drag handling.
        /// </summary>
        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
	        if(!scrollable)
	        {
		        return;
	        }
            base.OnInitializePotentialDrag(eventData);
        }

        /// <summary>
        /// A disabled object gets no end drag, so the flag is cleared here or it would stay true.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            IsDragging = false;
        }
    }
}
