// Stand-in for the Feel plug-in's MoreMountains.Feedbacks.MMFeedbacksEvents: the events a player raises.
using System;
using UnityEngine.Events;

namespace MoreMountains.Feedbacks
{
    [Serializable]
    public class MMFeedbacksEvents
    {
        public UnityEvent OnComplete = new UnityEvent();
    }
}
