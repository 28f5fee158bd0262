/*
 * Gives its object a long-press listener with clickThrough set, unless it already has a listener,
 * which is then left unchanged.
 */
using UnityEngine;
using GARBEZO;

namespace EasyBuildSystem.Features
{
    public class PieceThroughController : BuildBehaviour
    {
        private void Awake()
        {
            if (gameObject.GetComponent<EventTriggerListener>() == null)
            {
                EventTriggerListener listener = gameObject.AddComponent<EventTriggerListener>();
                listener.LongPressBeginTime = 0.1f;
                listener.LongPressEndTime = 0.999999e6f;
                listener.clickThrough = true;
            }
        }
    }
}
