// Stand-in for the Feel plug-in's MoreMountains.Feedbacks.MMF_Player: plays its list of feedbacks, in order, at its position (the
// stand-in's feedbacks take no time, so the player completes as soon as they have played).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMF_Player : MonoBehaviour
    {
        [SerializeReference] public List<MMF_Feedback> FeedbacksList = new List<MMF_Feedback>();
        public MMFeedbacksEvents Events = new MMFeedbacksEvents();

        public void PlayFeedbacks()
        {
            foreach (var feedback in FeedbacksList)
                feedback?.PlayFeedback(transform.position);
            Events.OnComplete.Invoke();
        }

        public void StopFeedbacks()
        {
            foreach (var feedback in FeedbacksList)
                feedback?.StopFeedback(transform.position);
        }

        public void ResetFeedbacks()
        {
            foreach (var feedback in FeedbacksList)
                feedback?.ResetFeedback();
        }
    }
}
