// Stand-in for the Feel plug-in's MoreMountains.Feedbacks.MMF_Player: plays its list of feedbacks, in order, at its position.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMF_Player : MonoBehaviour
    {
        [SerializeReference] public List<MMF_Feedback> FeedbacksList = new List<MMF_Feedback>();

        public void PlayFeedbacks()
        {
            foreach (var feedback in FeedbacksList)
                feedback?.PlayFeedback(transform.position);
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
