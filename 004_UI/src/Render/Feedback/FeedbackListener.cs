/*
 * Groups the serialized feedback players by feedback type once in Awake. When the trigger event
 * carries a type's number, it plays every player of that type.
 */
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using GameEvent;

namespace Render.Feedback
{
    [System.Serializable]
    public class FeedbackData
    {
        public FeedbackTypeEnum FeedbackType;
        public MMF_Player Feedback;
    }

    public class FeedbackListener : UnityEngine.MonoBehaviour
    {
        public List<FeedbackData> FeedbackLists = new();
        private Dictionary<int, List<MMF_Player>> mFeedbacks;

        void Awake()
        {
            mFeedbacks = new Dictionary<int, List<MMF_Player>>();
            foreach (var feedbackData in FeedbackLists)
            {
                // Several entries may share a type, and all of them play together in list order.
                var type = (int)feedbackData.FeedbackType;
                if (!mFeedbacks.ContainsKey((int)feedbackData.FeedbackType))
                {
                    mFeedbacks[type] = new List<MMF_Player>();
                }
                mFeedbacks[type].Add(feedbackData.Feedback);
            }
            
            // Registered in Awake and removed in OnDestroy, so entries added to FeedbackLists
            // later are never indexed.
            EventMgr.I.RegisterEvent<int>(TEventType.OnTriggerFeedback, OnTriggerFeedback, this);
        }

        private void OnTriggerFeedback(int feedbackType)
        {
            if (!mFeedbacks.TryGetValue(feedbackType, out var feedbacks)) return;
            
            foreach (var feedback in feedbacks)
            {
                // Missing or destroyed players are skipped at play time.
                if (feedback != null)
                {
                    feedback.PlayFeedbacks();
                }
            }
        }

        protected void OnDestroy()
        {
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
