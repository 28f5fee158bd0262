using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameBootInstall
{
    /// <summary>
    /// The click of a boot screen's button (shown before the game's own UI is loaded): a click
    /// asks for the button's click sound, which the game's audio plays once it has started.
    /// </summary>
    public class ButtonEffector : MonoBehaviour, IPointerClickHandler
    {
        public int clickAudioEvent = 100100;

        public static event Action<int> PlayAudioEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            PlayAudioEvent?.Invoke(clickAudioEvent);
        }
    }
}
