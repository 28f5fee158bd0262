/*
 * HQ-style HUD for a city unit that is looked up by ID in the current scene's unit system and
 * follows a supplied game object. Loading stops early if the object or the unit is missing.
 * Otherwise it refreshes the element and registers union, name and city-level events, all of which
 * refresh again from the unit. Unload and destroy both unregister every event this widget owns.
 */
using Framework;
using GameCommon;
using Logic;
using Map;
using Object = UnityEngine.Object;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Load input: the unit ID, looked up on each refresh, and the game object whose transform the
	/// HUD follows.
	/// </summary>
	public class MapWidgetCityData
	{
		public long unitID;
		public GameObject gameObject;
	}
	
	public class MapWidgetFakeCity : MapWidgetBase<MapWidgetCityData, UIHUDHQ>
	{
		public MapWidgetFakeCity(HUDMapManager manager) : base(manager) { }

		protected override void OnLoadUnit()
		{
			base.OnLoadUnit();
			// Without a game object or a live unit, nothing is named, anchored, refreshed or
			// registered.
			if (Data.gameObject == null)
			{
				return;
			}

			var unit = Master;
			if (unit == null) return;

			Name = "MapWidgetFakeCity" + Data.unitID;
			if (mFollowUnitObj == null)
			{
				mFollowUnitObj = Data.gameObject.transform;
			}
			Element.Refresh(unit);
			RegisterEvent();
		}
		
		protected override void OnUnLoadUnit()
		{
			UnregisterEvent();
			base.OnUnLoadUnit();
		}
		
		protected override void OnDestroyed()
		{
			UnregisterEvent();
			base.OnDestroyed();
		}

		private void RegisterEvent()
		{
			GameEvent.EventMgr.I.RegisterEvent<bool>(GameEvent.TEventType.OnJoinUnion, OnJoinUnion, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnCreateUnion, Refresh, this);
			// Union events refresh no matter which unit changed, while name, union and level
			// events are filtered by this widget's unit ID.
			GameEvent.EventMgr.I.RegisterEvent<alteria.UnionInfo>(GameEvent.TEventType.OnUpdateUnionInfo, (p) => { Refresh(); }, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, Refresh, this);
			GameEvent.EventMgr.I.RegisterEvent<long, string>(GameEvent.TEventType.OnUnitNameChanged, OnUnitNameChanged, this);
			GameEvent.EventMgr.I.RegisterEvent<long, long>(GameEvent.TEventType.OnUnitUnionChanged, OnUnitUnionChanged, this);
			GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnCityLevelChanged, OnCityLevelChanged, this);
		}

		private void UnregisterEvent()
		{
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void Refresh()
		{
			var unit = Master;
			if (unit != null)
			{
				Element.Refresh(unit);
			}
		}

		private void OnJoinUnion(bool isInvite)
		{
			Refresh();
		}

		private void OnUnitNameChanged(long id, string name)
		{
			if (this.Data.unitID == id)
				Refresh();
		}
		
		private void OnUnitUnionChanged(long id, long unitID)
		{
			if (this.Data.unitID == id)
				Refresh();
		}

		private void OnCityLevelChanged(long id, int level)
		{
			if (this.Data.unitID == id)
				Refresh();
		}
		
		/// <summary>
		/// Resolved fresh on each access, so it is null when there is no current scene, no unit
		/// system, or the unit has left it.
		/// </summary>
		private Unit Master => Logic.G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(Data.unitID);
	}
}
