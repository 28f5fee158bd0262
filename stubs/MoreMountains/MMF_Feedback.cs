// Stand-in for the Feel plug-in's MoreMountains.Feedbacks.MMF_Feedback: one step that an MMF_Player plays.
using System;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    [Serializable]
    public abstract class MMF_Feedback
    {
        // A feedback that is not active does nothing when played.
        public bool Active = true;

        public virtual void PlayFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
            if (!Active) return;
            CustomPlayFeedback(position, feedbacksIntensity);
        }

        public virtual void StopFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
        }

        public virtual void ResetFeedback()
        {
        }

        protected abstract void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f);
    }
}
