/*
 * Tells single clicks from double clicks on a UI element using the times of the last click and the
 * last press. Two clicks within durationThreshold seconds fire onDoubleClick. A lone click fires
 * onClick later from Update, once the threshold passes with the pointer released. Every handler
 * does nothing while an EventTriggerListener on the same object reports a long press.
 * float.Epsilon marks a timestamp as cleared.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.Events;

namespace UI
{
    public class DoubleClickEventTrigger : UIBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public float durationThreshold = 0.2f;
        public UnityEvent onDoubleClick = new UnityEvent();
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Time of a click still waiting for a possible second click; 0 or float.Epsilon means none
        /// is pending.
        /// </summary>
        float lastClickTime = 0;
        /// <summary>
        /// Set while the pointer is held, so Update holds back onClick until release.
        /// </summary>
        float lastDownTime = 0;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.GetComponent<GARBEZO.EventTriggerListener>() != null && gameObject.GetComponent<GARBEZO.EventTriggerListener>().IsLongPressTriggered)
            {
                return;
            }

            if (Time.time - lastClickTime < durationThreshold)
            {
                onDoubleClick.Invoke();
                // Clearing stops Update from also firing onClick for this pair, and makes a third
                // quick click start a new pair.
                lastClickTime = float.Epsilon;
            }
            else
            {
                lastClickTime = Time.time;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            lastDownTime = Time.time;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            lastDownTime = float.Epsilon;

            if (gameObject.GetComponent<GARBEZO.EventTriggerListener>() != null && gameObject.GetComponent<GARBEZO.EventTriggerListener>().IsLongPressTriggered)
            {
                return;
            }

            if (lastDownTime > float.Epsilon && Time.time - lastDownTime > durationThreshold)
            {
                onClick.Invoke();
            }
        }

        public void Update()
        {
            if (gameObject.GetComponent<GARBEZO.EventTriggerListener>() != null && gameObject.GetComponent<GARBEZO.EventTriggerListener>().IsLongPressTriggered)
            {
                return;
            }

            // With durationThreshold 0.2, a click at t=1.00 with no second click fires onClick on
            // the first frame after t=1.20.
            if (lastClickTime > float.Epsilon && lastDownTime <= float.Epsilon && Time.time - lastClickTime > durationThreshold)
            {
                onClick.Invoke();
                lastClickTime = float.Epsilon;
                lastDownTime = float.Epsilon;
            }
        }
    }
}
