/*
 * A Toggle used as a tab. When it is on, it shows its page objects and its Activate objects, hides
 * its DeActivate objects, and culls its own target graphic; when it is off, each of these is
 * reversed. While enabled, it listens to its own onValueChanged to apply this, and it registers
 * with a GARBEZOTabGroup if its toggle group is one. After a click, it reports itself to the group
 * as the current tab and raises TabClick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO.UI
{
	[RequireComponent(typeof(UIAudio))]
	public class GARBEZOTab : Toggle
	{
		/// <summary>
		/// This is the key that GARBEZOTabGroup matches when looking up tabs by tag.
		/// </summary>
		public string TabTag;

		/// <summary>
		/// These objects are shown while the tab is on and hidden while it is off; DeActivate works
		/// the other way round.
		/// </summary>
		public List<GameObject> Activate;

		public List<GameObject> DeActivate;

		/// <summary>
		/// These are the pages that follow isOn; null entries are skipped.
		/// </summary>
		public List<GameObject> TabPage = new List<GameObject>();

		public delegate void PointerTabFunc(GARBEZOTab target,PointerEventData eventData);
		private GARBEZOTabGroup m_TabGroup;
		public event PointerTabFunc TabClick;

		/// <summary>
		/// The base version does not raise onValueChanged, so the pages are updated here directly.
		/// Because this hides the base method instead of overriding it, a call made through a
		/// Toggle reference leaves the pages unchanged.
		/// </summary>
		public void SetIsOnWithoutNotify(bool on)
		{
			base.SetIsOnWithoutNotify(on);
			SetPageAndChildren(on);
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			base.OnPointerClick(eventData);
			if (null != m_TabGroup && isOn)
			{
				// The group records this tab as current only when the base click has left it on.
				m_TabGroup.CurTab = this;
			}

			// TabClick is raised after every click, including clicks that leave the tab off.
			TabClick?.Invoke(this,eventData);
		}

		public void AddTabClickEvent(PointerTabFunc func)
		{
			TabClick += func;
		}
		
		public void RemoveTabClickEvent(PointerTabFunc func)
		{
			TabClick -= func;
		}
		
		public void RemoveAllTabClickEvent()
		{
			if (TabClick == null)
			{
				return;
			}

			// The invocation list is a copy, so removing handlers while looping over it is fine.
			var arr = TabClick.GetInvocationList();

			for (int i = 0; i < arr.Length; i++)
			{
				TabClick -= arr[i] as PointerTabFunc;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (string.IsNullOrEmpty(TabTag))
			{
				// The tag defaults to the object name so that tag lookups in GARBEZOTabGroup still
				// find this tab.
				TabTag = gameObject.name;
			}

			// OnDisable removes this listener, so each enable leaves exactly one registration.
			onValueChanged.AddListener(OnValueChanged);

			if (group != null)
			{
				GARBEZOTabGroup tabGroup = group as GARBEZOTabGroup;
				if (tabGroup != null)
				{
					m_TabGroup = tabGroup;
					// Only a GARBEZOTabGroup tracks tabs; a plain ToggleGroup leaves m_TabGroup
					// unset.
					m_TabGroup.RegisterTab(this);
				}
			}
			
			// This only syncs Activate and DeActivate; the pages are left until the next value
			// change.
			SetSubChild(isOn);
		}

		private void SetSubChild(bool active)
		{
			if (Activate != null && Activate.Count > 0)
			{
				foreach (var obj in Activate)
				{
					obj.SetActive(active);
				}
			}

			if (DeActivate != null && DeActivate.Count > 0)
			{
				foreach (var obj in DeActivate)
				{
					obj.SetActive(!active);
				}
			}
		}

		private void Set(GameObject obj, bool state)
		{
			if (obj == null)
			{
				return;
			}

			StartCoroutine(SetActiveOnNextFrame(obj, state));
		}
		
		private static System.Collections.IEnumerator SetActiveOnNextFrame(GameObject obj, bool state)
		{
			yield return null;   // 等一帧
			if (obj.activeSelf != state)
			{
				obj.SetActive(state);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			onValueChanged.RemoveListener(OnValueChanged);
			if (m_TabGroup != null)
			{
				// The tab leaves the toggle group here but stays in the group's TabList.
				m_TabGroup.UnregisterTab(this);
			}
		}

		void OnValueChanged(bool value)
		{
			SetPageAndChildren(value);
		}

		void SetPageAndChildren(bool active)
		{
			if (TabPage != null && TabPage.Count > 0)
			{
				foreach (var obj in TabPage)
				{
					if (null != obj)
					{
						obj.SetActive(active);
					}
				}
			}

			if (targetGraphic != null)
			{
				// Culling is on while the tab is on, so the tab's own graphic is hidden while it
				// is selected.
				targetGraphic.canvasRenderer.cull = active;
			}

			SetSubChild(active);
		}

		/// <summary>
		/// GARBEZOText components on Activate objects get activeText, and those on DeActivate
		/// objects get deActiveText; both loops run only when Activate is not null.
		/// </summary>
		public void UpdateTabText(string activeText, string deActiveText)
		{
			if (Activate != null)
			{
				GameObject go = null;
				GARBEZOText t = null;
				for (int i =  0; i < Activate.Count; i++)
				{
					go = Activate[i];
					if (go != null)
					{
						t = go.GetComponent<GARBEZOText>();
						if (t != null)
						{
							t.text = activeText;
						}
					}
				}
				
				for (int i =  0; i < DeActivate.Count; i++)
				{
					go = DeActivate[i];
					if (go != null)
					{
						t = go.GetComponent<GARBEZOText>();
						if (t != null)
						{
							t.text = deActiveText;
						}
					}
				}
			}
		}
	}
}
