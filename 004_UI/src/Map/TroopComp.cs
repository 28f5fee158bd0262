/*
 * Keeps one map troop's server data (TroopUnitInfo) on the client and turns server notifications
 * into state changes and visuals. The handlers marked MsgHandler write into TroopInfo, and then
 * call UpdateState, UpdateLine, UpdateDisplayVisible or UpdateDisplayMaterial to refresh the
 * troop's animation, march line, model and HUD. When a troop leads a rally, it pushes the same
 * updates to every unit in its MovementComp.FollowUnitIDList and asks member troops to follow it.
 * Battle playback runs from a start notification through attack playback to a finish notification,
 * and then hands the troop back to MovementComp's fake run. Exploration settlement works out
 * gathered resources from elapsed game time, load capacity and efficiency. InitFromData must set
 * TroopInfo before almost any other member is used, because nearly every member reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameCommon.Troop;
using GameEvent;
using Services.Effect;
using GARBEZO;
using static GARBEZO.Common;
using GARBEZO.Google.Protobuf;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace Map
{
    [GameCommon.NameAttribute("TroopComp")]
    public sealed class TroopComp : UnitComp, ITroopComp, IMovementControllerComp, IFollowerComp
    {
        #region 攻击逻辑.

        /// <summary>
        /// Rally troops always count as union targets. A fixed set of target types also always
        /// count, and three types depend on the live state of the target unit. Every other type
        /// returns false.
        /// </summary>
        public bool IsUnionTarget(long oldUnionID)
        {
            if (IsRallyTroop)
            {
                return true;
            }

            switch (TargetType)
            {
                case (int)UnitType.ManorUnionWar:
                case (int)UnitType.ResourceCollectionPoint:
                case (int)UnitType.VigilanceBuilding:
                case (int)UnitType.HolySite:
                case (int)UnitType.HolySiteSlot:
                case (int)UnitType.ThroughTeleport:
                    return true;
                case (int)UnitType.KvkUnionMonster:
                    {
                        Unit targetUnit = GetSystem<UnitSystem>().GetUnit(TargetID);
                        // If the target unit is not found, the null-propagating expression is
                        // null, and comparing it with UnionPlayer gives false.
                        return targetUnit?.OwnerUnitType == (int)UnitType.UnionPlayer;
                    }
                case (int)UnitType.ZombieMonster:
                    {
                        Unit targetUnit = GetSystem<UnitSystem>().GetUnit(TargetID);
                        // The monster counts only when it carries a TroopComp that is itself a
                        // rally troop. A missing unit or component gives false through the == true
                        // comparison.
                        return targetUnit?.GetComponent<TroopComp>()?.IsRallyTroop == true;
                    }
                case (int)UnitType.City:
                    {
                        Unit targetUnit = GetSystem<UnitSystem>().GetUnit(TargetID);
                        // An oldUnionID of 0 means the troop's current union is used. For example,
                        // with oldUnionID 0 and UnionID 42, IsFriendly is asked about union 42.
                        // With oldUnionID 7, union 7 is checked instead.
                        var oldUnionId = oldUnionID == 0 ? UnionID : oldUnionID;
                        return targetUnit?.GetComponent<CityComp>()?.IsFriendly(PlayerID, oldUnionId) == true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Copies only player ID, player name, union ID and union nickname into a new object.
        /// unionName and any other fields keep their defaults.
        /// </summary>
        public static TroopPlayerInfo CopyTroopPlayerInfo(TroopPlayerInfo from)
        {
            return new TroopPlayerInfo
            {
                playerID = from.playerID,
                playerName = from.playerName,
                unionID = from.unionID,
                unionNickName = from.unionNickName,
            };
        }

        /// <summary>
        /// Builds this troop's entry for a union war rally list. For NPC troops, the unit's own ID
        /// and TypeID take the place of the player ID and ship ID. Combat power is computed from
        /// healthy soldiers only, and uses the optional extra attributes and whether this troop is
        /// a rally.
        /// </summary>
        public UnionWarRallyMember GetUnionWarRallyMember(NumericValueDictionary numericData,
            IReadOnlyDictionary<long, long> extraAttrs = null)
        {
            var playerID = IsNpc ? Master.ID : PlayerID;
            var shipID = IsNpc ? Master.TypeID : TroopInfo.TroopInfo.ship.ID;
            var isRally = IsRallyTroop;
            var info = new UnionWarRallyMember
            {
                playerID = playerID,
                troopID = Master.ID,
                power = TroopUtils.CalcSoldierCombatPower(TroopInfo.TroopInfo.soldiers, numericData,
                    NumericEffectType.NONE, extraAttrs, isRally),
                arrivedTs = GetComponent<MovementComp>().GetRealArrivedTime(),
                powerCap = GetComponent<NumericComp>().PowerCap,
                shipID = shipID,
                troopType = TroopInfo.troopType,
            };
            // Healthy and minor-hurt soldier counts are copied entry by entry into the new
            // message, so later changes to TroopInfo do not alter the returned object's maps.
            foreach (var soldier in TroopInfo.TroopInfo.soldiers)
            {
                info.soldiers.Add(soldier.Key, soldier.Value);
            }

            foreach (var soldier in TroopInfo.TroopInfo.minorHurtSoldiers)
            {
                info.minorHurtSoldiers.Add(soldier.Key, soldier.Value);
            }

            // Heroes are added in heroIDs order, each looked up through the heroDatas indexer, so
            // every listed hero ID is expected to have an entry in heroDatas.
            foreach (var heroID in TroopInfo.TroopInfo.heroIDs)
            {
                info.heroes.Add(TroopInfo.TroopInfo.heroDatas[heroID]);
            }

            return info;
        }
        #endregion

        #region 战斗表演.

        /// <summary>
        /// Holds the completion that OnTroopBattleStartNtf prepares. It runs at most once, through
        /// InvokeAttackDefaultCompletedEvent, and OnTroopBattleFinishNtf clears it so the server's
        /// finish data wins.
        /// </summary>
        private Action onAttackDefaultCompletedEvent;
        private EffectIdentifier mSpeedUpEffect;
        private EffectIdentifier mMoveEffect;
        private UnitFightSummary mTargetSummary;

        public void OnStartAttack()
        {
        }

        public void OnUnitBeAttacked(BattleFightInfo fightInfo)
        {
        }


        /// <summary>
        /// Switches the movement into its fake-line state, drops the march line and starts a mutual
        /// attack between this unit and the target. Each side's BattleStateComp gets the other
        /// unit's ID and owner.
        /// </summary>
        public void StartAttackPlay(UnitFightSummary target, Action endEvent = null,
            bool needWaitEndMsg = false)
        {
            Logger.Info(
                $"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  StartAttackPlay  {target.typeID}  {needWaitEndMsg}");
            GetComponent<MovementComp>().SetFakeLineState(true);
            GetSystem<MarchLineSystem>().RemoveLine(Master.ID);
            // The duration argument is -1 when a later server message is expected to end the
            // fight, and 1 otherwise.
            var durationBar = needWaitEndMsg ? -1 : 1;
            GetComponent<BattleStateComp>().Attack(target.unitID, durationBar, endEvent, target.ownerID);
            // The target gets no end callback, so only this troop's callback drives completion.
            // Every lookup in the chain tolerates a missing system, unit or component.
            GetSystem<UnitSystem>()?.GetUnit(target.unitID)?.GetComponent<BattleStateComp>()
                ?.Attack(Master.ID, durationBar, null, Master.OwnerID);
        }

        /// <summary>
        /// Passed as the callback to MovementComp.StartFakeRunAfterReal. When the fake run catches
        /// up, the fake line is switched off and all attacks stop, and then the line and visibility
        /// are worked out again from the current state.
        /// </summary>
        public void OnFakeRunAfterRealComplete()
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID} OnFakeRunAfterRealComplete");
            GetComponent<MovementComp>().SetFakeLineState(false);
            GetComponent<BattleStateComp>().StopAllAttack();

            UpdateLine();
            UpdateDisplayVisible();
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnTroopBattleStartNtf(TroopBattleStartNtf ntf)
        {
            // A start notification without a target is ignored, so no attack playback or follower
            // attack is started.
            if (ntf.target == null)
            {
                return;
            }
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  OnTroopBattleStartNtf  {ntf.target.typeID}");
            // Fight data is built locally, with this unit as attacker. The default completion can
            // then still stop followers even though the server sent no result.
            var battleFightInfo = new BattleFightData { attack = UnitHelper.UnitToUnitFightSummary(Master), hit = ntf.target };
            // If the attack's end callback fires before any finish message, this stored lambda
            // completes the playback without UI tips.
            onAttackDefaultCompletedEvent = () => OnAttackPlayComplete(battleFightInfo, false);
            StartAttackPlay(ntf.target, InvokeAttackDefaultCompletedEvent, true);
            // Rally followers are arranged around the target and play the same attack, also
            // waiting for the end message.
            UpdateFollowAttack(ntf.target, true);
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnTroopBattleFinishNtf(TroopBattleFinishNtf ntf)
        {
            // Clearing the stored completion first means an end callback that fires later finds
            // nothing to run, so the same fight is not completed twice.
            onAttackDefaultCompletedEvent = null;
            OnAttackPlayComplete(ntf.fightData, true);
        }

        //小蛮兵没有播放攻击前的动画完成通知，只有战斗结束消息
        [MsgHandler(MsgScopeType.Map)]
        private void OnTroopBattleStartAndResultInfoNtf(TroopBattleStartAndResultInfoNtf ntf)
        {
            var target = ntf.fightData.hit;
            Logger.Info(
                $"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  TroopBattleStartAndResultInfoNtf {target.typeID} {ntf.delay}");
            // If the attack on this target is still playing, it is removed and completed with the
            // server's data and tips. If it is not playing, the delay flag chooses between a full
            // attack playback and an immediate settlement display.
            if (GetComponent<BattleStateComp>().IsInAttack(target.unitID))
            {
                //还在战斗中
                GetComponent<BattleStateComp>().RemoveAttack(target.unitID);
                OnAttackPlayComplete(ntf.fightData, true);
            }
            else
            {
                if (ntf.delay) //假跑结束，播放击杀信息
                {
                    StartBattlePlay(ntf.fightData, true);
                }
                else
                {
                    TroopUnitHelper.PlayFightSettlement(Master, ntf.fightData);
                }
            }
        }

        /// <summary>
        /// Starts the fake run back to the real position, redraws the line and resets the animation
        /// to the current troop state. A null fightData stops after these steps, so followers are
        /// not stopped and no tips are shown.
        /// </summary>
        private void OnAttackPlayComplete(BattleFightData fightData, bool showUITips)
        {
            StartFakeRunAfterReal();
            UpdateLine();
            UpdateAnimationState(TroopState, false);
            if (fightData == null)
            {
                return;
            }

            // Followers that were attacking the same target are completed too.
            StopFollowAttack(fightData.hit);
            if (showUITips)
            {
                TroopUnitHelper.PlayFightSettlement(Master, fightData);
            }
        }

        /// <summary>
        /// Turns on the fake line before starting the fake run, so OnFakeRunAfterRealComplete can
        /// later switch it off again.
        /// </summary>
        private void StartFakeRunAfterReal(long delay = 0)
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  StartFakeRunAfterReal");
            var movementComp = GetComponent<MovementComp>();
            movementComp.SetFakeLineState(true);
            movementComp.StartFakeRunAfterReal(OnFakeRunAfterRealComplete, delay);
        }

        /// <summary>
        /// Plays an attack that does not wait for an end message, so StartAttackPlay passes
        /// duration 1. When it ends, the captured fightData completes the playback with the given
        /// tip flag.
        /// </summary>
        private void StartBattlePlay(BattleFightData fightData, bool showUITips)
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  StartBattlePlay  {fightData.result}  {fightData.hit.typeID}");
            var result = fightData.result;
            UnitFightSummary target = fightData.hit;
            StartAttackPlay(target, () => OnAttackPlayComplete(fightData, showUITips));
        }

        /// <summary>
        /// Invoking and then clearing means each stored completion runs at most once, however many
        /// times the end callback fires.
        /// </summary>
        private void InvokeAttackDefaultCompletedEvent()
        {
            onAttackDefaultCompletedEvent?.Invoke();
            onAttackDefaultCompletedEvent = null;
        }

        #endregion

        #region 表现逻辑

        /// <summary>
        /// 点击行军线
        /// </summary>
        /// <param name="id"></param>
        /// <param name="arg0"></param>
        /// <param name="eventData"></param>
        private void OnClickMarchLine(long id, GameObject arg0, PointerEventData eventData)
        {
            // Records which unit and scene the clicked line object belongs to. The scene ID is 0
            // when the unit has no scene.
            UnitBindData.GetOrCreate(arg0, id).BelongSceneID = Master.BelongScene?.ID ?? 0;
            var point = eventData.position;
            // The click is turned into a ray from the pressing camera and intersected with the
            // horizontal plane through the origin. If the ray never meets that plane, Raycast
            // returns false and the click does nothing.
            var cameraRay = eventData.pressEventCamera.ScreenPointToRay(point);
            var planePosition = Vector3.zero;
            var plane = new Plane(Vector3.up, Vector3.zero);
            if (plane.Raycast(cameraRay, out var rayDistance))
            {
                planePosition = cameraRay.GetPoint(rayDistance);
                // The camera keeps its height while moving over the hit point, and selection
                // happens only in the callback after the move.
                GetSystem<WorldCameraSystem>()?.MoveToLookTargetCurHeight(planePosition, true, () =>
                {
                    var unit = Master;
                    // The unit may have left the scene or been removed while the camera was
                    // moving, so selection is skipped then.
                    if (unit == null || !unit.IsEntered)
                    {
                        return;
                    }

                    var selectSystem = GetSystem<SelectSystem>();
                    // Cancelling before selecting means a click on an already selected troop
                    // selects it again at the new point.
                    selectSystem?.TryCancelSelect(Master.ID);
                    selectSystem?.Select(Master.ID, planePosition);
                });
            }
        }

        /// <summary>
        /// Keeps the march line's visibility in step with the model's visibility state whenever
        /// DisplayComp reports a change.
        /// </summary>
        private void OnVisibleStateChanged(DisplayVisibleState state)
        {
            GetSystem<MarchLineSystem>()?.SetMarchLineActive(Master.ID, state);
        }

        /// <summary>
        /// Registered only by rally leaders (in OnEnterScene). When one of this rally's member
        /// troops enters the same scene, it starts following the leader.
        /// </summary>
        void OnWaitingUnitEnterScene(long unitID, long sceneId)
        {
            if (unitID == Master.ID)
            {
                return;
            }

            if (sceneId != Master.BelongScene.ID)
            {
                return;
            }

            // playerTroops values are unit IDs. A missing rally info or troop map means no unit is
            // accepted.
            var joinedRallyTroopIDs = TroopInfo.rallyInfo?.playerTroops?.Values;
            if (joinedRallyTroopIDs == null || !joinedRallyTroopIDs.Contains(unitID))
            {
                return;
            }

            var unit = GetSystem<UnitSystem>()?.GetUnit(unitID);
            if (unit == null)
            {
                return;
            }

            // Members are told to follow with -1, the same value used in UpdateRallyFollow.
            unit.GetComponent<MovementComp>()
                .StartFollow(Master.ID, -1);
        }

        /// <summary>
        /// Bomb troops show a tip with the owner's union and player name when clicked, and this
        /// handler is attached only for them.
        /// </summary>
        private void OnClickBombTroop(GameObject arg1, PointerEventData arg2)
        {
            var playerInfo = TroopInfo.playerInfo;
            UI.UIHelper.PopTips(LocalizationMgr.Format("Text_Union_Skill_Ship_Tips",
                UI.UIHelper.GetUnionWithPlayerName(playerInfo.unionNickName, playerInfo.playerName)));
        }

        /// <summary>
        /// Only marching or rally-marching troops can show a move effect. Every hero's skill config
        /// IDs are scanned, and the spell effect of the first skill whose SkillId is in
        /// SuperSpeedUpSkillIds is returned. An empty string means none.
        /// </summary>
        public string GetSuperMoveEffect()
        {
            if (TroopState != TroopState.Marching && TroopState != TroopState.RallyMarching)
            {
                return string.Empty;
            }

            // A null TroopInfo, a null hero map or an empty hero map all give an empty string.
            var heroDatas = TroopInfo?.troopInfo.heroDatas;
            if (heroDatas == null || heroDatas.Count == 0) return string.Empty;

            foreach (var mapHero in heroDatas.Values)
            {
                foreach (var configId in mapHero.skillCfgIDs)
                {
                    var cfg = CHeroSkill.I(configId);
                    if (cfg != null && SkillConst.SuperSpeedUpSkillIds.Contains(cfg.SkillId))
                    {
                        return CHeroSkillInfo.I(cfg.SkillId).SpellEffect;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Decides whether the troop shows a march line, a straight rally line or no line. A troop
        /// that follows another unit never has its own line.
        /// </summary>
        public void UpdateLine()
        {
            var movementComp = GetComponent<MovementComp>();
            if (movementComp != null && movementComp.FollowedUnitID > 0)
            {
                // 有跟随对象，不需要行军线
                GetSystem<MarchLineSystem>().RemoveLine(Master.ID);
                return;
            }

            // Rally troops draw a path line while Marching, RallyMarching or Returning. In any
            // other state they draw the straight rally line only when the rally is Ready, and
            // otherwise leave any existing line unchanged.
            if (IsRallyTroop)
            {
                switch (TroopState)
                {
                    case TroopState.Marching:
                    case TroopState.RallyMarching:
                    case TroopState.Returning:
                        CreateLine();
                        break;
                    default:
                        if (RallyStatus == RallyState.RallyStateReady)
                        {
                            CreateRallyLine();
                        }

                        break;
                }
            }
            else
            {
                // Non-rally troops draw a line while moving. A ghost troop also keeps a line
                // outside Station and Assisance, even when it is not moving. Everything else loses
                // its line.
                if (movementComp.MoveState == MoveState.Moving)
                {
                    CreateLine();
                }
                else if (IsGhosting && TroopState != TroopState.Station && TroopState != TroopState.Assisance)
                {
                    CreateLine();
                }
                else
                {
                    GetSystem<MarchLineSystem>().RemoveLine(Master.ID);
                }
            }
        }

        /// <summary>
        /// Draws the path line from MovementComp.Path, coloured by the owner's relationship to the
        /// local player. Nothing is drawn when the troop's origin sea area does not match the
        /// current one.
        /// </summary>
        private void CreateLine()
        {
            if (!SeaAreaConst.IsMatched(Master.OriginSeaArea, Logic.G.CurSeaArea))
            {
                return;
            }

            // 集结部队如果正在集结中，则不显示行军线
            if (TroopState == TroopState.RallyMarching && !IsRallyTroop)
            {
                return;
            }

            // The switch checks its arms in order. An own troop that is Returning fails the Self
            // guard and falls through to white, while an own troop that is Marching is green.
            // Allies are blue and enemies red, whatever their state.
            var lineColor = UI.UIHelper.GetRelationshipState(TroopInfo.playerInfo.playerID,
                TroopInfo.playerInfo.unionID) switch
            {
                UI.RelationshipState.Self when TroopState != TroopState.Returning => Color.green,
                UI.RelationshipState.Ally => Color.blue,
                UI.RelationshipState.Enemy => Color.red,
                _ => Color.white
            };
            var worldPosArr = GetComponent<MovementComp>().Path;
            // Paths with fewer than two points, or a MoveDuration under 1000, draw nothing, and
            // any existing line is left as it is.
            if (worldPosArr == null || worldPosArr.Count <= 1 || GetComponent<MovementComp>().MoveDuration < 1000)
            {
                Logger.Info("<Movement>CreateLine " + Master.ID + " path is null or count < 2");
                return;
            }

            var worldPos = worldPosArr.ToArray();
            var marchLineSystem = GetSystem<MarchLineSystem>();
            // Removing before creating keeps at most one line per troop ID.
            marchLineSystem?.RemoveLine(Master.ID);
            marchLineSystem?.CreateLine(Master.ID, worldPos, MarchLineType.PlayerTroop,
                lineColor,
                OnClickMarchLine);
            // A ghost troop that is hidden from outside still shows its line, so its route stays
            // visible. Otherwise the line follows the model's visibility state.
            if (GetComponent<DisplayComp>().VisibleState == DisplayVisibleState.EXTERNAL_HIDE && IsGhosting)
            {
                marchLineSystem?.SetMarchLineActive(Master.ID, DisplayVisibleState.SHOW);
            }
            else
            {
                marchLineSystem?.SetMarchLineActive(Master.ID, GetComponent<DisplayComp>().VisibleState);
            }
        }

        /// <summary>
        /// Draws a straight two-point line from the troop's current position to its target, using
        /// the ConvoyTroop line type at width 1.5, and always makes it active. It returns early
        /// only when the sea area does not match and the troop is not a rally troop.
        /// </summary>
        private void CreateRallyLine()
        {
            if (!SeaAreaConst.IsMatched(Master.OriginSeaArea, Logic.G.CurSeaArea) && !IsRallyTroop)
            {
                return;
            }

            Color lineColor = Color.white;
            UI.RelationshipState relationshipState =
                UI.UIHelper.GetRelationshipState(TroopInfo.playerInfo.playerID, TroopInfo.playerInfo.unionID);
            switch (relationshipState)
            {
                case UI.RelationshipState.Self:
                    lineColor = Color.green;
                    break;
                case UI.RelationshipState.Ally:
                    lineColor = Color.blue;
                    break;
                case UI.RelationshipState.Enemy:
                    lineColor = Color.red;
                    break;
                default:
                    lineColor = Color.white;
                    break;
            }

            // The end point falls back to the world origin when no target position is set. It is
            // replaced by the teleport unit's position when expdTpUnitID is set and that unit is
            // found.
            var endPos = TroopInfo.Target.targetPos?.V3 ?? Vector3.zero;
            if (TargetInfo.expdTpUnitID > 0)
            {
                var targetUnit = this.GetSystem<UnitSystem>()?.GetUnit(TargetInfo.expdTpUnitID);
                if (targetUnit != null)
                {
                    endPos = targetUnit.Position;
                }
            }

            Vector3[] worldPos = {Master.Position, endPos};
            MarchLineSystem marchLineSystem = GetSystem<MarchLineSystem>();
            marchLineSystem.RemoveLine(Master.ID);
            marchLineSystem.CreateLine(Master.ID, worldPos, default, default, 1.5f, MarchLineType.ConvoyTroop,
                lineColor);
            marchLineSystem.SetMarchLineActive(Master.ID, true);
        }

        /// <summary>
        /// Works out whether the troop can be selected. That decides whether its model, selection
        /// HUD and current selection stay, and the check then runs again for every follower.
        /// </summary>
        public void UpdateDisplayVisible()
        {
            var displayComp = GetComponent<DisplayComp>();
            var movementComp = GetComponent<MovementComp>();
            if (displayComp != null)
            {
                // 是否显示血条与名称；
                var isUnitCanSelect = IsVisible();
                // A non-rally troop marching into a rally stays unselectable while its movement is
                // in follow standby.
                if (TroopState == TroopState.RallyMarching && !IsRallyTroop)
                {
                    isUnitCanSelect = isUnitCanSelect && !movementComp.InFollowStandBy;
                }

                // A ghost, meaning a troop whose soul is in another scene, is unselectable unless
                // it is the soul itself.
                if (IsGhosting && !IsSoul)
                {
                    isUnitCanSelect = false;
                }

                // 小怪跟随其他单位，被跟随的单位是幽灵状态时候，小怪也不能显示
                if (IsNpc)
                {
                    var component = GetComponent<MovementComp>();
                    if (component != null && component.FollowedUnitID > 0)
                    {
                        var troopComp = GetSystem<UnitSystem>()?.GetUnit(component.FollowedUnitID)?.GetComponent<TroopComp>();
                        if (troopComp != null && troopComp.IsGhosting && !troopComp.IsSoul)
                        {
                            isUnitCanSelect = false;
                        }
                    }
                }

                // A troop in fake movement keeps its model visible even when it cannot be
                // selected, so battle playback stays on screen.
                displayComp.SetVisible(movementComp.IsFake || isUnitCanSelect);

                if (displayComp.BindPointData != null)
                {
                    displayComp.BindPointData.ShowSelectHUD = isUnitCanSelect;
                    if (!isUnitCanSelect)
                    {
                        // A troop that becomes unselectable is dropped from the current selection.
                        GetSystem<SelectSystem>().TryCancelSelect(Master.ID);
                    }
                }
            }

            // Followers are refreshed recursively, so a leader's ghost state reaches NPCs that
            // follow it.
            foreach (var unitId in movementComp.FollowUnitIDList)
            {
                var unit = GetSystem<UnitSystem>()?.GetUnit(unitId);
                var troopComp = unit?.GetComponent<TroopComp>();
                troopComp?.UpdateDisplayVisible();
            }
        }

        /// <summary>
        /// Player troops that are ghosts get the shadow material named here, and all other troops
        /// get their normal material back. Each follower is then updated recursively.
        /// </summary>
        private void UpdateDisplayMaterial()
        {
            DisplayComp displayComp = GetComponent<DisplayComp>();
            if (displayComp != null)
            {
                if (IsGhosting && !IsNpc)
                {
                    displayComp.SetMaterial("DK_TroopCloneShadow");
                }
                else
                {
                    // 还原材质
                    displayComp.RestoreMaterial();
                }
            }

            var movementComp = GetComponent<MovementComp>();
            foreach (var unitId in movementComp.FollowUnitIDList)
            {
                var unit = GetSystem<UnitSystem>()?.GetUnit(unitId);
                var troopComp = unit?.GetComponent<TroopComp>();
                troopComp?.UpdateDisplayMaterial();
            }
        }

        /// <summary>
        /// 显示技能的效果
        /// </summary>
        /// <param name="SkillId"></param>
        public void ShowSkillEffect(int SkillId)
        {
            // The argument is a hero skill config ID. It is resolved to a SkillId, and only skills
            // listed in ReplaceEffectSkillIDS mount their spell effect on the "EffectRoot" point.
            var hero = CHeroSkill.I(SkillId);
            if (CHeroSkillInfo.Instance.ReplaceEffectSkillIDS.Contains(hero.SkillId))
            {
                var heroSkillCfg = CHeroSkillInfo.I(hero.SkillId);

                if (heroSkillCfg != null)
                {
                    GetComponent<DisplayComp>()
                        .CreateMountPointEffect(heroSkillCfg.SpellEffect, "EffectRoot", true);
                }
            }
        }


        /// <summary>
        /// Maps troop state to animation. Every marching state plays Move, Gather plays Work, and
        /// every state not listed, such as Fighting, falls back to Idle.
        /// </summary>
        private void UpdateAnimationState(TroopState troopState, bool isInit)
        {
            var animComp = GetComponent<BattleAnimationComp>();

            UnitAnimationState state = troopState switch
            {
                TroopState.Marching => UnitAnimationState.Move,
                TroopState.Standby => UnitAnimationState.Idle,
                TroopState.RallyMarching => UnitAnimationState.Move,
                TroopState.RallyReady => UnitAnimationState.Idle,
                TroopState.Gather => UnitAnimationState.Work,
                TroopState.Returning => UnitAnimationState.Move,
                _ => UnitAnimationState.Idle
            };

            animComp.SetState(state, isInit);
        }
        #endregion

        #region TroopInfo关联数据

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateTroopSoldiersNtf(UpdateTroopSoldiersNtf ntf)
        {
            // Both soldier maps are replaced rather than merged. For example, {101:50} followed by
            // a notification with {102:30} leaves only {102:30}.
            TroopInfo.troopInfo.soldiers.Clear();
            foreach (var pair in ntf.soldiers)
            {
                TroopInfo.troopInfo.soldiers[pair.Key] = pair.Value;
            }

            TroopInfo.troopInfo.minorHurtSoldiers.Clear();
            foreach (var pair in ntf.minorSoldiers)
            {
                TroopInfo.troopInfo.minorHurtSoldiers[pair.Key] = pair.Value;
            }
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateTroopUnitInfosNtf(UpdateTroopUnitInfosNtf ntf)
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  UpdateTroopUnitInfosNtf  {ntf.battleState} {ntf.targetInfo.unitID}");
            // The target is copied before the state is assigned, so the redraw that a state change
            // triggers already sees the new target.
            UpdateTargetInfoData(ntf.targetInfo);
            TroopState = ntf.battleState;
            // Called explicitly because the TroopState setter does nothing when the state is
            // unchanged, while the target may still have moved.
            UpdateLine();
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateTroopPlayerInfoNtf(UpdateTroopPlayerInfoNtf ntf)
        {
            this.UpdateTroopPlayerInfo(ntf.playerInfo);
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateTroopSoulSceneInfoNtf(UpdateTroopSoulSceneInfoNtf ntf)
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  UpdateTroopSoulSceneInfoNtf  {ntf.sceneID} {ntf.serverID}");
            // The previous soul scene is read before the update, and 0 stands for no soul data.
            // Any change to the scene then plays the teleport effect at the troop's position.
            var suid = TroopInfo.troopInfo.soulData?.sceneID ?? 0;
            UpdateTroopSoulSceneInfo(ntf.serverID, ntf.sceneID);
            // Material and visibility are refreshed after the scene change because IsGhosting
            // compares the soul scene with the unit's scene.
            UpdateDisplayMaterial();
            UpdateDisplayVisible();
            UpdateRallyDataToMember(ntf);
            if (suid != ntf.sceneID)
            {
                var effectSystem = GetSystem<EffectSystem>();
                effectSystem.CreateEffect("DK_Fx_KVK_teleportation", Master.Position, Quaternion.identity,
                    Vector3.one);
            }

            UpdateRallyFollow();
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateTroopStateAndTimeNtf(UpdateTroopStateAndTimeNtf ntf)
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  OnUpdateTroopStateAndTimeNtf  {ntf.troopState} {ntf.stateEndTime} {ntf.stateDuration}");
            // The soul data copy of state, end time, duration and position is kept in step with
            // the server before the state change is applied.
            var soulData = TroopInfo.troopInfo.soulData;
            if (soulData != null)
            {
                soulData.troopState = ntf.troopState;
                soulData.stateEndTime = ntf.stateEndTime;
                soulData.stateDuration = ntf.stateDuration;
                soulData.statePos = ntf.statePos;
            }

            UpdateState(ntf.troopState, false);
            // Returning state is not forwarded, so rally followers do not take on the leader's
            // return.
            if (ntf.troopState != TroopState.Returning)
            {
                UpdateRallyDataToMember(ntf);
            }
        }


        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateUnitRallyStateNtf(UpdateUnitRallyStateNtf ntf)
        {
            // Rally state notifications only matter to rally troops. Visibility and the rally line
            // are both worked out again from the new RallyStatus.
            if (!IsRallyTroop)
            {
                return;
            }
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  UpdateUnitRallyStateNtf {ntf.state}");
            TroopInfo.rallyInfo.rallyState = (RallyState)ntf.state;
            UpdateDisplayVisible();
            UpdateLine();
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateMapHeroDataNtf(alteria.UpdateMapHeroDataNtf ntf)
        {
            var thisMapHeroData = TroopInfo.troopInfo.heroDatas.GetValueOrDefault(ntf.heroId);
            // Updates for heroes that this troop does not carry, and updates flagged None, are
            // ignored.
            if (thisMapHeroData == null || ntf.flag == MapHeroUpdateDataFlag.None)
            {
                return;
            }
            thisMapHeroData.UpdateMapHeroData(ntf.flag, ntf.updateHeroData);
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateTroopExploreNtf(UpdateTroopExploreNtf ntf)
        {
            TroopInfo.exploreInfo = ntf.troopExploreInfo;
            // Settling right after the explore info is replaced means listeners of the update
            // event see the gathered totals and finish time at current rates.
            ExploreSettlement();
            EventMgr.I.FireEvent(TEventType.OnTroopExploreInfoUpdate, Master.ID);
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnMoveSnapshotDataNtf(MoveSnapshotDataNtf ntf)
        {
            if (SoulData == null)
            {
                return;
            }

            // The snapshot list is replaced wholesale, then passed on to rally followers.
            SoulData.moveSnapshotDatas.Clear();
            SoulData.moveSnapshotDatas.AddRange(ntf.moveSnapshotDatas);
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  MoveSnapshotDataNtf {ntf.moveSnapshotDatas.Count}");
            UpdateRallyDataToMember(ntf);
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnDisplayEmotionNtf(DisplayEmotionNtf ntf)
        {
            TroopInfo.emojiInfo = new TroopEmojiInfo
            {
                emojiID = ntf.emotionId,
                endTime = ntf.endTime,
                sceneID = ntf.sceneId
            };

            EventMgr.I.FireEvent(TEventType.OnTroopEmojiInfoUpdate, Master.ID);
        }

        /// <summary>
        /// Copies five fields into the existing Target object. resIndex, resTroopID, expdTpUnitID
        /// and any other fields keep their previous values.
        /// </summary>
        private void UpdateTargetInfoData(TargetInfoData data)
        {
            TargetInfoData targetInfo = TroopInfo.Target;
            targetInfo.unitType = data.unitType;
            targetInfo.typeID = data.typeID;
            targetInfo.unitID = data.unitID;
            targetInfo.ownerID = data.ownerID;
            targetInfo.targetPos = data.targetPos;
        }

        #endregion

        #region 属性相关

        private bool mNeedForceGoToCity;

        public override void Initialize()
        {
            base.Initialize();
            // The TroopState setter passes this flag to UpdateState, so state changes run with
            // update set to true until DisableStateUpdateData is called.
            mStateUpdateData = true;
        }

        public override void InitFromData(UnitInfo unitInfo)
        {
            // TroopInfo keeps the reference taken from the unit info. Null snapshot entries are
            // then removed so later readers of moveSnapshotDatas need not check each element.
            TroopInfo = unitInfo.troopInfo;
            SoulData?.moveSnapshotDatas?.RemoveAll(p => p == null);
            UpdateDisplayVisible();
        }

        public override void EnterScene()
        {
            base.EnterScene();
            // Registers this troop with its target's TroopTargetsComp under the resource slot
            // index, which ExitScene undoes.
            var targetUnit = this.GetSystem<UnitSystem>()?.GetUnit(TargetID);
            targetUnit?.GetComponent<TroopTargetsComp>()?.AddTroopId(Master.ID, ResIndex);
            OnEnterScene();
        }

        public override void ExitScene()
        {
            base.ExitScene();
            var targetUnit = this.GetSystem<UnitSystem>().GetUnit(TargetID);
            if (targetUnit != null && !Master.BelongScene.IsDestroyed)
            {
                // 有可能已经自己已经终止了（targetunit会把所有行军的部队中断）
                targetUnit.GetComponent<TroopTargetsComp>()?.RemoveTroopId(Master.ID, Master.OwnerID, ResIndex);
            }

            OnExitScene();
        }

        private void OnEnterScene()
        {
            Logger.Info(
                $"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  OnEnterScene TroopState:{TroopState} IsRallyTroop:{IsRallyTroop}");
            var display = GetComponent<DisplayComp>();
            // NPC troops get no selection HUD and cannot be selected.
            display.BindPointData.ShowSelectHUD = !IsNpc;
            display.BindPointData.CanSelect = !IsNpc;
            display.ShowHUD(UI.HudTypes.Troop);
            // OnExitScene removes this handler and the bomb click handler again, so every enter
            // must be matched by an exit.
            display.OnVisibleStateChanged += OnVisibleStateChanged;

            if (TroopInfo.troopType == UnitTroopType.Bomb)
            {
                display.OnClick += OnClickBombTroop;
            }

            UpdateDisplayVisible();
            UpdateDisplayMaterial();
            UpdateAnimationState(TroopState, true);
            // Rally leaders listen for members arriving, and non-rally troops that are rally
            // marching announce their own arrival. Whichever side enters the scene second, a
            // member that arrives after its leader ends up following it.
            if (IsRallyTroop)
            {
                EventMgr.I.RegisterEvent<long, long>(TEventType.OnTroopEnterScene, OnWaitingUnitEnterScene, this);
            }
            else if (TroopState == TroopState.RallyMarching)
            {
                EventMgr.I.FireEvent(TEventType.OnTroopEnterScene, Master.ID, Master.BelongScene.ID);
            }
        }

        private void OnExitScene()
        {
            var display = GetComponent<DisplayComp>();
            display.HideHUD();
            display.OnVisibleStateChanged -= OnVisibleStateChanged;
            if (TroopInfo.troopType == UnitTroopType.Bomb)
            {
                display.OnClick -= OnClickBombTroop;
            }

            // Removes every event registration made with this component as owner, including the
            // rally listener.
            EventMgr.I.UnregisterEvent(this);

            // 返航到家园时，方阵的阶梯粒子显示
            if (Vector3.Distance(this.GetComponent<MovementComp>().Destination, Master.Position) < 0.1f &&
                Master.BelongScene.SceneMode == SceneMode.Expd && this.TroopState == TroopState.Returning)
            {
                var effectSystem = GetSystem<EffectSystem>();
                effectSystem.CreateEffect("DK_Fx_KVK_teleportation", Master.Position, Quaternion.identity, Vector3.one);
            }
        }

        /// <summary>
        /// Uses the general march speed unless there is a target whose speed target type is not
        /// None. In that case the type-specific speed from NumericData is used.
        /// </summary>
        public float GetSpeed()
        {
            var targetInfo = TargetInfo;
            var type = targetInfo == null ? TroopTargetType.None : TroopUtils.GetTroopMarchSpdTargetType(targetInfo);
            var numeric = GetComponent<NumericComp>().NumericData;
            return type == TroopTargetType.None ? numeric.TroopMarchSpd : numeric.GetTroopMarchSpdByTargetType((int)type);
        }

        /// <summary>
        /// Reports when the current state ends. Marching states use the real arrival time. A rally
        /// member that is still marching to its rally uses the arrival time of the unit it targets,
        /// or 0 when that unit is missing.
        /// </summary>
        public long StateEndTime
        {
            get
            {
                switch (TroopState)
                {
                    case TroopState.Marching:
                    case TroopState.Returning:
                        return GetComponent<MovementComp>().GetRealArrivedTime();
                    case TroopState.RallyMarching:
                        if (IsRallyTroop)
                        {
                            return GetComponent<MovementComp>().GetRealArrivedTime();
                        }

                        var center = this.GetSystem<UnitSystem>().GetUnit(TroopInfo.TargetUnitId);
                        var centerMovementComp = center?.GetComponent<MovementComp>();
                        return centerMovementComp?.GetRealArrivedTime() ?? 0;
                    case TroopState.Gather:
                        // Settles first so the gather end time reflects resources gathered up to
                        // now.
                        ExploreSettlement();
                        return TroopUtils.GetGatherEndTime(TroopInfo.exploreInfo, GetComponent<NumericComp>().LoadCapacity,
                            GetComponent<NumericComp>().ExploreEfficiencyPct);
                    default: return 0;
                }
            }
        }

        public long StateDuration
        {
            get
            {
                switch (TroopState)
                {
                    case TroopState.Marching:
                    case TroopState.Returning:
                        // Marching and returning durations prefer the server's soul data duration
                        // and fall back to the movement duration.
                        return TroopInfo.troopInfo.soulData?.stateDuration ??
                               GetComponent<MovementComp>().Duration;
                    case TroopState.RallyMarching:
                        if (IsRallyTroop)
                        {
                            return GetComponent<MovementComp>().Duration;
                        }

                        var center = this.GetSystem<UnitSystem>().GetUnit(TroopInfo.TargetUnitId);
                        var centerMovementComp = center?.GetComponent<MovementComp>();
                        return centerMovementComp?.Duration ?? 0;
                    case TroopState.Gather:
                        // Gather duration is the settled end time minus the exploration start
                        // time, and 0 when there is no explore info.
                        if (TroopInfo.exploreInfo == null)
                        {
                            return 0;
                        }

                        ExploreSettlement();
                        return TroopUtils.GetGatherEndTime(TroopInfo.exploreInfo,
                            GetComponent<NumericComp>().LoadCapacity,
                            GetComponent<NumericComp>().ExploreEfficiencyPct) -
                               TroopInfo.exploreInfo.exploreStartTime;
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// Copies a rally leader's soul state and move snapshots into this member troop, then runs
        /// the full state change. It does nothing when this troop has no soul data.
        /// </summary>
        private void UpdateSoulData(TroopSoulData copySoulData)
        {
            var soulData = TroopInfo.troopInfo.soulData;
            if (soulData == null)
            {
                return;
            }

            soulData.troopState = copySoulData.troopState;
            soulData.stateEndTime = copySoulData.stateEndTime;
            soulData.stateDuration = copySoulData.stateDuration;
            soulData.statePos = copySoulData.statePos;

            //复制轨迹数据
            soulData.moveSnapshotDatas.Clear();
            soulData.moveSnapshotDatas.AddRange(copySoulData.moveSnapshotDatas);
            soulData.statePos = copySoulData.statePos;

            UpdateState(copySoulData.troopState, true);
        }

        public long ExploreFinishTime => TroopInfo.exploreInfo?.exploreFinishTime ?? 0;
        /// <summary>
        /// A troop with no explore info counts as finished.
        /// </summary>
        public bool ExploreFinish => TroopInfo.exploreInfo?.finish ?? true;
        /// <summary>
        /// A troop is a rally troop while it has rally info. OnTroopRallyInfoNtf clears that info
        /// on disband, which turns this false.
        /// </summary>
        public bool IsRallyTroop => TroopInfo.rallyInfo != null;

        /// <summary>
        /// Any troop type other than None, for example Bomb, counts as an NPC.
        /// </summary>
        public bool IsNpc => TroopInfo.troopType != UnitTroopType.None;

        /// <summary>
        /// Non-rally troops count as one member.
        /// </summary>
        public int MemberCount => TroopInfo.rallyInfo?.playerTroops.Count ?? 1;

        public HeroRecommendSceneType RecommendSceneType => (HeroRecommendSceneType)TroopInfo.troopInfo.recommendSceneType;

        public NumericEffectType EffectType => (NumericEffectType)TroopInfo.troopInfo.numericEffectType;

        public TroopSoulData SoulData => TroopInfo.troopInfo.soulData;

        public int FirstHeroCfgID => TroopInfo.troopInfo.heroDatas.Values.FirstOrDefault()?.cfgID ?? 0;

        public int ShipSKinId => TroopInfo.troopInfo.ship?.skinId ?? 0;

        public long ReadyEndTs
        {
            get => TroopInfo.rallyInfo?.readyEndTs ?? 0;
            set
            {
                if (TroopInfo.rallyInfo != null)
                {
                    TroopInfo.rallyInfo.readyEndTs = value;
                }
            }
        }

        public RallyState RallyStatus => TroopInfo.rallyInfo?.rallyState ?? RallyState.RallyStateIdle;
        /// <summary>
        /// Counts healthy and minor-hurt soldiers together.
        /// </summary>
        public int SoldierCount => TroopInfo.TroopInfo.soldiers.Values.Sum() + TroopInfo.TroopInfo.minorHurtSoldiers.Values.Sum();

        public int HearthSoldierCount => TroopInfo.TroopInfo.soldiers.Values.Sum();
        public int MinorHurtSoldierCount => TroopInfo.TroopInfo.minorHurtSoldiers.Values.Sum();

        public List<long> RallyTroopIDs => TroopInfo.rallyInfo?.playerTroops.Values.ToList();

        /// <summary>
        /// Free capacity is clamped at 0. For example, capacity 1000 with 700 healthy and 400
        /// minor-hurt soldiers gives -100, which becomes 0.
        /// </summary>
        public int LeftSoldierCapacity =>
            Math.Max((int)(GetComponent<NumericComp>().TroopCapacity - SoldierCount), 0);

        /// <summary>
        /// Only healthy soldiers count here, so the same example of capacity 1000 and 700 healthy
        /// gives room for 300.
        /// </summary>
        public int ReplenishSoldierCapacity =>
            Math.Max((int)(GetComponent<NumericComp>().TroopCapacity -
                           TroopInfo.TroopInfo.soldiers.Values.Sum()), 0);
        public long GetTroopCombatPower(NumericValueDictionary numericData)
        {
            return TroopUtils.CalcSoldierCombatPower(TroopInfo.TroopInfo.soldiers, numericData,
                NumericEffectType.NONE, null, true);
        }

        public long GetSeasonBattleDamageFactor()
        {
            return TroopInfo.troopInfo.battleDamageFactor;
        }

        /// <summary>
        /// Starts from this troop's healthy soldiers and adds the healthy soldiers of each listed
        /// troop, skipping this unit and any unit not found. For example, own {1:10} plus a member
        /// with {1:5, 2:3} gives {1:15, 2:3}.
        /// </summary>
        public Dictionary<int, int> GetTroopSoldiers(IReadOnlyList<long> rallyTroopIDs)
        {
            var soldiers = new Dictionary<int, int>();
            foreach (var pair in TroopInfo.TroopInfo.soldiers)
            {
                soldiers[pair.Key] = pair.Value;
            }

            if (rallyTroopIDs == null)
            {
                return soldiers;
            }

            var unitSystem = GetSystem<UnitSystem>();
            foreach (var unitId in rallyTroopIDs)
            {
                var unit = unitSystem.GetUnit(unitId);
                if (unit != null && unitId != Master.ID)
                {
                    foreach (var pair in unit.GetComponent<TroopComp>().TroopInfo.TroopInfo.soldiers)
                    {
                        soldiers[pair.Key] = soldiers.GetValueOrDefault(pair.Key) + pair.Value;
                    }
                }
            }

            return soldiers;
        }

        // 没有健康的士兵传回0
        public int GetHealthSoldierMaxLevel()
        {
            int maxLevel = 0;
            foreach (var pair in TroopInfo.TroopInfo.soldiers)
            {
                // Soldier IDs without a config are ignored when finding the highest level.
                CSoldierCfg cfg = CSoldier.I(pair.Key);
                if (cfg != null && cfg.Level > maxLevel)
                {
                    maxLevel = cfg.Level;
                }
            }

            return maxLevel;
        }

        public IReadOnlyDictionary<int, int> HealthSoldiers => TroopInfo.TroopInfo.soldiers;
        public IReadOnlyDictionary<int, int> MinorHurtSoldiers => TroopInfo.TroopInfo.minorHurtSoldiers;

        // ReSharper disable once CognitiveComplexity
        public void RemoveSoldiers(IReadOnlyDictionary<int, int> soldiers)
        {
            var allSoldiers = TroopInfo.TroopInfo.soldiers;
            foreach (var pair in soldiers)
            {
                allSoldiers[pair.Key] =
                    allSoldiers.GetValueOrDefault(pair.Key) - pair.Value;
                if (allSoldiers[pair.Key] <= 0)
                {
                    allSoldiers.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// In Expd scenes, a stationed troop is visible only when it is the defending leader of its
        /// target building, and every other troop is visible. Elsewhere, rally troops hide while
        /// Ready and other troops hide while Station, RallyReady or Assisance.
        /// </summary>
        public bool IsVisible()
        {
            if (Master.BelongScene?.SceneMode == SceneMode.Expd)
            {
                if (TroopState == TroopState.Station)
                {
                    return GetSystem<UnitSystem>().GetUnit(TargetID)?.GetComponent<BuildingBattleTroopComp>()
                        ?.DefendLeaderTroopID == Master.ID;
                }

                return true;
            }


            return IsRallyTroop
                ? RallyStatus != RallyState.RallyStateReady
                : TroopState is not (TroopState.Station or TroopState.RallyReady or TroopState.Assisance);
        }

        /// <summary>
        /// 同联盟或同个玩家返回true
        /// </summary>
        /// <param name="playerID"></param>
        /// <param name="unionID"></param>
        /// <returns></returns>
        public bool IsFriendly(long playerID, long unionID)
        {
            // The same player always counts as friendly. The same union counts only when the union
            // ID is nonzero, so two players with no union (0 and 0) are not friendly.
            if (playerID == PlayerID)
            {
                return true;
            }

            if (unionID == UnionID && unionID != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Set only in InitFromData. Most members read it without a null check.
        /// </summary>
        public TroopUnitInfo TroopInfo { get; private set; }

        public UnitTroopType TroopType => TroopInfo.troopType;
        public ShipMapData ShipMapData => TroopInfo.TroopInfo.ship;

        public int ShipSkinID => ShipMapData?.skinId ?? 0;
        public long UnionID => TroopInfo.playerInfo.unionID;
        public long PlayerID => TroopInfo.playerInfo.playerID;
        public string PlayerName => TroopInfo.playerInfo.playerName;
        public string UnionName => TroopInfo.playerInfo.unionName;
        public string UnionNickName => TroopInfo.playerInfo.unionNickName;

        public int MoveEffectId => TroopInfo.TroopInfo.ship?.moveEffectId ?? 0;

        public TroopEmojiInfo EmojiInfo => TroopInfo.emojiInfo;

        /// <summary>
        /// Unlike CopyTroopPlayerInfo, this also copies unionName. Fields are written into the
        /// existing playerInfo object, so other holders of that object see the change.
        /// </summary>
        public void UpdateTroopPlayerInfo(TroopPlayerInfo playerInfo)
        {
            TroopInfo.playerInfo.playerID = playerInfo.playerID;
            TroopInfo.playerInfo.playerName = playerInfo.playerName;
            TroopInfo.playerInfo.unionID = playerInfo.unionID;
            TroopInfo.playerInfo.unionNickName = playerInfo.unionNickName;
            TroopInfo.playerInfo.unionName = playerInfo.unionName;
        }

        public void UpdateTroopSoulSceneInfo(int serverID, long sceneID,
            bool updateServer = true, bool updateClient = true, bool updateLocalServer = true)
        {
            // Destroyed units and troops without soul data ignore the scene update.
            if (Master.IsDestroyed)
            {
                return;
            }

            if (SoulData == null)
            {
                return;
            }

            SoulData.serverID = serverID;
            SoulData.sceneID = sceneID;
        }

        public void UpdateMoveSnapshotDataNtf(List<MoveSnapshotData> snapshotDatas,
            alteria.TargetInfoData targetInfoData = null,
            bool updateServer = true, bool updateClient = true)
        {
            if (Master.IsDestroyed)
            {
                return;
            }

            if (SoulData == null)
            {
                return;
            }

            // Replaces the snapshot list wholesale, and does nothing for destroyed units or troops
            // without soul data.
            SoulData.moveSnapshotDatas.Clear();
            SoulData.moveSnapshotDatas.AddRange(snapshotDatas);
        }

        public string ShowMailName
        {
            get
            {
                if (TroopInfo.playerInfo == null)
                {
                    return string.Empty;
                }

                // A troop without a union nickname shows as "[Player1]", and one with a nickname
                // shows as "[ABC][Player1]".
                if (string.IsNullOrEmpty(TroopInfo.playerInfo.unionNickName))
                {
                    return "[" + TroopInfo.playerInfo.playerName + "]";
                }

                return "[" + TroopInfo.playerInfo.unionNickName + "]" + "[" +
                       TroopInfo.playerInfo.playerName + "]";
            }
        }

        public string ShowServerMailName
        {
            get
            {
                if (TroopInfo.playerInfo == null)
                {
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(TroopInfo.playerInfo.unionNickName))
                {
                    // Same format as ShowMailName, prefixed with the server name from
                    // Master.ServerID and a space.
                    return Utils.M.GetServerName(Master.ServerID) + " " + "[" + TroopInfo.playerInfo.playerName + "]";
                }

                return Utils.M.GetServerName(Master.ServerID) + " " + "[" + TroopInfo.playerInfo.unionNickName + "]" + "[" +
                       TroopInfo.playerInfo.playerName + "]";
            }
        }

        public string ShowUnionName
        {
            get
            {
                if (TroopInfo.playerInfo == null)
                {
                    return string.Empty;
                }

                // Empty when the player has no union nickname. Otherwise it shows the nickname and
                // the full union name, each in brackets.
                if (string.IsNullOrEmpty(TroopInfo.playerInfo.unionNickName))
                {
                    return string.Empty;
                }

                return "[" + TroopInfo.playerInfo.unionNickName + "]" + "[" + TroopInfo.playerInfo.unionName + "]";
            }
        }

        public void RefreshRallyTroopCombatPower()
        {
            _ = IsRallyTroop;
        }

        private bool NeedObstacle(int unitType)
        {
            // True for every unit type except UnionPlayer and ZombieMonster.
            return unitType is not (int)UnitType.UnionPlayer and not (int)UnitType.ZombieMonster;
        }

        public TargetInfoData TargetInfo => TroopInfo.Target;
        public int TargetType => TroopInfo.TargetUnitType;

        public int TargetTypeID => TroopInfo.TargetTypeId;

        public int ResIndex => TroopInfo.Target.resIndex;

        public long ResTroopID => TroopInfo.Target.resTroopID;

        private TroopPlayerInfo PlayerInfo => TroopInfo.playerInfo;

        public long TargetID
        {
            get => TroopInfo.TargetUnitId;
            set
            {
                var old = TroopInfo.TargetUnitId;
                // Setting the same ID again does nothing.
                if (TroopInfo.TargetUnitId == value)
                {
                    return;
                }

                old = TroopInfo.TargetUnitId;
                TroopInfo.TargetUnitId = value;
            }
        }

        public long StartTime => TroopInfo.troopInfo.startTime;

        /// <summary>
        /// A troop is a ghost when its soul data points at a scene other than the one holding this
        /// unit. For example, soul scene 5 while in scene 3 is a ghost, and a troop without soul
        /// data never is.
        /// </summary>
        public bool IsGhosting => SoulData is not null && SoulData.sceneID != Master.BelongScene.ID;

        public bool IsSoul => TroopInfo.isSoul;

        /// <summary>
        /// Settles once with the previous efficiency and then again with the value the NumericComp
        /// currently reports. Both calls use the same load capacity, and afterwards listeners are
        /// told through OnExploreEfficiencyChanged.
        /// </summary>
        public void OnExploreEfficiencyChanged(long oldValue, long newValue)
        {
            // Both settlements use the same load capacity. The elapsed period is first closed at
            // the old rate, so only time after this point is gathered at the new rate.
            var loadCapacity = GetComponent<NumericComp>().LoadCapacity;
            // The old raw value goes through NumericUtils.GetFloat to match the float form of
            // ExploreEfficiencyPct.
            var exploreEfficiencyPct = NumericUtils.GetFloat(oldValue);
            ExploreSettlement(loadCapacity, exploreEfficiencyPct);
            var exploreEfficiencyPct2 = GetComponent<NumericComp>().ExploreEfficiencyPct;
            ExploreSettlement(loadCapacity, exploreEfficiencyPct2);
            EventMgr.I.FireEvent(TEventType.OnExploreEfficiencyChanged, Master.ID);
        }

        public void OnExploreNumUpCoefficientChanged()
        {
            var exploreNumUpCoefficient = GetComponent<NumericComp>().NumericData.ExploreNumUpCoefficient;
            var exploreInfo = TroopInfo.exploreInfo;
            // The coefficient is only ever raised. A lower value leaves the stored coefficient in
            // place, as does a missing explore info.
            if (exploreInfo == null || exploreInfo.exploreNumUpCoefficient > exploreNumUpCoefficient) //增益比例降低
            {
                return;
            }

            exploreInfo.exploreNumUpCoefficient = exploreNumUpCoefficient;
            Logger.InfoFormat("OnExploreNumUpCoefficientChanged: {0}", exploreNumUpCoefficient);
        }

        //加载上限改变
        public void OnLoadCapacityChanged(long oldValue, long newValue)
        {
            // Settles first with the old capacity and then with the new one, so the finish time
            // and reward cap are worked out again under the new limit.
            var exploreEfficiencyPct = GetComponent<NumericComp>().ExploreEfficiencyPct;
            ExploreSettlement(oldValue, exploreEfficiencyPct);
            ExploreSettlement(newValue, exploreEfficiencyPct);
        }

        public void ExploreSettlement(bool needSend = false)
        {
            // Uses the current capacity and efficiency from NumericComp.
            var loadCapacity = GetComponent<NumericComp>().LoadCapacity;
            var exploreEfficiencyPct = GetComponent<NumericComp>().ExploreEfficiencyPct;
            ExploreSettlement(loadCapacity, exploreEfficiencyPct);
        }

        /// <summary>
        /// Turns the bonus coefficient into reward amounts. Finishing multiplies by 1 +
        /// coefficient, rounding the bonus up, and returning to the city divides by it, rounding
        /// down. With coefficient 0.5, 100 becomes 150 on finish, and 150 becomes 100 on return.
        /// </summary>
        public void SetExploreFinish(bool finish)
        {
            if (TroopInfo.exploreInfo == null)
            {
                return;
            }

            var exploreInfo = TroopInfo.exploreInfo;
            exploreInfo.finish = finish;
            //无增益，直接结束
            if (exploreInfo.exploreNumUpCoefficient <= 0)
            {
                return;
            }

            if (finish) //处理结算后的增加增益后数据
            {
                // Iterating over a ToList copy allows the dictionary to be written inside the
                // loop.
                foreach (var kv in exploreInfo.exploreRewards.ToList())
                {
                    exploreInfo.exploreRewards[kv.Key] = kv.Value +
                                                         (long)Math.Ceiling(kv.Value *
                                                                  exploreInfo.exploreNumUpCoefficient);
                }
            }
            else //回城，剔除增益提升的部分（向下取整）
            {
                var coefficient = 1f / (1 + exploreInfo.exploreNumUpCoefficient);
                foreach (var kv in exploreInfo.exploreRewards.ToList())
                {
                    exploreInfo.exploreRewards[kv.Key] = (long)(kv.Value * coefficient);
                }
            }
        }

        /// <summary>
        /// For each gathered resource, the amount that can be lost is the stored amount times
        /// ExploreWarResourceLossPer, truncated and capped by what the attacker's load capacity can
        /// carry. Zero results are left out. For example, 1000 stored with a factor of 0.3 gives
        /// 300, which a cap of 250 lowers to 250.
        /// </summary>
        public Dictionary<int, long> GetExploreCanLoseRes(long attackerLoadCapacity)
        {
            var exploreInfo = TroopInfo?.exploreInfo;
            var loseRes = new Dictionary<int, long>();
            if (exploreInfo == null)
            {
                return loseRes;
            }

            var maxGatherNum = TroopUtils.GetMaxGatherNum(attackerLoadCapacity, exploreInfo.gatheringCfgID);
            foreach (var kv in exploreInfo.exploreRewards)
            {
                var num = Math.Min((int)(kv.Value * CConstCfg.Instance.ExploreWarResourceLossPer), maxGatherNum);
                if (num > 0)
                {
                    loseRes[kv.Key] = num;
                }
            }

            return loseRes;
        }

        /// <summary>
        /// Subtracts each lost amount, floors the result at 0 and removes emptied entries.
        /// Resources not in the explore rewards are added and then removed, so they leave no entry.
        /// </summary>
        public void ReduceExploreRes(Dictionary<int, long> loseRes)
        {
            var exploreInfo = TroopInfo?.exploreInfo;
            if (exploreInfo == null)
            {
                return;
            }

            foreach (var kv in loseRes)
            {
                var curNum = exploreInfo.exploreRewards.GetValueOrDefault(kv.Key);
                exploreInfo.exploreRewards[kv.Key] = Math.Max(0, curNum - kv.Value);
                if (exploreInfo.exploreRewards[kv.Key] <= 0)
                {
                    exploreInfo.exploreRewards.Remove(kv.Key);
                }
            }
        }

        /// <summary>
        /// Advances gathering on an Adamant resource block up to the current game time. Other
        /// target types, a missing explore info and finished exploration are all skipped.
        /// </summary>
        private void ExploreSettlement(long loadCapacity, float exploreEfficiencyPct)
        {
            if (TargetType != (int)UnitType.ResourceAdamantBlock)
            {
                return;
            }

            var exploreInfo = TroopInfo?.exploreInfo;
            if (exploreInfo == null)
            {
                return;
            }

            if (exploreInfo.finish)
            {
                return;
            }

            var gathering = CGathering.I(exploreInfo.gatheringCfgID);
            if (gathering != null)
            {
                // exploreSpd is the time needed per gathered unit, and it is kept at least 1 so
                // the division below cannot be by zero. For example, Efficiency 100 at efficiency
                // 2.0 gives 50 time units per item.
                var exploreSpd = (long)(gathering.Efficiency / exploreEfficiencyPct);
                exploreSpd = Math.Max(1, exploreSpd);
                var exploreCanGatherNum = TroopUtils.GetMaxGatherNum(loadCapacity, exploreInfo.gatheringCfgID);
                // Only whole units are counted. With speed 50 and 130 time units elapsed, 2 units
                // are gathered.
                var exploreNum = (GameCommon.GameTime.Time - exploreInfo.exploreSettleTime) / exploreSpd;
                var curNum = exploreInfo.exploreRewards.GetValueOrDefault(gathering.TargetItem);
                // Writing the current value back ensures the target item has an entry, even when
                // it is 0.
                exploreInfo.exploreRewards[gathering.TargetItem] = curNum;
                var totalNum = exploreNum + curNum;
                var oldFinishTime = exploreInfo.exploreFinishTime;
                // Below the cap, the settle time moves on only by the time the whole units
                // consumed, so in the example 100 of the 130 is used and 30 carries over to the
                // next settlement. The finish time is then the remaining units times the speed:
                // with 12 of 100 gathered, that is the settle time plus 4400.
                if (totalNum < exploreCanGatherNum)
                {
                    exploreInfo.exploreSettleTime += exploreNum * exploreSpd;
                    exploreInfo.exploreRewards[gathering.TargetItem] = totalNum;
                    exploreInfo.exploreFinishTime =
                        exploreInfo.exploreSettleTime + (exploreCanGatherNum - totalNum) * exploreSpd;
                }
                else
                {
                    // At or over the cap, the reward is set to the cap. The settle time moves to
                    // the moment the cap was reached, and the finish time is that same moment.
                    var tmpNum = exploreCanGatherNum - curNum;
                    exploreInfo.exploreSettleTime += tmpNum * exploreSpd;
                    exploreInfo.exploreRewards[gathering.TargetItem] = exploreCanGatherNum;
                    exploreInfo.exploreFinishTime = exploreInfo.exploreSettleTime;
                }

                // When the finish time changes, the target resource point's ExploreComp is told
                // about it for this troop's resource slot.
                if (oldFinishTime != exploreInfo.exploreFinishTime) //采集结果发生变化，更新资源点信息
                {
                    this.GetSystem<UnitSystem>().GetUnit(TargetID)?.GetComponent<ExploreComp>()
                        ?.UpdateExploreFinishTime(Master.ID, ResIndex, exploreInfo.exploreFinishTime);
                }
            }
            else
            {
                Logger.ErrorFormat("not find explore config，unitID:{0} UnitType:{1} UnitConfigID{2} PlayerID{3}",
                    Master.ID, Master.UnitType, Master.UnitConfig?.ID, PlayerID);
            }
        }

        #endregion

        #region Troop 领头队友交互，

        /// <summary>
        /// Makes every other member of the rally stop following. It does nothing for non-rally
        /// troops or a rally with a single member.
        /// </summary>
        public void CancelRallyFollow()
        {
            if (!IsRallyTroop || MemberCount <= 1)
            {
                return;
            }

            var joinedRallyTroopIDs = TroopInfo.rallyInfo.playerTroops;
            var unitSystem = this.GetSystem<UnitSystem>();
            foreach (var kv in joinedRallyTroopIDs)
            {
                if (kv.Value != Master.ID)
                {
                    var unit = unitSystem.GetUnit(kv.Value);
                    unit?.GetComponent<MovementComp>()?.StopFollow();
                }
            }
        }

        /// <summary>
        /// Makes every member troop found in the scene follow this leader. Returning, disbanded and
        /// single-member rallies are skipped.
        /// </summary>
        public void UpdateRallyFollow()
        {
            if (!IsRallyTroop || MemberCount <= 1 || TroopState == TroopState.Returning || 
                RallyStatus == RallyState.RallyStateDisbanded)
            {
                return;
            }

            var joinedRallyTroopIDs = TroopInfo.rallyInfo.playerTroops;
            var unitSystem = this.GetSystem<UnitSystem>();
            foreach (var kv in joinedRallyTroopIDs)
            {
                if (kv.Value != Master.ID)
                {
                    var unit = unitSystem.GetUnit(kv.Value);
                    if (unit != null)
                    {
                        if (TroopState == TroopState.Returning)
                        {
                            unit.GetComponent<MovementComp>()?.StopFollow();
                        }
                        else
                        {
                            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  StartFollow   FollowUnit:{unit.ID} FollowTroopState:{unit.GetComponent<TroopComp>().TroopState}");
                            unit.GetComponent<MovementComp>()?.StartFollow(Master.ID, -1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places followers around a centre at the leader's position, facing targetPos. Follower i
        /// uses slot i + 2 out of the follower count, and positions are assigned directly, so
        /// followers jump into place.
        /// </summary>
        private void UpdateRoundPosition(Vector3 targetPos)
        {
            var followList = GetComponent<MovementComp>().FollowUnitIDList;
            if (followList.Count <= 0)
            {
                return;
            }

            Vector3 centerPos = Master.Position;
            int count = followList.Count;
            for (int i = 0; i < count; i++)
            {
                Unit member = GetSystem<UnitSystem>().GetUnit(followList[i]);
                if (member != null)
                {
                    var newPos = member.GetComponent<MovementComp>()
                        .GetRoundPosWithIndex(i + 2, targetPos, centerPos, count);
                    member.Position = newPos;
                }
            }
        }

        public void OnFollowStop(int reason)
        {
        }

        public void OnBeFollowed(long unitId)
        {
            // Runs when a unit starts following, so NPC followers take on this troop's current
            // state.
            UpdateTroopStateToFollow();
        }

        private void UpdateTroopStateToFollow()
        {
            var followList = GetComponent<MovementComp>().FollowUnitIDList;
            foreach (var unitId in followList)
            {
                var unit = GetSystem<UnitSystem>().GetUnit(unitId);
                if (unit != null)
                {
                    var troopComp = unit.GetComponent<TroopComp>();
                    if (troopComp is {IsNpc: true})
                    {
                        // SetTroopState writes the state field directly, so NPC followers skip the
                        // side effects that UpdateState would trigger.
                        troopComp?.SetTroopState(TroopState);
                    }
                }
            }
        }

        /// <summary>
        /// Arranges followers around the attacked unit and starts the same attack on each one, with
        /// no completion callback of their own. Nothing happens when there are no followers or the
        /// target is not found.
        /// </summary>
        private void UpdateFollowAttack(UnitFightSummary target, bool needWaitEndMsg = false)
        {
            var followList = GetComponent<MovementComp>().FollowUnitIDList;
            if (followList.Count <= 0)
            {
                return;
            }

            var hitUnit = GetSystem<UnitSystem>().GetUnit(target.unitID);
            if (hitUnit == null)
            {
                return;
            }

            UpdateRoundPosition(hitUnit.Position);

            foreach (var rallyId in followList)
            {
                if (rallyId != Master.ID)
                {
                    GetSystem<UnitSystem>().GetUnit(rallyId).GetComponent<TroopComp>()
                        .StartAttackPlay(target, null, needWaitEndMsg);
                }
            }
        }

        /// <summary>
        /// Completes attack playback on each follower without tips, using fight data with this
        /// troop as attacker. Followers that are not found are skipped.
        /// </summary>
        private void StopFollowAttack(UnitFightSummary target)
        {
            var followList = GetComponent<MovementComp>().FollowUnitIDList;
            if (followList.Count <= 0)
            {
                return;
            }

            var hitUnit = GetSystem<UnitSystem>().GetUnit(target.unitID);
            if (hitUnit == null)
            {
                return;
            }

            foreach (var rallyId in followList)
            {
                if (rallyId != Master.ID)
                {
                    var unit = GetSystem<UnitSystem>().GetUnit(rallyId);
                    var fightInfo = new BattleFightData
                    {
                        attack = UnitHelper.UnitToUnitFightSummary(Master),
                        hit = target
                    };
                    if (unit == null)
                    {
                        continue;
                    }

                    unit.GetComponent<TroopComp>().OnAttackPlayComplete(fightInfo, false);
                }
            }
        }

        [MsgHandler(MsgScopeType.Map)]
        private void OnTroopRallyInfoNtf(TroopRallyInfoNtf ntf)
        {
            // Only troops that already have rally info accept rally updates.
            if (!IsRallyTroop)
            {
                return;
            }

            TroopInfo.rallyInfo = ntf.rallyInfo;
            // Visibility is refreshed before the disband check, using the new rally state.
            UpdateDisplayVisible();
            // On disband, followers are released and the rally info is dropped, which makes
            // IsRallyTroop false, so the soul data copy below is skipped.
            if (ntf.rallyInfo?.rallyState == RallyState.RallyStateDisbanded)
            {
                CancelRallyFollow();
                TroopInfo.rallyInfo = null;
            }

            if (ntf.rallyInfo != null)
            {
                Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  TroopRallyInfoNtf TroopState:{TroopState}");
                var soulData = SoulData;
                if (IsRallyTroop)
                {
                    // While the rally is fighting or marching, each member troop gets the leader's
                    // soul data, so its state and route match the leader's.
                    if (TroopState == TroopState.RallyFighting || TroopState == TroopState.RallyMarching)
                    {
                        var unitSystem = this.GetSystem<UnitSystem>();
                        foreach (var kv in ntf.rallyInfo.playerTroops)
                        {
                            if (kv.Value != Master.ID)
                            {
                                var troopComp = unitSystem.GetUnit(kv.Value)?.GetComponent<TroopComp>();
                                if (troopComp == null)
                                {
                                    continue;
                                }

                                troopComp.UpdateSoulData(soulData);
                            }
                        }
                    }
                }

                UpdateRallyFollow();
            }
        }

        /// <summary>
        /// Runs on a member troop with its leader's notification. The state is written directly,
        /// without UpdateState, and then visibility is refreshed.
        /// </summary>
        public void UpdateRallyMemberTroopStateAndTimeNtf(UpdateTroopStateAndTimeNtf ntf,
            bool sendToGame = false, bool SendToAOI = false)
        {
            // Map可以看到所有聚集的部队；
            var soulData = SoulData;
            if (soulData == null)
            {
                return;
            }

            soulData.stateEndTime = ntf.stateEndTime;
            soulData.stateDuration = ntf.stateDuration;
            soulData.statePos = ntf.statePos;
            soulData.troopState = ntf.troopState;
            SetTroopState(ntf.troopState);
            UpdateDisplayVisible();
        }

        /// <summary>
        /// Applies the leader's soul scene. Material and visibility are refreshed because ghost
        /// status depends on that scene.
        /// </summary>
        public void UpdateRallyMemberSceneInfoNtf(UpdateTroopSoulSceneInfoNtf ntf,
            bool sendToGame = false, bool SendToAOI = false)
        {
            // Map可以看到所有聚集的部队；
            var soulData = SoulData;
            if (soulData == null)
            {
                return;
            }

            soulData.sceneID = ntf.sceneID;
            soulData.serverID = ntf.serverID;
            UpdateDisplayMaterial();
            UpdateDisplayVisible();
        }

        /// <summary>
        /// Replaces the member's snapshots with the leader's and refreshes material and visibility.
        /// </summary>
        public void UpdateRallyMemberMoveSnapshotDataNtf
            (MoveSnapshotDataNtf ntf, bool sendToGame = false, bool SendToAOI = false)
        {
            // Map可以看到所有聚集的部队；
            var soulData = SoulData;
            if (soulData == null)
            {
                return;
            }

            soulData.moveSnapshotDatas.Clear();
            soulData.moveSnapshotDatas.AddRange(ntf.moveSnapshotDatas);
            UpdateDisplayMaterial();
            UpdateDisplayVisible();
        }

        /// <summary>
        /// Dispatches a forwarded notification by its concrete type. Message types other than these
        /// three are ignored.
        /// </summary>
        private void UpdateRallyMemberNtf(IMessage ntf, bool sendToGame = false, bool sendToAoi = false)
        {
            // Map可以看到所有聚集的部队；
            switch (ntf)
            {
                case UpdateTroopStateAndTimeNtf stateNtf:
                    UpdateRallyMemberTroopStateAndTimeNtf(stateNtf, sendToGame, sendToAoi);
                    break;
                case UpdateTroopSoulSceneInfoNtf sceneNtf:
                    UpdateRallyMemberSceneInfoNtf(sceneNtf, sendToGame, sendToAoi);
                    break;
                case MoveSnapshotDataNtf snapshotNtf:
                    UpdateRallyMemberMoveSnapshotDataNtf(snapshotNtf, sendToGame, sendToAoi);
                    break;
            }
        }

        /// <summary>
        /// Forwards a notification to every follower that is a non-NPC troop, skipping this unit
        /// itself.
        /// </summary>
        private void UpdateRallyDataToMember(IMessage ntf, bool sendToGame = false, bool sendToAoi = false)
        {
            var followList = GetComponent<MovementComp>().FollowUnitIDList;
            var unitSystem = this.GetSystem<UnitSystem>();
            foreach (var unitId in followList)
            {
                if (unitId != Master.ID)
                {
                    var troopComp = unitSystem.GetUnit(unitId)?.GetComponent<TroopComp>();
                    if (troopComp is {IsNpc: false})
                    {
                        troopComp.UpdateRallyMemberNtf(ntf, sendToGame, sendToAoi);
                    }
                }
            }
        }

        #endregion

        #region 行军状态

        /// <summary>
        /// Passed by the TroopState setter as UpdateState's update argument. It starts true in
        /// Initialize and is switched by the two methods below.
        /// </summary>
        private bool mStateUpdateData;

        private void DisableStateUpdateData()
        {
            mStateUpdateData = false;
        }

        private void EnableStateUpdateData()
        {
            mStateUpdateData = true;
        }

        public TroopState TroopState
        {
            // Reads Standby when TroopInfo is not set yet.
            get => TroopInfo?.battleState ?? TroopState.Standby;
            set
            {
                // Assigning the current state again does nothing, so there is no redraw and no
                // follower update.
                if (TroopInfo == null || TroopInfo.battleState == value)
                {
                    return;
                }

                UpdateState(value, mStateUpdateData);
                // After the state change, rally followers are made to follow this troop again.
                UpdateRallyFollow();
            }
        }


        private void SetTroopState(TroopState troopState)
        {
            TroopInfo.battleState = troopState;
        }

        /// <summary>
        /// Applies a state change in a fixed order. The new state is stored first, so the exit
        /// steps and later refreshes already see it. Leaving a fight stops all attacks, and leaving
        /// rally marching or starting to return stops following.
        /// </summary>
        public void UpdateState(TroopState troopState, bool update = true)
        {
            var oldState = TroopInfo.battleState;
            if (oldState == troopState)
            {
                return;
            }

            TroopInfo.battleState = troopState;
            switch (oldState)
            {
                case TroopState.Fighting:
                case TroopState.RallyFighting:
                    ExitFightState();
                    break;
                case TroopState.RallyMarching:
                    ExitRallyMarching();
                    break;
            }

            if (troopState == TroopState.Returning)
            {
                ExitRallyMarching();
            }

            // Listeners get the old and new state, and both are read after the write.
            EventMgr.I.FireEvent(TEventType.OnTroopBattleStateChange, Master.ID, oldState, TroopInfo.battleState);
            // The animation is not changed while movement is fake, so battle playback keeps its
            // animation.
            if (!this.GetComponent<MovementComp>().IsFake)
            {
                UpdateAnimationState(troopState, false);
            }


            UpdateDisplayVisible();
            UpdateLine();
            UpdateTroopStateToFollow();
        }

        public void OnMoveStateChange(MoveData moveData, MoveState last, MoveState moveState)
        {
            // Passes move state changes on as a troop event with the previous and new move state.
            EventMgr.I.FireEvent(TEventType.OnTroopMoveStateChange, Master.ID, last, moveState);
        }

        private void ExitFightState()
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  StopAllAttack   TroopState:{TroopState}");
            GetComponent<BattleStateComp>().StopAllAttack();
        }

        private void ExitRallyMarching()
        {
            Logger.Info($"<TroopUpdate>{Master.ID}:{Master.BelongScene.ID}  ExitRallyMarching   TroopState:{TroopState}");
            GetComponent<MovementComp>().StopFollow();
        }

        /// <summary>
        /// Returns false with 0 when there is no soul data. Otherwise it gives the soul data's
        /// state end time.
        /// </summary>
        public bool GetArrivedTime(out long arriveTime)
        {
            arriveTime = 0;
            var soulData = SoulData;
            if (soulData == null)
            {
                return false;
            }

            arriveTime = soulData.stateEndTime;
            return true;
        }

        #endregion
    }
}
