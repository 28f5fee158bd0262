/*
 * Shows the selection HUD for a union ship and decides which of its buttons appear. OnLoadUnit
 * picks what the widget follows: a fixed world point when the ship's SelectComp holds a selected
 * position, or otherwise the bound unit's SelectRoot. RefreshUI works out button visibility from
 * the ship's movement state, whether the ship belongs to the player's union, and whether the ship
 * itself or a point is selected. It runs once on load and again on every movement update for the
 * bound unit, until OnUnLoadUnit drops the subscription. Button handlers look up the ship live
 * through the scene's UnitSystem and act on its destination, its selected position or the ends of
 * its path.
 */
using System;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using GameCommon.Pool;

namespace UI
{
    public class MapWidgetUnionShipSelect : MapWidgetBase<UnitBindData, UIHUDSelect>
    {
        public override ShowOrder Order { get; set; } = ShowOrder.High;

        public MapWidgetUnionShipSelect(HUDMapManager manager) : base(manager)
        {
            // Every handler is wired once here; Share and Emoji are hidden now and RefreshUI never
            // touches them, so they stay hidden for the widget's lifetime.
            Element.SetBtnAction(UIHUDSelect.SelectType.Info, OnClickInfoBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Speedup, OnClickSpeedUpBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.StartPoint, OnClickStartPointBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Recall, OnClickReCallBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.AimPoint, OnClickEndPointBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Sea, OnClickSeaBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.UnionShipPoint, OnClickTroopPointBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Share, OnClickShareBtnBtn);
            Element.SetBtnVisible(UIHUDSelect.SelectType.Share, false);
            Element.SetBtnVisible(UIHUDSelect.SelectType.Emoji, false);
        }

        protected override void OnLoadUnit()
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }

            // Each link is null-conditional, so a missing scene, unit or SelectComp all leave
            // unitSelectComp null and fall to the follow-the-unit branch.
            SelectComp unitSelectComp = Data.BelongScene?.GetSystem<UnitSystem>().GetUnit(Data.BindUnitID)?.GetComponent<SelectComp>();
            // With a selected position the widget sits at that point and the follow transform is
            // cleared so the two anchors never compete; otherwise it follows the ship and takes a
            // name built from the unit ID.
            if (unitSelectComp is { selectPos: not null })
            {
                mFollowUnitObj = null;
                mFollowPos = unitSelectComp.selectPos.Value;
            }
            else
            {
                Name = "Select_".Append(Data.BindUnitID);
                mFollowUnitObj = Data.SelectRoot;
            }

            // The buttons are set before subscribing, so the first frame is correct even if no
            // movement event ever arrives.
            RefreshUI();
            // 确认联盟船是否已经开始移动
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnitMovementUpdate, OnUnitMovementUpdate, this);
        }

        private void OnUnitMovementUpdate(long unitID)
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }

            // The movement event fires for any unit, so only updates for this widget's bound unit
            // trigger a refresh.
            if (unitID != Data.BindUnitID)
            {
                return;
            }
            
            RefreshUI();
        }

        protected override void OnUnLoadUnit()
        {
            base.OnUnLoadUnit();
            // Removes every event this widget registered, pairing with the subscription made in
            // OnLoadUnit.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshUI()
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }
            
            Unit unit = Data.BelongScene?.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID);
            if (unit == null)
            {
                // A vanished unit hides the widget instead of unloading it, so a later refresh can
                // show it again.
                Active = false;
                return;
            }

            Active = true;
            // A missing MovementComp compares as not moving, which hides the start-point and
            // end-point buttons.
            bool bMove = unit.GetComponent<MovementComp>()?.MoveState == MoveState.Moving;
            // Button 显示逻辑
            {
                long selfUnionId = G.Player.GetMeta<UnionMeta>().UnionID;
                // The selfUnionId > 0 check stops a player without a union from matching a ship
                // whose UnionID is also 0: with both 0 the equality holds but isMyUnion stays
                // false.
                bool isMyUnion = unit.GetComponent<UnionShipComp>()?.UnionID == selfUnionId && selfUnionId > 0;
                SelectComp unitSelectComp = unit.GetComponent<SelectComp>();
                // True when the ship itself is selected (SelectComp present, no point picked);
                // when a point is picked, or SelectComp is absent, the Sea and UnionShipPoint
                // buttons show instead.
                var bSelectAim = unitSelectComp != null && unitSelectComp.selectPos == null;

                Element.SetBtnVisible(UIHUDSelect.SelectType.Sea, !bSelectAim);
                Element.SetBtnVisible(UIHUDSelect.SelectType.TroopPoint, false);
                Element.SetBtnVisible(UIHUDSelect.SelectType.UnionShipPoint, !bSelectAim);
                Element.SetBtnVisible(UIHUDSelect.SelectType.StartPoint, bMove);
                Element.SetBtnVisible(UIHUDSelect.SelectType.AimPoint, bMove);
                
                // Speed-up needs all three: own union, moving, and the ship itself selected; for
                // example an own moving ship with a picked point shows no speed-up.
                Element.SetBtnVisible(UIHUDSelect.SelectType.Speedup, isMyUnion & bMove & bSelectAim);
                Element.SetBtnVisible(UIHUDSelect.SelectType.Recall, false);
                Element.SetBtnVisible(UIHUDSelect.SelectType.Info, false);
            }
        }
        private void OnClickShareBtnBtn()
        {
        }

        private void OnClickTroopPointBtn()
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }

            long unitId = Data.BindUnitID;

            Unit unit = Data.BelongScene?.GetSystem<UnitSystem>()?.GetUnit(unitId);
            if (unit == null)
            {
                return;
            }

            SelectSystem selectSystem = Data.BelongScene?.GetSystem<SelectSystem>();
            // Any current selection of this unit is cleared before it is selected again; the call
            // is null-conditional, so it runs before the null check below.
            selectSystem?.TryCancelSelect(unitId);
           
            if (selectSystem == null)
            {
                return;
            }

            // Selects the unit at its movement destination; the summary passed to UIMapUnitInfo is
            // built inside the callback, so it reflects the unit when the callback runs, not when
            // the button was clicked.
            selectSystem.Select(unitId, true, unit.GetComponent<MovementComp>().Destination, -1, null, () =>
            {
               WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData()
               {
                   dataSource = UIMapUnitInfoData.DataSource.MapUnit,
                   unitData = unit.UnitToUnitSummary()
               });
            });
        }

        private void OnClickSeaBtn()
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }

            long unitId = Data.BindUnitID;
            SelectComp unitSelectComp = Data.BelongScene.GetSystem<UnitSystem>().GetUnit(unitId)?.GetComponent<SelectComp>();
            // The empty property pattern matches only a non-null selectPos, so the handler needs a
            // SelectComp with a picked point.
            if (unitSelectComp is not {selectPos: {}})
            {
                return;
            }
            
            TeleportSystem teleportSystem = Data.BelongScene?.GetSystem<TeleportSystem>();
            // The sea face is picked at the selected point first, and only then is the unit's
            // selection cancelled.
            teleportSystem.PickSeaFace(unitSelectComp.selectPos.Value);
            
            SelectSystem selectSystem = Data.BelongScene?.GetSystem<SelectSystem>();
            selectSystem.TryCancelSelect(unitId);
        }

        private void OnClickEndPointBtn()
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }

            Scene scene = Data.BelongScene;
            if (scene == null)
            {
                return;
            }

            MovementComp movementComp = scene.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID)?.GetComponent<MovementComp>();
            // Needs a moving unit with at least two path points; a path of one point returns
            // without moving the camera.
            if (movementComp?.MoveState != MoveState.Moving || movementComp.Path.Count < 2)
            {
                return;
            }

            var path = movementComp.Path;
            // The index-from-end operator takes the last path point, the route's end.
            Vector3 pt = path[^1];
            
            SelectSystem selectSystem = scene.GetSystem<SelectSystem>();
            if (selectSystem != null)
            {
                // Target is reset to 0 before the camera moves to the point.
                selectSystem.Target = 0;
            }
            scene.GetSystem<WorldCameraSystem>()?.MoveToLookTargetCurHeight(pt);
        }

        private void OnClickReCallBtn()
        {
        }

        private void OnClickStartPointBtn()
        {
            if (Common.IsDestroyed(Data))
            {
                return;
            }

            Scene scene = Data.BelongScene;
            if (scene == null)
            {
                return;
            }

            MovementComp movementComp = scene.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID)?.GetComponent<MovementComp>();
            // The property pattern also rejects a null Path, and Count > 1 matches the two-point
            // rule in OnClickEndPointBtn.
            if (movementComp?.MoveState != MoveState.Moving || movementComp.Path is not {Count: > 1})
            {
                return;
            }
            
            SelectSystem selectSystem = scene.GetSystem<SelectSystem>();
            if (selectSystem != null)
            {
                selectSystem.Target = 0;
            }
            // The first path point is where the route starts.
            var pt = movementComp.Path[0];
            scene.GetSystem<WorldCameraSystem>()?.MoveToLookTargetCurHeight(pt);
        }

        private void OnClickSpeedUpBtn()
        {
        }

        private void OnClickInfoBtn()
        {
        }
    }
}
