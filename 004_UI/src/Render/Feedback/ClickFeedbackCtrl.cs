/*
 * Plays the assigned feedback player whenever a pointer click on this object reaches it through
 * the event system.
 */
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Render.Feedback
{
    public class ClickFeedbackCtrl : UnityEngine.MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private MMF_Player selectPlayer;

        public void OnPointerClick(PointerEventData eventData)
        {
            selectPlayer.PlayFeedbacks();
        }
    }
}
