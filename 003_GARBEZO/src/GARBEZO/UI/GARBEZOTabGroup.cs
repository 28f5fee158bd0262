/*
 * A ToggleGroup that keeps a list of GARBEZOTab instances so that a tab can be found and turned on
 * by its tag. Tabs add themselves through RegisterTab when they are enabled. A default tab set
 * before Start is turned on in Start, and TurnTabOn records CurTab and can run a callback one
 * frame later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GARBEZO.UI
{
	public class GARBEZOTabGroup : ToggleGroup
	{
		/// <summary>
		/// Tabs are added by RegisterTab but never removed, so tag lookups still find tabs that are
		/// disabled.
		/// </summary>
		public List<GARBEZOTab> TabList = new List<GARBEZOTab>();

		public GameObject Tabs;

		public GameObject Pages;
		
		public bool isVertical = true;

		private GARBEZOTab mDefaultTab = null;

		public GARBEZOTab CurTab { get; set; } = null;
		
		protected override void Start()
		{
			base.Start();
			// isOn is cleared first so that turning it back on is a real change, which raises
			// onValueChanged and shows the tab's page even if the tab was already on.
			if (mDefaultTab != null)
			{
				mDefaultTab.isOn = false;
				TurnTabOn(mDefaultTab);
			}
		}

		public void RegisterTab(GARBEZOTab tab, bool registerToggle = true)
		{
			if (registerToggle)
			{
				RegisterToggle(tab);
				// Turning CurTab on again makes NotifyToggleOn switch off any other tab in the
				// group, including one that registered while on.
				if (CurTab != null)
				{
					if (m_Toggles.Contains(CurTab))
					{
						TurnTabOn(CurTab);
					}
				}
			}

			if (!TabList.Contains(tab))
			{
				TabList.Add(tab);
			}
		}
		
		/// <summary>
		/// Only the toggle list changes here; TabList keeps the tab.
		/// </summary>
		public void UnregisterTab(GARBEZOTab tab, bool unregisterToggle = true)
		{
			if (unregisterToggle)
			{
				UnregisterToggle(tab);
			}
		}
		
		public void AddTabsClickEvent(GARBEZOTab.PointerTabFunc onTabClick = null)
		{
			// Each call adds the handler once more to every tab, so calling twice makes it run
			// twice per click.
			foreach (var tab in TabList)
			{
				if (tab != null)
				{
					AddSingleTabClickEvent(tab,onTabClick);
				}
			}
		}

		public void RemoveTabsClickEvent(GARBEZOTab.PointerTabFunc onTabClick = null)
		{
			foreach (var tab in TabList)
			{
				if (tab != null)
				{
					RemoveSingleTabClickEvent(tab,onTabClick);
				}
			}
		}

		public void TurnTabOn(GARBEZOTab tab, Action onTurnOn = null)
		{
			// CurTab is assigned even when tab is null, which clears it.
			CurTab = tab;
			if (CurTab != null)
			{
				CurTab.isOn = true;
				if (m_Toggles.Contains(CurTab))
				{
					NotifyToggleOn(CurTab);
				}
			}

			if (onTurnOn != null)
			{
				// The callback runs one frame later, not during this call.
				StartCoroutine(TabTurnOnCallBack(onTurnOn));
			}
		}
		
		private IEnumerator TabTurnOnCallBack(Action callBack)
		{
			//这里需要等一帧
			yield return null;
			callBack?.Invoke();
		}

		/// <summary>
		/// 设置某个tab为默认选项
		/// </summary>
		/// <param name="tabTag"></param>
		public void SetDefaultTabOn(string tabTag)
		{
			// The first tab with a matching tag wins. With no match, the previous default is kept;
			// it only has an effect before Start.
			foreach (var tab in TabList)
			{
				if (tab.TabTag == tabTag)
				{
					mDefaultTab = tab;
					break;
				}
			}
		}
		
		public void SetDefaultTabOn(GARBEZOTab tab)
		{
			mDefaultTab = tab;
		}
		
		/// <summary>
		/// 按标签打开某个子页
		/// </summary>
		/// <param name="tabTag"></param>
		/// <param name="onTurnOn"></param>
		public void TurnTabOn(string tabTag, Action onTurnOn = null)
		{
			GARBEZOTab tab = null;
			foreach (var t in TabList)
			{
				if (t.TabTag == tabTag)
				{
					tab = t;
					break;
				}
			}

			// With no matching tag, tab is null, so CurTab is cleared and onTurnOn still runs.
			TurnTabOn(tab,onTurnOn);
		}
		
		public void SubTab(int index)
		{
			
		}
		
		/// <summary>
		/// This returns the first tab whose tag matches, or null.
		/// </summary>
		public GARBEZOTab GetTab(string tabTag)
		{
			foreach (var tab in TabList)
			{
				if (tab.TabTag == tabTag)
				{
					return tab;
				}
			}

			return null;
		}
		
		private void AddSingleTabClickEvent(GARBEZOTab tab,GARBEZOTab.PointerTabFunc onTabClick = null)
		{
			if (tab != null)
			{
				tab.AddTabClickEvent(onTabClick);
			}
		}

		private void RemoveSingleTabClickEvent(GARBEZOTab tab, GARBEZOTab.PointerTabFunc onTabClick = null)
		{
			if (tab != null)
			{
				tab.RemoveTabClickEvent(onTabClick);
			}
		}

	}
}
