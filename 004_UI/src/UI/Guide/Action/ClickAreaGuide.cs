/*
 * Builds an empty RectTransform under the UI root to act as a click area, and shows the guide
 * overlay on it. A click on that area is passed on to the first UI element under the pointer that
 * has an EventTriggerListener. OnUpdate hides or shows the overlay each frame, depending on
 * whether the target is sheltered.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Guide.Action
{
	[Guide(GuideTypeEnum.ClickArea)]
	public class ClickAreaGuide : GuideAction
	{
		private RectTransform m_Rect;
		private EventTriggerListener m_Listener;
		private bool m_IsPause;
		private PointerEventData m_EventData;
		
		private const string RECT_NAME = "GuideClickArena";

		public ClickAreaGuide()
		{
			updateEnable = true;
		}

		protected override void Success()
		{
			base.Success();
			
			CreateArena();

			UIGuide.ShowGuide(new UIGuideData
			{
				target = m_Rect.gameObject,
				listener = m_Listener,
				next = OnNext,
				actionCfg = actionCfg,
				targetCfg = targetCfg,
				actionCfgGetter = CGuideAction.I,
			});
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			var ui = UIGuide.GetUIGuide();
			if (ui == null || !ui.IsLoaded)
			{
				return;
			}
			
			var visible = UIGuideMgr.GuideTargetIsShelter(actionCfg, targetCfg);
			// The overlay is only toggled when its active state equals the shelter flag, which
			// means it disagrees with the wanted state !visible.
			if (ui.IsActiveSelf() == visible)
			{
				UIGuide.ActiveGuide(!visible);
			}
		}

		private void CreateArena()
		{
			var size = UIGuide.ParseVector2(new List<float>());
			var pos = UIGuide.ParseVector2(new List<float>());

			// pos is treated as a fraction of the screen. For example, (0.5, 0.5) on a 1920x1080
			// screen gives the point (960, 540).
			var screenPos = new Vector3(Screen.width * pos.x, Screen.height * pos.y);
			var worldPos = WndMgr.UICamera.ScreenToWorldPoint(screenPos);
			
			var go = new GameObject { name = RECT_NAME };
			m_Rect = go.AddComponent<RectTransform>();
			m_Rect.SetParent(WndMgr.UIRoot);
			// Placed first among the UI root's children, so it sits behind the other windows in
			// hierarchy order.
			m_Rect.SetAsFirstSibling();
			m_Rect.position = worldPos;
			m_Rect.sizeDelta = size;
			m_Listener = UIHelper.GetAddComponent<EventTriggerListener>(m_Rect.gameObject);
			m_Listener.AddListener(GARBEZO.EventTriggerType.PointerClick, OnClickArena);	
		}

		private void OnClickArena(GameObject go, PointerEventData data)
		{
			D.I?.Info(go.name + " Guide ClickArena 点击引导的区域  ");
			var hits = new List<RaycastResult>();
			EventSystem.current.RaycastAll(data, hits);
			
			EventTriggerListener listener = null;
			// The guide's own objects (the area, GuideEvent and GuideBG) are skipped so the click
			// reaches the control beneath. The loop stops at the first hit that has a listener, in
			// RaycastAll's result order.
			foreach (var hit in hits)
			{
				var gameObject = hit.gameObject;
				if (gameObject.name == RECT_NAME || gameObject.name == "GuideEvent" || gameObject.name == "GuideBG")
				{
					continue;
				}

				listener = gameObject.GetComponent<EventTriggerListener>();

				D.I?.Info(" Guide 引导点击区域 返回结果 ：" + hit.gameObject.name);
				D.I?.Info($" Guide 引导点击区域 返回位置 ：{hit.gameObject.transform.position}");
				if (listener != null)
				{
					break;
				}
			}

			if (listener == null)
			{
				return;
			}

			// Dragging is cleared before the forwarded click is invoked.
			data.dragging = false;

			// The click area's GameObject is passed, not the hit object.
			listener.onClick?.Invoke(go, data);
		}
	}
}
