/*
 * AutoAudioPlayer plays its configured sound through GameAudio each time the component is enabled.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace Utils
{
    public class ClickAudio : MonoBehaviour, IPointerClickHandler
    {
        public int audioID;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.dragging)
                return;
        }

    }

    public class AutoAudioPlayer : MonoBehaviour
    {
        public int audioID;

        private void OnEnable()
        {
            // Zero or negative ids mean no sound, so the component can stay attached without
            // playing anything.
            if (audioID > 0)
            {
                GameAudio.PlaySound(audioID);
            }
        }
    }
}
