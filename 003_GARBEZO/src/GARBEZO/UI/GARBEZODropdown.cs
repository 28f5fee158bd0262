/*
 * Opens the list on every click and raises show and hide callbacks by remembering the last of the
 * pointer, select and deselect events in LastEvent. OnShowEvent fires on a click that follows a
 * deselect, and OnHideEvent fires when a select arrives right after a click.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class GARBEZODropdown : Dropdown
    {
        private enum EventType
        {
            Null,
            Point,
            Select,
            Deselect
        }

        public delegate void ShowDelegate();

        public ShowDelegate OnShowEvent;

        public delegate void HideDelegate();

        public HideDelegate OnHideEvent;

        /// <summary>
        /// Starts as Null, so the first click opens the list without raising OnShowEvent.
        /// </summary>
        private EventType LastEvent;

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Calls Show directly instead of base.OnPointerClick.
            base.Show();
            if (LastEvent == EventType.Deselect)
            {
                OnShowEvent?.Invoke();
            }

            LastEvent = EventType.Point;
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            if (LastEvent == EventType.Point)
            {
                OnHideEvent?.Invoke();
            }

            LastEvent = EventType.Select;
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            LastEvent = EventType.Deselect;
        }
    }
}
