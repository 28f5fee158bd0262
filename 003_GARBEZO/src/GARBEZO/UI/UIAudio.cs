/*
 * On pointer down, when DisHandler is false, sends a pointer-click event up the hierarchy starting
 * at the parent object; when it is true nothing happens.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO.UI
{
	public class UIAudio : MonoBehaviour, IPointerDownHandler
	{
		public string clickAudioEvent;
		public bool DisHandler = true;
		public static event Action OnToogleClick;
		
		public void OnPointerDown(PointerEventData eventData)
		{
			if(!DisHandler)
				ExecuteEvents.ExecuteHierarchy(gameObject.transform.parent.gameObject, eventData, ExecuteEvents.pointerClickHandler);
		}
	}
}
