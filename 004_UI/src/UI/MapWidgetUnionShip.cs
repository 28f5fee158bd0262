/*
 * Keeps the union ship HUD in sync: union info, power shown only to members of that union, maximum
 * combat power, and an arrival countdown while moving. RefreshUI rebuilds all of it on show, on
 * union join or exit, on summary refresh for this ship's union, and on movement updates for this
 * unit. Numeric updates refresh only the power. Every handler is registered with this widget as
 * owner and removed together.
 */
using alteria;
using GameCommon;
using GameEvent;
using Map;
using UnityEngine;
using GARBEZO.UI;
using G = Logic.G;

namespace UI
{
    public class MapWidgetUnionShip : MapWidgetUnitBase<UIHUDGuildBuilding>
    {
        public MapWidgetUnionShip(HUDMapManager manager) : base(manager) { }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshUnionSummaryInfo, OnRefreshUnionSummaryInfo, this);
            EventMgr.I.RegisterEvent<NumericChange>(TEventType.NumericUpdate, OnAttributeValueChange, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, RefreshUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnitMovementUpdate, OnUnitMovementUpdate, this);
        }

        private void OnUnitMovementUpdate(long id)
        {
            if (UnitID == id)
            {
                RefreshUI();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            //隐藏时没有到集结点, 在RefreshUI时就会重置, 重启后不再刷新,所以需要隐藏时清除!
            Element.RefreshMoveTime(0);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshUI();
        }

        private void OnJoinUnion(bool isInvite)
        {
            RefreshUI();
        }

        private void RefreshUI()
        {
            var unit = Master;
            if (unit == null)
            {
                return;
            }

            var sceneMeta = G.Player.GetMeta<Logic.SceneMeta>();
            var unionID = unit.UnionID;
            Element.ShowUnionInfo(unionID, sceneMeta.IsCrossing);
            // Power is visible only when the local player's union id equals the ship's union id.
            Element.SetPowerRootVisible(G.Player.GetMeta<Logic.UnionMeta>().UnionID == unionID);
            Element.RefreshPower(unit.GetComponent<NumericComp>().MaxCombatPower);
            //根据移动状态判定是否有时间
            var movementComp = unit.GetComponent<MovementComp>();
            // A moving ship shows its arrival time; any other state passes 0, which clears the
            // countdown.
            Element.RefreshMoveTime(movementComp.MoveState == MoveState.Moving
                ? unit.GetComponent<MovementComp>().GetArrivedTime() : 0);
        }

        private void OnAttributeValueChange(NumericChange change)
        {
            var unit = Master;
            if (unit == null) { return; }
            // Any numeric change on this unit refreshes the power, whatever its type.
            if (unit?.ID != change.UnitID) { return; }
            Element.RefreshPower(unit.GetComponent<NumericComp>().MaxCombatPower);
        }

        private void OnRefreshUnionSummaryInfo(long unionId)
        {
            // Summaries for other unions are ignored; with Master null the comparison is null
            // against an id, which also returns.
            if (Master?.UnionID != unionId)
            {
                return;
            }
            RefreshUI();
        }

        protected override void OnHidden()
        {
            Element.Hide();
        }
    }
}
