/*
 * A feedback step that shows or hides a chosen game window when its player runs. It does nothing
 * when the feedback is inactive, when the static authorization flag is off, or when the type is
 * None.
 */
using MoreMountains.Feedbacks;
using UI;
using UnityEngine;

namespace Render.Feedback
{
    [AddComponentMenu("")]
    [FeedbackPath("UI/Operate")]
    public class MMF_OperateUI : MMF_Feedback
    {
        public enum Operation
        {
            Show,
            Hide,
        }
        public enum UIType
        {
            None,
            Storage,
        }
        public UIType Type = UIType.None;
        public Operation Op = Operation.Show;

        /// <summary>
        /// Static, so turning it off disables this feedback on every instance at once.
        /// </summary>
        public static bool FeedbackTypeAuthorized = true;
        
        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
            if (!Active)
                return;
            if (!FeedbackTypeAuthorized)
                return;
            if (Type == UIType.None)
                return;
            
            OperateUI(Op);
        }

        private void OperateUI(Operation op)
        {
            // Only Storage maps to a window, the warehouse. Any other type passes through both
            // switches without effect, so a new type needs a case under both Show and Hide.
            switch (op)
            {
                case Operation.Show:
                {
                    switch (Type)
                    {
                        case UIType.Storage: WndMgr.Show<UIWarehouse>(null); break;
                    }
                    break;
                }
                case Operation.Hide:
                {
                    switch (Type)
                    {
                        case UIType.Storage: WndMgr.Hide<UIWarehouse>(); break;
                    }
                    break;
                }
            }
        }
    }
}
