/*
 * Shows an HP bar over a unit during a replay, following the head bind point. The bar moves on
 * replay damage events instead of live numeric updates. The constructor sets the element up
 * without tips or level, and loading hides the name root and shows the slider.
 */
using Spine.Unity;
using Logic;
using Map;
using UnityEngine;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GameEvent;

namespace UI
{
    public class MapWidgetReplay : MapWidgetBase<Unit, UIHUDMonsterInfo>
    {
        public MapWidgetReplay(HUDMapManager manager) : base(manager)
        {
            Element.SetTips(0);
            Element.SetLevelVisible(false);
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            Element.Update(deltaTime);
        }
        
        protected override void OnLoadUnit()
        {
            Name = $"Monster_{Data.ID}";
            if (mFollowUnitObj == null)
            {
                var bindPoint = Data.GetComponent<Map.DisplayComp>()?.BindPointData;
                // Without bind point data the follow target stays null.
                mFollowUnitObj = bindPoint?.HeadRoot;
            }
            Element.SetNameRootVisible(false);
            Element.SetSliderVisible(true);
            Element.RefreshHPUnit(Data.GetComponent<NumericComp>());
            
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnReplayHUDDamageChange, OnReplayHUDDamageChange, this);
        }
        
        private void OnReplayHUDDamageChange(long unitID, long hitID)
        {
            // Only hits on this unit count. The bar moves to the NumericComp's current HP, not to
            // a value from the event.
            if(hitID != Data.ID) return;
            Element.Move(Data.GetComponent<NumericComp>().HP);
        }
        
        protected override void OnUnLoadUnit()
        {
            // Drops the damage subscription made in OnLoadUnit.
            base.OnUnLoadUnit();
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
