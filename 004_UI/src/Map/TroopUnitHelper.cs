/*
 * Static helpers for troop actions on the map: measuring path length, choosing a march start
 * point, showing battle result tips and HUD markers, and opening the speed-up, recall and
 * queue-unlock prompts. Most methods read player state through G.Player metas and check the troop
 * or unit state. They then either return early or open a confirm box or item-use panel whose
 * callback sends a request. The PlayFightSettlement overloads route a result to the private win or
 * lose HUD builders. PlayTroopSettlementTips routes to a text tip, looking up player and union
 * names asynchronously.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;
using LocalizationMgr = GARBEZO.Localization.LocalizationMgr;
using UnitType = alteria.UnitType;

namespace Map
{
    public class TroopUnitHelper
    {
        /// <summary>
        /// Sums the straight-line distances between consecutive points. With zero or one point the
        /// loop never runs and 0 is returned. Example: (0,0,0), (3,0,0), (3,4,0) gives 3 + 4 = 7.
        /// </summary>
        public static float CalculatePointSetLength(IReadOnlyList<Vector3> points)
        {
            float totalLength = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                totalLength += Vector3.Distance(points[i], points[i + 1]);
            }

            return totalLength;
        }

        /// <summary>
        /// 获取行军距离城市最近的出发点Unit.ID
        /// </summary>
        public static long GetNearestExpdTpUnitID(long sceneID)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // A zero ID means no union start point is set, so the scene ID is returned as the
            // start.
            if (unionMeta.ExpdTpUnitID == 0)
            {
                return sceneID;
            }

            var cityPos = G.CityPosition;
            // Compares the city's distance to the union point with its distance to the fixed point
            // (0, 0, -ExpeditionPublicPortalDistance). Because the test is <=, a tie goes to the
            // union point.
            float distance1 = Vector3.Distance(cityPos, unionMeta.ExpdTpPos);
            float distance2 = Vector3.Distance(cityPos, new Vector3(0, 0,
                -CConstCfg.Instance.ExpeditionPublicPortalDistance));
            if (distance1 <= distance2)
            {
                return unionMeta.ExpdTpUnitID;
            }

            return sceneID;
        }

        public static void PlayTroopSettlementTips(alteria.ResultType resultType, alteria.UnitFightSummary target)
        {
            // Unit types not listed in this switch show no tip.
            switch ((UnitType)target.unitType)
            {
                case UnitType.Monster:
                case UnitType.UnionPirate:
                {
                    // Monsters and union pirates are named from their unit config, so no async
                    // lookup is needed.
                    var monsterCfg = UIHelper.GetUnitCfg<IUnitConfigBase>(target.unitType, target.typeID);
                    UIHelper.PopTips(resultType == alteria.ResultType.Success ? 
                        LocalizationMgr.Format("Text_World_Player_War_Win", 
                        LocalizationMgr.Get(monsterCfg.Name)) : LocalizationMgr.Format("Text_World_Player_War_Fail", LocalizationMgr.Get(monsterCfg.Name)));
                    break;
                }

                case UnitType.Troops:
                    // The player name is fetched asynchronously and Forget starts it without
                    // waiting. The tip therefore appears later, or not at all if the cache lookup
                    // returns null.
                    PlayPvpTips(resultType, target.ownerID).Forget();
                    break;

                case UnitType.UnionPirateForUnion:
                    // Here ownerID is used as a union ID and resolved through the union cache.
                    PlayPvpTipsWithUnion(resultType, target.ownerID).Forget();
                    break;
            }
        }

        public static void PlayFightSettlement(Unit unit, alteria.BattleFightData fightData)
        {
            // Only Success and Failed show a HUD; any other result does nothing.
            switch (fightData.result)
            {
                case alteria.ResultType.Success: //胜利
                    PlayFightingWin(unit, fightData.hit, fightData.attack);
                    break;
                case alteria.ResultType.Failed: //失败
                    PlayFightingLose(unit, fightData.hit, fightData.attack);
                    break;
            }
        }

        /// <summary>
        /// Takes fight summaries directly. When defender is null, the win and lose builders derive
        /// it from the unit itself.
        /// </summary>
        public static void PlayFightSettlement(Unit unit, alteria.ResultType resultType, alteria.UnitFightSummary target, alteria.UnitFightSummary defender = null)
        {
            switch (resultType)
            {
                case alteria.ResultType.Success: //胜利
                    PlayFightingWin(unit, target, defender);
                    break;
                case alteria.ResultType.Failed: //失败
                    PlayFightingLose(unit, target, defender);
                    break;
            }
        }

        private static void PlayFightingWin(Unit unit, alteria.UnitFightSummary target, alteria.UnitFightSummary defender)
        {
            var cpos = unit.GetComponent<DisplayComp>().GetMountPoint("uiMountPoint/Head")?.position;
            Vector3 pos = new Vector3(0, 1, 0);
            // Places the marker one unit above the head mount point. If that mount point is
            // missing, it falls back to one unit above the unit's own position.
            pos = cpos.HasValue? cpos.Value + pos : default;
            if (!cpos.HasValue)
            {
                pos = unit.Position + new Vector3(0, 1, 0);
            }

            if (defender == null)
            {
                defender = UnitHelper.UnitToUnitFightSummary(unit);
            }
            
            // On a win the defender side is the winner and the target the loser. The HUD is keyed
            // by unit.ID and given 5000 as its duration argument.
            var data = new HUDFightResultData()
            {
                worldPos = pos,

                winnerPlayerId = defender.playerId,
                winnerUnionId = defender.unionId,
                loserPlayerId = target.playerId,
                loserUnionId = target.unionId,
                heroCfgId = defender.firstHeroCfgID
            };
            unit.BelongScene?.GetSystem<HUDSystem>()?.ShowHUD(unit.ID, HudTypes.FightResult, data, 5000);
        }

        /// <summary>
        /// 因为没有pos数据，需要用target的ID去尝试查找和挂点attpos
        /// (单位飞行时，挂点的脚下阴影可能会有偏移，所以除了距离近，还有坐标高度也需要判断）
        /// </summary>
        private static void PlayFightingLose(Unit unit, alteria.UnitFightSummary target,
            alteria.UnitFightSummary defender)
        {
            // Looks up the target's scene unit by its unitID. If the target or any link in the
            // lookup chain is null, the unit itself is used instead.
            var targetUnit = unit?.BelongScene?.GetSystem<UnitSystem>()?.GetUnit(target?.unitID ?? 0L);
            targetUnit ??= unit;

            //用目标头顶，如果无法得到，那么就用用攻击者脚下
            var pos = unit.Position + new Vector3(0, 1, 0);
            if (targetUnit != null)
            {
                var display = targetUnit.GetComponent<DisplayComp>();
                var mountPoint = display.GetMountPoint("uiMountPoint/Head");
                if (mountPoint != null)
                {
                    // When GetMountPoint returns a transform with another name, the marker is
                    // lifted above it instead. The lift is half the radius of the first child
                    // SphereCollider plus 3, or 5 if there is no collider; for example, radius 4
                    // gives an offset of 2 + 3 = 5.
                    if (mountPoint.name == "uiMountPoint/Head")
                    {
                        pos = mountPoint.position + new Vector3(0, 1, 0);
                    }
                    else
                    {
                        var collider = display.GameObject.GetComponentInChildren<SphereCollider>();
                        if (collider != null)
                        {
                            pos = mountPoint.position + new Vector3(0, collider.radius / 2 + 3, 0);
                        }
                        else
                        {
                            pos = mountPoint.position + new Vector3(0, 5, 0);
                        }
                    }
                }
            }

            if (defender == null)
            {
                defender = UnitHelper.UnitToUnitFightSummary(unit);
            }

            // Mirrors PlayFightingWin: the target wins and the defender loses. A null target gives
            // 0 for every winner field and the hero ID.
            var data = new HUDFightResultData()
            {
                worldPos = pos,

                winnerPlayerId = target?.playerId ?? 0,
                winnerUnionId = target?.unionId ?? 0,
                loserPlayerId = defender.playerId,
                loserUnionId = defender.unionId,
                heroCfgId = target?.firstHeroCfgID ?? 0
            };
            unit.BelongScene?.GetSystem<HUDSystem>()?.ShowHUD(unit.ID, HudTypes.FightResult, data, 5000);
        }

        private static async UniTask PlayPvpTips(alteria.ResultType resultType, long playerID)
        {
            // Returns without a tip when the player cache lookup gives null.
            var cache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID);
            if(cache == null)
            {
                return;
            }

            var name = UIHelper.GetUnionWithPlayerName(cache.unionNickName, cache.playerName);
            
            UIHelper.PopTips(LocalizationMgr.Format(resultType == alteria.ResultType.Success
                ? "Text_World_Player_War_Win"
                : "Text_World_Player_War_Fail", name));
        }

        private static async UniTask PlayPvpTipsWithUnion(alteria.ResultType resultType, long unionID)
        {
            var cache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(unionID);
            if (cache == null)
            {
                return;
            }

            // The union's nickName and name fill the same combined-name format used for players.
            var name = UIHelper.GetUnionWithPlayerName(cache.nickName, cache.name);
            UIHelper.PopTips(LocalizationMgr.Format(resultType == alteria.ResultType.Success
                ? "Text_World_Player_War_Win"
                : "Text_World_Player_War_Fail", name));
        }

        /// <summary>
        /// 加速部队
        /// </summary>
        public static void SpeedUpTroop(MapSceneHandle mSceneHandle, long troopID)
        {
            var troopData = G.Player.GetMeta<TroopMeta>().TryGetTroop(troopID);
            // Continues only for a troop with soul data that is marching, returning or rally
            // marching. Any other state returns without opening a panel.
            if (troopData?.soulData == null)
            {
                return;
            }

            var soulData = troopData.soulData;
            if (soulData.troopState != alteria.TroopState.Marching && soulData.troopState != alteria.TroopState.Returning && soulData.troopState != alteria.TroopState.RallyMarching)
            {
                return;
            }
            
            var data = new UIItemGroupUsePanelData();
            // Every configured speed-up item is offered, tagged with TroopSpeedUp as the numeric
            // change source.
            data.canUseItemCfgIDs.AddRange(CConstCfg.Instance.MapTroopSpeedupItem);
            data.duration = soulData.stateDuration;
            data.useInfo = new alteria.ShopItemUseInfo
            {
                useTarget = alteria.UseItemTargetType.Troop,
                targetID = troopID,
                extraInfo = new alteria.UseItemExtraInfo
                {
                    numericChangeSourceType = (int)NumericChangeSourceType.TroopSpeedUp
                }
            };
            data.needClosePanel = false;
            // The lambda captures soulData and reads stateEndTime each time it is called, not a
            // value fixed when the panel opens.
            data.endTimeFunc = () =>
            {
                return soulData.stateEndTime;
            };

            WndMgr.Show<UIItemGroupUsePanel>(data);
        }

        /// <summary>
        /// 加速联盟旗帜
        /// </summary>
        public static void SpeedUpUnionShip(MapSceneHandle mSceneHandle, long unionShipID)
        {
            // Flag ships are found as scene units rather than through TroopMeta and must currently
            // be Moving. Their end time comes from the movement component's arrival time, read at
            // each call.
            var movementComp = mSceneHandle.GetSystem<UnitSystem>()?.GetUnit(unionShipID)?.GetComponent<MovementComp>();
            if(movementComp == null)
            {
                return;
            }

            if (movementComp.MoveState != MoveState.Moving)
            {
                return;
            }

            var data = new UIItemGroupUsePanelData();
            data.canUseItemCfgIDs.AddRange(CConstCfg.Instance.MapFlagShipSpeedupItem);
            data.duration = movementComp.Duration;
            data.useInfo = new alteria.ShopItemUseInfo
            {
                useTarget = alteria.UseItemTargetType.UnionShip,
                targetID = unionShipID,
                extraInfo = new alteria.UseItemExtraInfo
                {
                    numericChangeSourceType = (int)NumericChangeSourceType.TroopSpeedUp
                }
            };
            data.needClosePanel = false;
            data.endTimeFunc = () => {
                return movementComp.GetArrivedTime();
            };

            WndMgr.Show<UIItemGroupUsePanel>(data);
        }

        public static void ReCallTroop(MapSceneHandle mSceneHandle, long troopID)
        {
            var troopData = G.Player.GetMeta<TroopMeta>().TryGetTroop(troopID);
            if (troopData?.soulData == null)
            {
                return;
            }

            var soulData = troopData.soulData;

            // Checked first: a rally troop still in RallyReady is disbanded after confirmation
            // rather than recalled.
            if (troopData.isRallyTroop && soulData.troopState == alteria.TroopState.RallyReady)
            {
                // Requests union war data when the rally info is absent. The request is not
                // awaited, so the disband prompt opens at once.
                if (G.Player.GetMeta<UnionMeta>().GetRallyInfo(troopID) == null)
                {
                    G.Player.GetMeta<UnionMeta>().ReqGetUnionWar();
                }

                
                UIHelper.ShowMsgBoxOptions(null,"Text_Rally_Team_Disband",()=>
                {
                    UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqDisbandRally(troopID));
                });
                return;
            }
            
            switch (soulData.troopState)
            {
                // Garrisoned or assisting troops leave the special rally through a mail box built
                // from the troop's scene and server IDs. The union ID is read before the prompt
                // opens, not when the player confirms.
                case alteria.TroopState.Station:
                case alteria.TroopState.Assisance:
                {
                    var target = troopData.target;
                    var mailBox = new alteria.EntityUnitMailBox
                    {
                        id = troopID,
                        sceneId = soulData.sceneID,
                        serverId = soulData.serverID,
                    };
                    var tips = soulData.troopState == alteria.TroopState.Station
                        ? "Text_Rally_Garrison_Quit_Pop"
                        : "Text_Rally_Assistance_Quit_Pop";
                    var unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                    UIHelper.ShowMsgBoxOptions(null, tips, () =>
                    {
                        UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>()
                            .ReqRecallTroopFromSpecialRally(mailBox, target.unitID, target.unitType, troopID,unionID,
                                G.PlayerID, false))
                            ;
                    });
                    return;
                }
            }

            // A troop joined to a rally may quit only while that rally unit is RallyReady and
            // belongs to the player's union. Otherwise it skips the Gather branch and reaches the
            // recall item panel below.
            if (troopData.target.unitType == (int)UnitType.Rally)
            {
                var rally = mSceneHandle.GetSystem<UnitSystem>()?.GetUnit(troopData.target.unitID)
                    ?.GetComponent<TroopComp>();
                if (rally is { TroopState: alteria.TroopState.RallyReady } &&
                    rally.UnionID == G.Player.GetMeta<UnionMeta>().UnionID)
                {
                    UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Quit_Tips", () =>
                    {
                        UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>()
                            .ReqRallyQuit(troopData.target.unitID, G.PlayerID));
                    });
                    return;
                }
            }
            else if (soulData.troopState == alteria.TroopState.Gather)
            {
                // Gathering troops are recalled by a plain request after confirmation, without
                // using an item.
                UIHelper.ShowMsgBoxOptions(null, "Text_Recall_troops_popup_desc", () =>
                {
                    UIHelper.CheckErrorCode(G.Player.GetMeta<TroopMeta>().ReqRecallTroop(troopID));
                });

                return;
            }

            // Remaining cases, such as marching troops, are offered only the single recall item,
            // with needClosePanel set to true.
            var soulItemData = new UIItemGroupUsePanelData();
            soulItemData.canUseItemCfgIDs.Add(CConstCfg.Instance.MapTroopRecallItem);
            soulItemData.duration = soulData.stateDuration;
            soulItemData.useInfo = new alteria.ShopItemUseInfo
            {
                useTarget = alteria.UseItemTargetType.Troop,
                targetID = troopID
            };
            soulItemData.needClosePanel = true;

            WndMgr.Show<UIItemGroupUsePanel>(soulItemData);
        }
        
        /// <summary>
        /// 检查目前部队队列是否足够，不足就跳出提示
        /// </summary>
        public static bool CheckTroopQueue(bool tips = true)
        {
            var troopMeta = G.Player.GetMeta<TroopMeta>();
            // With no free queue, false is returned either way. The tips flag only controls
            // whether the unlock prompt is shown.
            if (troopMeta.HaveFreeQueue)
            {
                return true;
            }

            if (tips)
            {
                ShowTroopQueueUnlockTips();
            }

            return false;
        }
        
        public static void ShowTroopQueueUnlockTips()
        {
            var shipMeta = G.Player.GetMeta<ShipMeta>();
            // If there are fewer free ships than the configured ShipAccount, the player is pointed
            // to obtaining ships; otherwise to the altar item.
            if (shipMeta.FreeShipCount < CConstCfg.Instance.ShipAccount)
            {
                // 请打造更多船只
                UIHelper.ShowItemObtain(CConstCfg.Instance.ShipObtainLinkItem);
            }
            else
            {
                // 请升级圣坛
                UIHelper.ShowItemObtain((int)CommonSpecialItemCfgId.ReplenishAltar);
            }
        }

        /// <summary>
        /// Both outputs stay 0 without soul data. They keep the raw state values when the target is
        /// not a resource house.
        /// </summary>
        public static void GetGatherEndTime(alteria.TroopInfoData troopInfo, out long stateDuration, out long stateEndTime)
        {
            stateDuration = 0;
            stateEndTime = 0;
            if (troopInfo.soulData == null)
            {
                return;
            }

            var soulData = troopInfo.soulData;
            var es = soulData.stateEndTime;
            var sd = soulData.stateDuration;
            stateEndTime = es;
            stateDuration = sd;
            if (troopInfo.target.unitType != (int) UnitType.ResourceHouse)
            {
                return;
            }
            
            // While gathering, the end time adds one move duration and the duration adds it twice.
            // Example: stateEndTime 1000, stateDuration 300 and moveDuration 60 give an end of
            // 1060 and a duration of 420.
            if (soulData.troopState == alteria.TroopState.Gather)
            {
                stateEndTime = soulData.stateEndTime + soulData.moveDuration;
                stateDuration = soulData.stateDuration + soulData.moveDuration + soulData.moveDuration;
            }
            else
            {
                // Outside gathering, the gather time from TroopMeta is added. States other than
                // Marching and Returning keep the raw values set above.
                long gatherTime = G.Player.GetMeta<TroopMeta>().GetGatherNeedTime(troopInfo);
                switch (soulData.troopState)
                {
                    case alteria.TroopState.Marching:
                        // Marching end = stateEndTime + moveDuration + gatherTime; with 1000, 60
                        // and 200 the end is 1260.
                        stateEndTime = soulData.stateEndTime + soulData.moveDuration + gatherTime;
                        stateDuration = soulData.stateDuration + soulData.moveDuration + gatherTime;
                        break;
                    case alteria.TroopState.Returning:
                        // Returning keeps the raw end time but reports a duration covering the
                        // whole trip.
                        stateEndTime = soulData.stateEndTime;
                        stateDuration = soulData.moveDuration + soulData.stateDuration + gatherTime;
                        break;
                }
            }
        }
    }
}
