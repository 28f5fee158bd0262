/*
 * Runs the button menu shown over a selected troop, or over a picked sea position. OnLoadUnit
 * chooses the follow target: a fixed world position when the unit's select component holds
 * selectPos, otherwise the data's select root. It then refreshes the buttons and listens for
 * movement and battle state changes; OnUnLoadUnit removes those listeners. RefreshUI chooses which
 * buttons are visible from troop state, ownership, movement and whether a position is picked. Each
 * button handler looks up the bound unit again and acts on it: opening windows, moving the camera
 * to a path end, recalling, speeding up, or reselecting at the destination.
 */
using System.Linq;
using alteria;
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Troop;
using GameEvent;
using Logic;
using Map;
using GARBEZO;
using UnityEngine;
using GameCommon.Pool;

namespace UI
{
    public class MapWidgetTroopSelect : MapWidgetBase<UnitBindData, UIHUDSelect>
    {
        public override ShowOrder Order { get; set; } = ShowOrder.High;

        public MapWidgetTroopSelect(HUDMapManager manager): base(manager)
        {
            Element.SetBtnAction(UIHUDSelect.SelectType.Info, OnClickInfoBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Speedup, OnClickSpeedUpBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.StartPoint, OnClickStartPointBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Recall, OnClickReCallBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.AimPoint, OnClickEndPointBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Sea, OnClickSeaBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.TroopPoint, OnClickTroopPointBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Share, OnClickShareBtnBtn);
            Element.SetBtnAction(UIHUDSelect.SelectType.Emoji, OnClickEmojiBtn);
            // Share and UnionShipPoint start hidden, and RefreshUI never sets them, so they stay
            // hidden.
            Element.SetBtnVisible(UIHUDSelect.SelectType.UnionShipPoint, false);
            Element.SetBtnVisible(UIHUDSelect.SelectType.Share, false);
        }

        protected override void OnLoadUnit()
        {
            // A destroyed bind data ends loading before any listener is registered.
            if (Common.IsDestroyed(Data)) { return; }
            var selectComp = Data.BelongScene?.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID)?.GetComponent<SelectComp>();
            // With a picked position the menu sits at a fixed world point: the follow object is
            // cleared and the position stored in mFollowPos instead.
            if(selectComp?.selectPos!=null)
            {
                mFollowUnitObj=null;
                mFollowPos=selectComp.selectPos.Value;
            }
            else 
            {
                Name= "Select_".Append(Data.BindUnitID);
                mFollowUnitObj= Data.SelectRoot;
            }
            RefreshUI();
            //增加监听
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnitMovementUpdate, OnUnitMovementUpdate, this);
            EventMgr.I.RegisterEvent<long, TroopState, TroopState>(TEventType.OnTroopBattleStateChange,
                OnTroopBattleStateChange, this);
        }
        
        protected override void OnUnLoadUnit()
        {
            base.OnUnLoadUnit();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnTroopBattleStateChange(long troopID, TroopState arg2, TroopState arg3)
        {
            if (troopID != Data.BindUnitID)
            {
                return;
            }
            
            RefreshUI();
        }

        private void OnUnitMovementUpdate(long troopID)
        {
            if (troopID != Data.BindUnitID)
            {
                return;
            }
            RefreshUI();
        }

        private void RefreshUI()
        {
            if (Common.IsDestroyed(Data)) { return; }
            var unit = Data.BelongScene?.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID);
            // The menu hides itself unless the bound unit still exists and is a troop, which the
            // button handlers below rely on when reading its troop component.
            if (unit == null || unit.UnitType != Const.CUnitType.TROOP)
            {
                Active = false;
                return;
            }
            
            Active = true;
            
            var time = GameTime.Time;
            var movementComp = unit.GetComponent<MovementComp>();
            var troopComp = unit.GetComponent<TroopComp>();
            var selectComp = unit.GetComponent<SelectComp>();
            bool isSchedule = troopComp.TroopState == TroopState.Marching || troopComp.TroopState == TroopState.Returning 
                                                                          || troopComp.TroopState == TroopState.RallyMarching;
            //正在移动
            bool notInSchedule = (movementComp?.MoveState == Map.MoveState.Moving || (isSchedule && time< troopComp.SoulData.stateEndTime));
            bool isMyTroop = troopComp.PlayerID == G.PlayerID;
            //当前没有海点击地点
            bool hasSeaPoint = !selectComp.selectPos.HasValue;
            // Sea and TroopPoint show only when a position is picked (hasSeaPoint false), while
            // Speedup, Recall and Info need hasSeaPoint true. For example, the player's own troop
            // marching with no picked point shows Speedup, Recall, Info, StartPoint and AimPoint.
            Element.SetBtnVisible(UIHUDSelect.SelectType.Sea, hasSeaPoint == false);
            Element.SetBtnVisible(UIHUDSelect.SelectType.TroopPoint, hasSeaPoint == false);
            Element.SetBtnVisible(UIHUDSelect.SelectType.StartPoint, notInSchedule);
            Element.SetBtnVisible(UIHUDSelect.SelectType.AimPoint, notInSchedule);
            Element.SetBtnVisible(UIHUDSelect.SelectType.Speedup, isMyTroop && notInSchedule && hasSeaPoint == true);
            // Recall is barred while returning or fighting, and a troop stationed in an Expd scene
            // loses both Recall and Info.
            var recallState = troopComp.TroopState != TroopState.Returning &&
                              troopComp.TroopState != TroopState.Fighting &&
                              troopComp.TroopState != TroopState.RallyFighting;
            bool isStation = troopComp.TroopState == TroopState.Station && Data.BelongScene.SceneMode == SceneMode.Expd;
            Element.SetBtnVisible(UIHUDSelect.SelectType.Recall,isMyTroop && recallState && hasSeaPoint && !isStation);
            Element.SetBtnVisible(UIHUDSelect.SelectType.Info, hasSeaPoint && !isStation);
            // Emoji needs the player's own troop, not ghosting, and the chat function unlocked.
            Element.SetBtnVisible(UIHUDSelect.SelectType.Emoji, isMyTroop && !troopComp.IsGhosting && UIHelper.IsUnlock(Const.FunctionType.Chat, false));
        }
        //菜单点击交互
        private void OnClickInfoBtn()
        {
            if (Common.IsDestroyed(Data)) { return; }
            var unit = Data.BelongScene.GetSystem<UnitSystem>().GetUnit(Data.BindUnitID);
            if (unit == null)
            {
                return;
            }

            var troopComp = unit.GetComponent<TroopComp>();
            UIData uiData = new UIMapTroopInfoData()
            {
                showID = Data.BindUnitID,
                showType = troopComp.IsRallyTroop ? TroopInfoShowType.Rally : TroopInfoShowType.Normal,
                sceneHandler = new MapSceneHandle(Data.BelongScene.ID),
            };
            WndMgr.Show<UIMapTroopInfo>(uiData);
        }

        private void OnClickSpeedUpBtn()
        {
            if (Common.IsDestroyed(Data)) { return; }
            TroopUnitHelper.SpeedUpTroop(Data.BelongScene, Data.BindUnitID);
        }

        private void OnClickStartPointBtn()
        {
            if (Common.IsDestroyed(Data)) { return; }
            var scene = Data.BelongScene;
            var movementComp=scene?.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID)?.GetComponent<MovementComp>();
            if (movementComp == null || movementComp.Path.Count < 2)
            {
                //log: 路径为空 或者 已经到达终点 不用处理
                return;
            }
            // The first path point is the start; setting the selection target to 0 clears the
            // selection before the camera moves there.
            Vector3 p = movementComp.Path[0];
            scene.GetSystem<SelectSystem>().Target = 0;
            scene.GetSystem<WorldCameraSystem>()?.MoveToLookTargetWithLod(p, null);
        }

        private void OnClickReCallBtn()
        {
            if (Common.IsDestroyed(Data)) { return; }
            TroopUnitHelper.ReCallTroop(Data.BelongScene, Data.BindUnitID);
        }
    
        private void OnClickEndPointBtn()
        {
            if (Common.IsDestroyed(Data)) { return; }
            var scene = Data.BelongScene;
            var movementComp=scene?.GetSystem<UnitSystem>()?.GetUnit(Data.BindUnitID)?.GetComponent<MovementComp>();
            if(movementComp == null || movementComp.Path.Count < 2)
            {
                //log: 路径为空 或者 已经到达终点 不用处理
                return;
            }

            var len = movementComp.Path.Count;
            // The last path point is the end; with a five-point path, index 4 is used.
            Vector3 p = movementComp.Path[len - 1];
            scene.GetSystem<SelectSystem>().Target = 0;
            scene.GetSystem<WorldCameraSystem>()?.MoveToLookTargetWithLod(p, null);
        }
        
        private void OnClickSeaBtn()
        {
            if (Common.IsDestroyed(Data)) { return; }
            var selectId = Data.BindUnitID;
            var selectPos = Data.BelongScene.GetSystem<UnitSystem>().GetUnit(selectId)?.GetComponent<SelectComp>();
            if (selectPos?.selectPos == null) { return;}
            
            // On a KvK server the picked point opens the tile window for its tile; otherwise the
            // teleport system handles the sea pick. Both branches cancel the selection afterwards.
            if (Data.BelongScene.IsKvkServer)
            {
                ClickKvkSea(selectPos.selectPos.Value);
                Data.BelongScene?.GetSystem<SelectSystem>().TryCancelSelect(selectId);
                return;
            }
            Data.BelongScene?.GetSystem<TeleportSystem>()?.PickSeaFace(selectPos.selectPos.Value);
            Data.BelongScene?.GetSystem<SelectSystem>().TryCancelSelect(selectId); //需要取消select
        }

        private void ClickKvkSea(Vector3 worldPosition)
        {
            var expdSystem = Data.BelongScene?.GetSystem<ExpdSystem>();
            if (expdSystem == null)
            { return; }
            // A point outside any expedition tile does nothing.
            if (!expdSystem.ExpdTileConfig.TryGetTile(worldPosition, out var tile))
            {
                return;
            }
            var mTileID = tile.ID;

            var cameraSytem = Data.BelongScene?.GetSystem<WorldCameraSystem>();
            if (cameraSytem != null)
            {
                // The tile window opens only after the camera finishes moving at its current
                // height; the lambda captures the tile id and position.
                cameraSytem.MoveToLookTargetCurHeight(worldPosition, onFinished: () => ShowTileUI(mTileID, worldPosition));
            }
        }
        
        private void ShowTileUI(int mTileID, Vector3 mPickTileCenterPos)
        {
            UIExpedMapCellData data = new UIExpedMapCellData
            {
                sceneHandle = Data.BelongScene,
                tileID = mTileID,
                pos = mPickTileCenterPos,
                resaon = "TilePicker.ShowTileUI"
            };
            WndMgr.Show<UIExpedMapCell>(data);
        }

        private void OnClickTroopPointBtn()
        {
	        if (Common.IsDestroyed(Data)) { return; }
            var selectId = Data.BindUnitID;
            var unit = Data.BelongScene?.GetSystem<UnitSystem>()?.GetUnit(selectId);
            if (unit == null)
            {
                return;
            }
            var selectSystem = Data.BelongScene?.GetSystem<SelectSystem>();
            // The old selection is cancelled before the null check; the unit is then selected
            // again with its movement destination passed as the position.
            selectSystem?.TryCancelSelect(selectId);
            if (selectSystem == null)
            {
                return;
            }
            var position = unit.GetComponent<MovementComp>().Destination;
            selectSystem.Select(selectId, true, position);
        }

        private void OnClickShareBtnBtn()
        {
        }

        private void OnClickEmojiBtn()
        {
            // The emoji popup receives the bound troop id and scene id.
            UIChatEmoticonsPopData data = new UIChatEmoticonsPopData()
            {
                troopId = Data.BindUnitID,
                sceneId = Data.BelongSceneID
            };
            WndMgr.Show<UIChatEmoticonsPop>(data);
        }
    }
}
