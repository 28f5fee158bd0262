/*
 * A unit widget for the hero champion road element. It refreshes the element when shown and
 * whenever an update event names this widget's unit. It follows the unit's display GameObject
 * unless the base binding already chose a transform.
 */
using GameCommon.Const;
using GameEvent;
using Map;
using GARBEZO;

namespace UI
{
    public class MapWidgetActivityTop : MapWidgetUnitBase<UIHUDHeroChampionRoad>
    {
        public MapWidgetActivityTop(HUDMapManager manager) : base(manager)
        { }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The widget passes itself as the third argument, and UnregisterEvent passes the same
            // instance to remove the handler.
            EventMgr.I.RegisterEvent<long>(TEventType.ActvHeroChampionRoadUnitUpdate, OnActvHeroChampionRoadUnitUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnActvHeroChampionRoadUnitUpdate(long unitId)
        {
            var master = Master;
            if (master?.GetComponent<DisplayComp>() == null) return;
            // The event is handled by every widget of this type, so each checks the id against its
            // own unit.
            if (master.GetUnitInfo().id != unitId) return;
            Element.Refresh(master);
        }

        protected override void OnShown()
        {
            base.OnShown();

            var master = Master;
            if (master?.GetComponent<DisplayComp>() is not DisplayComp display) return;
            // Runs after the base OnLoadUnit has named the root type_id, so this name replaces it.
            Name = $"{nameof(MapWidgetActivityTop)}{UnitID}";
            // BindFollowObj runs before OnShown, so a NameRoot bound there takes priority over the
            // display GameObject.
            if(mFollowUnitObj == null && display.GameObject != null)
                mFollowUnitObj = display.GameObject.transform;
            Element.Refresh(master);
        }
    }
}
