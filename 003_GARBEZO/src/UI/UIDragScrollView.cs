/*
 * Forwards drag, begin-drag and end-drag events received on this object to the assigned
 * GARBEZOScrollRect. It reuses or adds an EventTriggerListener to receive them.
 */
using UnityEngine;

namespace UI
{
    public class UIDragScrollView : MonoBehaviour
    {
        public GARBEZO.UI.GARBEZOScrollRect esv;

        void Start()
        {
            // Nothing is wired when esv is unset at Start. Unity's bool conversion also treats a
            // destroyed component as unset.
            if (esv)
            {
                var trigger = gameObject.transform.GetComponent<GARBEZO.EventTriggerListener>();
                if (!trigger)
                    trigger = gameObject.AddComponent<GARBEZO.EventTriggerListener>();

                trigger.AddListener(GARBEZO.EventTriggerType.Drag, (go, data) => { esv.OnDrag(data); });
                trigger.AddListener(GARBEZO.EventTriggerType.BeginDrag, (go, data) => { esv.OnBeginDrag(data); });
                trigger.AddListener(GARBEZO.EventTriggerType.EndDrag, (go, data) => { esv.OnEndDrag(data); });
            }
        }
    }
}
