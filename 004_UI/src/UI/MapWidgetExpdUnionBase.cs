/*
 * Union base HUD over a map unit. The guild building element starts with its power and move
 * sections hidden. It shows the unit's union ID and name when shown, and again whenever a union
 * summary refresh event names the unit's union. Hiding hides the element.
 */
using Framework;
using GameCommon;
using Logic;
using Map;
using Object = UnityEngine.Object;

namespace UI
{
	public class MapWidgetExpdUnionBase : MapWidgetUnitBase<UIHUDGuildBuilding>
	{
		public MapWidgetExpdUnionBase(HUDMapManager manager) : base(manager)
		{
			Element.SetPowerRootVisible(false);
			Element.SetMoveRootVisible(false);
		}
		
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshUnionSummaryInfo, this.OnRefreshUnionSummaryInfo, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}
		
		protected override void OnShown()
		{
			base.OnShown();
			var unit = Master;
			if (unit == null) return;
			var unionId = unit.UnionID;
			var name = unit.Name;
			Element.ShowUnionInfo(unionId, name, true);
		}

		private void OnRefreshUnionSummaryInfo(long unionId)
		{
			var unit = Master;
			// Ignores refreshes for other unions, and does nothing when the unit is gone.
			if (unit?.UnionID != unionId) return;
			Element.ShowUnionInfo(unionId, unit.Name, true);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			Element.Hide();
		}
	}
}
