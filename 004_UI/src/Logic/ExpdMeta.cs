/*
 * Keeps the client-side state of a player's seasonal expedition: the activity, its scene, its
 * season config and its times. It checks and sends the expedition requests (opening and closing
 * the map, donating to, abandoning and recommending tiles, unlocking fog, teleporting the union
 * base, the daily reward, wonder battles, logs and monster search) and handles their replies and
 * notifications. SetKvkSeasonActivityData fills the stored fields and rebuilds the monument
 * schedule, and ClearExpdData tears them down; many checks fail while expdActivityID is 0.
 * Navigation has two phases: a pending target (position or unit, callback, lod, smoothing) is
 * stored first, then used when the expedition scene loads, when the server returns the unit's
 * position, or when the awaited unit enters the scene; ResetGoToWorldPos clears it afterward.
 * Wonder battle infos are cached in Data.kvkWonderBattleInfos and passed on to SceneMeta, and a
 * timer that reschedules itself tracks the throne vote window.
 */
namespace Logic {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GameCommon.Cfg;
    using alteria;
    using DataModel;
    using GameCommon;
    using GameCommon.Const;
    using GameEvent;
    using Map;
    using GARBEZO;
    using GARBEZO.Localization;
    using UI;
    using UnityEngine;
    using GameTime = GameCommon.GameTime;

    [Name("expd")]
    public sealed class ExpdMeta : PlayerMetaBase<ExpdData> {
        public long            ExpdActivityID        => this.Data.expdActivityID;
        public int             ExpdSeasonCfgID       => this.Data.expdSeasonCfgID;
        public long            ExpdEndTime           => this.Data.expdEndTime;
        /// <summary>
        /// SetKvkSeasonActivityData sets this to the same value as ExpdActivityID, which is why
        /// G.GetScene and OnSceneLoaded compare against the activity ID.
        /// </summary>
        public long            ExpdSceneID           => this.Data.expdSceneID;
        public int             ExpdServerID          => this.Data.expdServerID;
        public long            ExpdStartTime         => this.Data.expdStartTime;
        public int             ExpdActivityCfgID     => this.Data.expdActivityCfgID;
        /// <summary>
        /// Looked up through the activity config on every read; gives 0 when no config exists for
        /// expdActivityCfgID.
        /// </summary>
        public int             ExpdRankType          => CActvOnline.I(this.Data.expdActivityCfgID)?.RankID ?? 0;
        public int             ExpdSeasonSequence    => this.Data.expdSeasonSequence;
        /// <summary>
        /// Both are set only by UpdateAccessData.
        /// </summary>
        public int             MyUnionInfluence      { get; private set; }
        public IReadOnlyList<KvkSeasonActivityUnionAccessData> AccessedUnionUnions { get; private set; }

        public int SeasonPackGroup {
            get {
                // Read from the season template on every access; 0 when expdSeasonCfgID has no
                // template.
                var cfg = CKvkTemplate.I(this.Data.expdSeasonCfgID);
                return cfg?.SeasonPackGroup ?? 0;
            }
        }

        public override void OnInit() {
            base.OnInit();
            // Each handler is registered with this as owner, so the single UnregisterEvent(this)
            // in OnDestroy removes all four.
            EventMgr.I.RegisterEvent<long, SceneMode, alteria.Vec3>(TEventType.OnSceneLoaded, this.OnSceneLoaded, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnWaitingUnitEnterScene, this.OnWaitingUnitEnterScene, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnionChanged, this.OnUnionChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, this.OnExitUnion, this);
        }

        public override void OnPostInit() {
            base.OnPostInit();
            // Builds the open-day schedule and the throne and monument filters from the cached
            // data, then passes the cached wonder infos to SceneMeta; that step does nothing while
            // no activity is set.
            this.OnPostInitKvkMonument();
            this.UpdateKvkWonderBattleInfos();
        }

        public override void OnDestroy() {
            // Clears the pending navigation target, then removes every handler registered in
            // OnInit.
            this.ResetGoToWorldPos();
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public void SetKvkSeasonActivityData(ActivityItem activityItem) {
            this.Data.expdActivityID = activityItem.activityId;
            // The scene ID is the activity ID itself, so IsExpdScene and
            // G.GetScene(expdActivityID) refer to the same scene.
            this.Data.expdSceneID = activityItem.activityId;
            this.Data.expdSeasonCfgID = CActvOnline.I(activityItem.cfgID)?.ContentID ?? 0;
            this.Data.expdServerID = (int)activityItem.kvkSeasonData.basicData.mapServerId;
            this.Data.expdEndTime = activityItem.endTime;
            this.Data.expdStartTime = activityItem.startTime;
            this.Data.expdActivityCfgID = activityItem.cfgID;
            // Math.Max keeps the sequence from going down: a stored 3 with a template sequence of
            // 2 keeps 3, and a missing template counts as 0.
            this.Data.expdSeasonSequence = Math.Max(this.Data.expdSeasonSequence, CKvkTemplate.I(this.Data.expdSeasonCfgID)?.Sequence ?? 0);
            D.I?.InfoFormat("SetKvkSeasonActivityData: expdActivityID={0}, expdSeasonCfgID={1}, serverID={2}", this.Data.expdActivityID, this.Data.expdSeasonCfgID, this.Data.expdServerID);
            // Order matters: the monument schedule is rebuilt from the new season config before
            // wonder infos are passed on and before listeners hear OnSetKvkSeasonData.
            this.SetKvkMonumentData(this.Data.expdActivityID, this.Data.expdSeasonCfgID);
            this.UpdateKvkWonderBattleInfos();
            Event.FireEvent(TEventType.OnSetKvkSeasonData, this.Data.expdActivityID, this.Data.expdSeasonCfgID);
        }

        public bool IsExpdScene(long sceneID) {
            // A zero scene ID never matches, even when expdSceneID is also 0 after a clear.
            return sceneID != 0 && this.Data.expdSceneID == sceneID;
        }

        public void ClearExpdData() {
            D.I?.InfoFormat("ClearExpdData: expdActivityID={0}, expdSeasonCfgID={1}", this.Data.expdActivityID, this.Data.expdSeasonCfgID);
            // Nothing is cleared when expdActivityCfgID is 0, so a second call after a clear only
            // logs.
            if (this.Data.expdActivityCfgID == 0) {
                return;
            }

            // These are copied before Data.ClearExpdData wipes them, because the monument cleanup
            // and the OnClearKvkSeasonData event still need the old values.
            var activityID = this.Data.expdActivityCfgID;
            var seasonID = this.Data.expdSeasonCfgID;
            if (this.Data.expdSceneID != 0) {
                GameApp.I.GetModule<EntityManager>().DelEntity(this.Data.expdSceneID);
            }

            var sceneMeta = this.GetMeta<SceneMeta>();
            // Each cached wonder info is passed to SceneMeta with the flag set to true, the same
            // form OnBatchUpdateKvkWonderBattleInfosNtf uses for entries that drop out of the
            // cache.
            foreach (var info in this.Data.kvkWonderBattleInfos.Values) {
                if (info.wonderBattleInfo != null) {
                    sceneMeta.UpdateWonderBattleInfo(info.wonderBattleInfo, true);
                }
            }

            this.Data.ClearExpdData();
            if (activityID != 0) {
                this.ClearKvkMonumentData(activityID, seasonID);
                Event.FireEvent(TEventType.OnClearKvkSeasonData, (long)activityID, seasonID);

            }
        }

        #region Day Schedule

        public override void OnDayUpdate(long now) {
            // Runs on day rollover; the kill counter feeds GetExpdMonsterDebuffCountStr, so
            // resetting it here also resets the debuff it reports.
            this.Data.dailyKilledExpdMonsterCount = 0;
            if (this.ExpdActivityID != 0) {
                this.DayUpdateKvkMonument();
            }
        }

        #endregion

        #region Numeric

        public bool CheckCanUseSeasonNumeric(HeroRecommendSceneType sceneType, TargetInfoData tagetInfo) {
            // Season numerics are never usable without an active expedition; otherwise TroopUtils
            // makes the decision.
            if (this.Data.expdActivityID == 0) {
                return false;
            }

            return GameCommon.Troop.TroopUtils.CheckCanUseSeasonNumeric(sceneType, tagetInfo);
        }

        #endregion

        #region Check

        public bool CheckHasKvKSeasonAccess() {
            if (this.Data.expdActivityID == 0) {
                return false;
            }

            // Asks ActivityMeta about the stored activity ID, and only once an activity is set.
            return this.GetMeta<ActivityMeta>().CheckHasKvKSeasonAccess(this.Data.expdActivityID);
        }
        #endregion

        #region Map

        public ErrorCode RequestOpenExpdMap() {
            var err = this.CheckCanOpenExpdMap();
            if (!err) {
                return err;
            }

            // Sends whatever target TryEnterExpdMap stored, with unitID 0 when no unit is pending.
            var req = new PlayerOpenExpdMapReq {
                unitID = this.mGoToUnitID
            };
            // enterPos is filled only when a world position is pending; a unit target alone leaves
            // it unset.
            if (this.mGoToWorldPos.HasValue) {
                var pos = new alteria.Vec3 {
                    V3 = this.mGoToWorldPos.Value
                };
                req.enterPos = pos;
            }
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Set to true when the expedition scene finishes loading, and to false by
        /// RequestCloseExpdMap.
        /// </summary>
        private bool   mEnterExpdMap;
        /// <summary>
        /// These five fields form the pending navigation target shared by TryEnterExpdMap,
        /// ReqGoToExpdByUnitId, the reply handlers and GoToWorldEnterPos; ResetGoToWorldPos returns
        /// them to null, 0 and false.
        /// </summary>
        private Action mGoToWorldPosAction;
        private Vector3? mGoToWorldPos;
        private long   mGoToUnitID;
        private bool   mSmooth;
        /// <summary>
        /// Null means no level of detail was requested; GoToWorldEnterPos treats a non-null lod on
        /// its own as a reason to move the camera.
        /// </summary>
        private int?   mLod;

        public ErrorCode TryEnterExpdMap(Vector3? pos = null, long unitID = 0, Action action = null, int? lod = null) {
            var err = CheckCanOpenExpdMap();
            if (err != ErrCodeCommon.ErrCodeSuccess) {
                return err;
            }

            // All four fields are overwritten, so a call with no arguments also drops an earlier
            // target; mSmooth keeps its value.
            this.mGoToWorldPosAction = action;
            this.mGoToWorldPos = pos;
            this.mGoToUnitID = unitID;
            this.mLod = lod;
            var gameStateModule = GameApp.I.GetModule<GameStateModule>();
            // The Expedition plugin is added only when missing, so a second call while it is
            // present just replaces the stored target.
            if (gameStateModule.HasPlugin<global::GameState.Expedition>() == false) {
                gameStateModule.AddPlugin<global::GameState.Expedition>();
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }


        public ErrorCode CheckCanOpenExpdMap() {
            // Checks run in order: union, active activity, season access. A player without a union
            // gets the union error even when no season is open.
            var unionMeta = this.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (this.Data.expdActivityID == 0) {
                return ErrCode.ErrCodeExpdSeasonNotOpen;
            }

            if (!this.CheckHasKvKSeasonAccess()) {
                return ErrCode.ErrCodeExpdUnionHasNoAccess;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public void RequestCloseExpdMap(bool sendMsg = true) {
            // Deletes the local scene entity, forgets the pending target and marks the map as not
            // entered; with sendMsg false, as OnExitUnion uses it, the server is not told.
            if (this.Data.expdSceneID != 0) {
                GameApp.I.GetModule<EntityManager>().DelEntity(this.Data.expdSceneID);
            }

            this.ResetGoToWorldPos();
            this.mEnterExpdMap = false;

            if (sendMsg) {
                this.SendGameMsg(new PlayerCloseExpdMapReq());
            }
        }

        #endregion

        #region Tile

        /// <summary>
        /// 玩家贡献联盟影响力
        /// </summary>
        public ErrorCode RequestDonateExpdTileInfluence(int tileID, int donateCount) {
            // Checks the union, the season template and that the player holds donateCount of the
            // template's InvestItem before sending; OnDonateExpdTileInfluenceAck handles the
            // reply.
            var unionMeta = this.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            var kvkActivityCfg = CKvkTemplate.I(this.Data.expdSeasonCfgID);
            if (kvkActivityCfg == null) {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var storageMeta = this.GetMeta<StorageMeta>();
            var err = storageMeta.CheckItemEnough(kvkActivityCfg.InvestItem, donateCount);
            // `!err` is the failure test here; it plays the same role as comparing against
            // ErrCodeSuccess in other methods.
            if (!err) {
                return err;
            }

            var req = new DonateExpdTileInfluenceReq {
                tileID = tileID,
                count = donateCount
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家舍弃联盟领地
        /// </summary>
        public ErrorCode RequestAbandonExpdTile(int tileID) {
            // CheckCanAbandonExpdTile is called with showTips at its default of true, so a failure
            // here also pops an error tip.
            var err = this.CheckCanAbandonExpdTile(tileID);
            if (!err) {
                return err;
            }

            var req = new AbandonExpdTileReq {
                tileID = tileID
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家推荐联盟领地
        /// </summary>
        public ErrorCode RequestRecommendExpdTile(int tileID, bool recommend) {
            // Needs the same rank as abandoning, but no tip is shown on failure.
            var err = this.CheckCanManageExpdTile();
            if (!err) {
                return err;
            }

            var req = new RecommendExpdTileReq {
                tileID = tileID,
                recommend = recommend
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家来领取联盟迷雾日奖
        /// </summary>
        public ErrorCode CheckCanClaimExpdDailyReward() {
            var unionMeta = this.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // A claim recorded earlier in the current game day blocks another;
            // lastClaimDailyRewardTime changes only in OnClaimExpdDailyRewardAck after a success.
            if (GameTime.InSameDay(this.Data.lastClaimDailyRewardTime)) {
                return ErrCode.ErrCodeExpdDailyRewardAlreadyClaimed;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家来领取联盟迷雾日奖
        /// </summary>
        public ErrorCode RequestClaimExpdDailyReward() {
            var err = this.CheckCanClaimExpdDailyReward();
            if (err != ErrCodeCommon.ErrCodeSuccess) {
                return err;
            }

            var req = new ClaimExpdDailyRewardReq();
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家传送联盟据点
        /// </summary>
        public ErrorCode RequestTeleportUnionBase(Vector3 pos) {
            // lastTeleportTime stays at its default of 0, so the cooldown part of the check is
            // skipped; only rank and union resources are checked, with tips shown.
            var err = this.CheckCanTeleportUnionBase();
            if (!err) {
                return err;
            }

            var req = new TeleportExpdUnionBaseReq {
                position = new alteria.Coord {
                    Pos3 = pos
                }
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家解锁领地迷雾
        /// </summary>
        public ErrorCode RequestUnlockTileMist(int tileID, int dataCfgID) {
            var unionMeta = this.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // The fog cost comes from the cell template named by dataCfgID and is paid in the
            // season's InvestItem; a MistCost of 5 needs five of that item.
            var mistCfg = CKVKCellTemplate.I(dataCfgID);
            if (mistCfg == null) {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var kvkActivityCfg = CKvkTemplate.I(this.Data.expdSeasonCfgID);
            if (kvkActivityCfg == null) {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var storageMeta = this.GetMeta<StorageMeta>();
            var err = storageMeta.CheckItemEnough(kvkActivityCfg.InvestItem, mistCfg.MistCost);
            if (!err) {
                return err;
            }

            var req = new UnlockExpdTileMistReq {
                tileID = tileID,
                dataCfgID = dataCfgID
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查玩家是否可以舍弃联盟领地
        /// </summary>
        public ErrorCode CheckCanAbandonExpdTile(int tileID, bool showTips = true) {
            // Only rank is checked; the tip appears when the check fails and showTips is true.
            var err = this.CheckCanManageExpdTile();
            if (!err && showTips) {
                UIHelper.PopErrCodeTips(err);
            }

            return err;
        }

        /// <summary>
        /// 检查玩家是否可以传送联盟据点
        /// </summary>
        public ErrorCode CheckCanTeleportUnionBase(long lastTeleportTime = 0, bool showTips = true) {
            var err = this.CheckCanManageExpdTile();
            if (!err) {
                if (showTips) {
                    UIHelper.PopErrCodeTips(err);
                }

                return err;
            }

            // ExpedMapBaseMoveCost is a flat list of (resource type, amount) pairs: [1, 500, 2,
            // 300] checks type 1 for 500, then type 2 for 300, and returns the first shortage
            // found.
            var moveCost = CConstCfg.Instance.ExpedMapBaseMoveCost;
            var unionMeta = this.GetMeta<UnionMeta>();
            for (var i = 0; i < moveCost.Count; i += 2) {
                int resType = moveCost[i];
                int quantity = moveCost[i + 1];
                err = unionMeta.IsUnionResEnough(resType, quantity);
                if (err != ErrCodeCommon.ErrCodeSuccess) {
                    if (showTips) {
                        UIHelper.PopErrCodeTips(err);
                    }

                    return err;
                }
            }


            // A lastTeleportTime of 0 or less skips the cooldown. Otherwise the time left is last
            // + ExpedMapBaseMoveCD - now: last 1000, CD 600 and now 1300 leave 300, so the tip
            // shows that remainder and ErrCodeExpdBaseTeleportCD is returned.
            if (lastTeleportTime > 0) {
                var offsetTime = lastTeleportTime + CConstCfg.Instance.ExpedMapBaseMoveCD - GameTime.Time;
                if (offsetTime > 0) {
                    if (showTips) {
                        UIHelper.PopTips(LocalizationMgr.Format("Text_GuildBase_Transport_Failed_tip", 
                                                                UIHelper.FormatTimeDDHHMMSS(offsetTime, 3, 0, true, 4)));
                    }

                    return ErrCode.ErrCodeExpdBaseTeleportCD;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanManageExpdTile() {
            var unionMeta = this.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // The union rank must be 4 or higher; a ClassID of 3 gives
            // ErrCodeUnionAuthorityDenied.
            if (unionMeta.ClassID < 4) {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion
        

        public void UpdateAccessData(long activityID, long unionID, int influence, IReadOnlyList<KvkSeasonActivityUnionAccessData> accessedUnionUnions) {
            // Updates for other activities are ignored. Influence is kept only for the player's
            // own union, while the access list is replaced on every matching update, and listeners
            // are told after both.
            if (activityID != this.ExpdActivityID) {
                return;
            }
            var unionMeta = this.GetMeta<UnionMeta>();
            if (unionID == unionMeta.UnionID) {
                this.MyUnionInfluence = influence;
            }

            this.AccessedUnionUnions = accessedUnionUnions;
            Event.FireEvent(TEventType.OnExpdUnionAccessDataInfoUpdated);
        }

        #region Net

        [MsgHandler(MsgScopeType.Game)]
        private void OnPlayerOpenExpdMapAck(PlayerOpenExpdMapAck ack) {
            D.I?.DebugFormat("OnPlayerOpenExpdMapAck:{0}", ack.errCode);
            // On failure the pending target is dropped, so a later scene load does not act on it;
            // listeners get the code either way.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                this.ResetGoToWorldPos();
            }

            EventMgr.I.FireEvent(TEventType.OnOpenExpdMapAck, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnPlayerCloseExpdMapAck(PlayerCloseExpdMapAck ack) {
            D.I?.DebugFormat("OnPlayerCloseExpdMapAck:{0}", ack.errCode);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnDonateExpdTileInfluenceAck(DonateExpdTileInfluenceAck ack) {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                return;
            }

            // Using fewer items than requested triggers a tip that items came back, and winning
            // the tile triggers another; UnionMeta is told the used count, not the requested one.
            if (ack.usedItemCount != ack.reqCount) {
                UIHelper.PopTips("Text_Expd_Donate_Item_Return_tip1");
            }

            if (ack.occupied) {
                UIHelper.PopTips("Text_Expd_Guild_Territory_Increase");
            }

            var unionMeta = this.GetMeta<UnionMeta>();
            unionMeta.OnUseInfluenceItem(ack.usedItemCount);
            EventMgr.I.FireEvent(TEventType.OnDonateExpdTileInfluenceSuccess);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnAbandonExpdTileAck(AbandonExpdTileAck ack) {
            D.I?.DebugFormat("OnAbandonExpdTileAck:{0}", ack.errCode);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnRecommendExpdTileAck(RecommendExpdTileAck ack) {
            D.I?.DebugFormat("OnRecommendExpdTileAck:{0}", ack.errCode);
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                return;
            }

            // The tip depends on whether the reply answers a recommend or a cancel.
            UIHelper.PopTips(ack.recommend? "Text_Expd_Popup_suggest_tip": "Text_Expd_land_introduce_cancel_tip");
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnClaimExpdDailyRewardAck(ClaimExpdDailyRewardAck ack) {
            D.I?.DebugFormat("OnClaimExpdDailyRewardAck:{0}", ack.errCode);

            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess) {
                // The server's time replaces the local one, so CheckCanClaimExpdDailyReward then
                // blocks for the rest of that day.
                this.Data.lastClaimDailyRewardTime = ack.lastClaimDailyRewardTime;
                EventMgr.I.FireEvent(TEventType.OnExpdDailyRewardClaimed);
            }
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnTeleportExpdUnionBaseAck(TeleportExpdUnionBaseAck ack) {
            D.I?.DebugFormat("OnTeleportExpdUnionBaseAck:{0}", ack.errCode);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnUnlockExpdTileMistAck(UnlockExpdTileMistAck ack) {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess) {
                UIHelper.PopTips("Text_Expd_Guild_Clear_Fog_Success");
                var unionMeta = this.GetMeta<UnionMeta>();
                // On success UnionMeta is told that one influence item was used.
                unionMeta.OnUseInfluenceItem(1);
            }
        }
        
        

        private void OnExitUnion() {
            // Leaving the union closes the map locally without sending PlayerCloseExpdMapReq.
            this.RequestCloseExpdMap(false);
        }

        private void OnUnionChanged(long unionID) {
            // While an activity is active, the access data of the current activity is requested
            // again whenever the union changes.
            if (this.Data.expdActivityID == 0) {
                return;
            }

            var activityMeta = this.GetMeta<ActivityMeta>();
            activityMeta.ReqGetKvkSeasonUnionAccessData(this.Data.expdActivityID);
        }

        
        #endregion

        #region 根据UnitID的一些操作
        /// <summary>
        /// 根据UnitId移动地图
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="action"></param>
        /// <param name="smooth"></param>
        public ErrorCode ReqGoToExpdByUnitId(long unitId, Action action = null, bool smooth = true, int? lod = null) {
            // Uses the same gate as opening the map, and the expedition scene must also exist
            // locally already.
            ErrorCode err = CheckCanOpenExpdMap();
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            var scene = G.GetScene(this.Data.expdActivityID);
            if (scene == null) {
                return ErrCode.ErrCodeExpdNotEnterScene;
            }

            // Any earlier pending target is dropped before a new one is chosen.
            this.ResetGoToWorldPos();
            var uniSys = scene.GetSystem<UnitSystem>();
            var unit = uniSys.GetUnit(unitId);
            
            // A unit already in the scene moves the camera at once and nothing is stored;
            // otherwise the target, callback, lod and smoothing are stored and the server is asked
            // for the unit's position, answered in OnGoToExpdByUnitIDAck.
            if (unit != null) {
                var cameraSys = scene.GetSystem<WorldCameraSystem>();
                cameraSys?.MoveToLookTargetWithLod(unit.Position, lod, smooth, action);
            }
            else {
                this.mSmooth = smooth;
                this.mGoToUnitID = unitId;
                this.mGoToWorldPosAction = action;
                this.mLod = lod;
                var req = new GoToExpdByUnitIDReq {
                                                                                    unitID = unitId
                                                                                };
                this.SendGameMsg(req);
            }
            // err is ErrCodeSuccess here, since any other value returned earlier.
            return err;
        }
        [MsgHandler(MsgScopeType.Game)]
        private void OnGoToExpdByUnitIDAck(GoToExpdByUnitIDAck ack) {
            D.I?.DebugFormat("OnGoToExpdByUnitIDAck:{0}", ack.errCode);
            // A failure resets the pending target only when it answers the current target, so a
            // late failure for an older request leaves a newer one in place; a success for an
            // older unit is ignored just below.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                if (ack.unitID == this.mGoToUnitID) {
                    this.ResetGoToWorldPos();
                }
                return;
            }
            if (ack.unitID != this.mGoToUnitID) {
                return;
            }

            var scene = G.GetScene(this.Data.expdActivityID);
            // If the scene is gone by the time the answer arrives, the target is dropped.
            if (scene == null) {
                this.ResetGoToWorldPos();
                return;
            }
            var unitSystem = scene.GetSystem<UnitSystem>();
            var cameraSys = scene.GetSystem<WorldCameraSystem>();
            // When the unit is not in the scene yet, its ID is registered as awaited and the
            // camera moves to the server's position. The callback then runs from the camera
            // completion below if the unit has arrived by then, or from OnWaitingUnitEnterScene
            // when it enters; the pending target stays set until one of them runs.
            if (!unitSystem.HasUnit(this.mGoToUnitID)) {
                unitSystem.RegisterWaitingUnitID(mGoToUnitID);
                // The completion reads mGoToUnitID when it runs, not when it is created, so a
                // reset by OnWaitingUnitEnterScene in between changes what it checks.
                cameraSys?.MoveToLookTargetWithLod(ack.worldPos.V3, this.mLod, this.mSmooth, () => {
                    if (unitSystem.HasUnit(this.mGoToUnitID)) {
                        unitSystem.UnregisterWaitingUnitID(this.mGoToUnitID);
                        this.mGoToWorldPosAction?.Invoke();
                        this.ResetGoToWorldPos(); 
                    }
                });
            }
            else {
                // The callback is handed to the camera before the reset, so clearing the fields
                // right after does not lose it.
                cameraSys?.MoveToLookTargetWithLod(ack.worldPos.V3, this.mLod, this.mSmooth, this.mGoToWorldPosAction);
                this.ResetGoToWorldPos();
            }

        }
        
        private void OnWaitingUnitEnterScene(long unitID) {
            // Acts only for the awaited unit; the stored callback runs once and the target is
            // cleared.
            if (unitID != this.mGoToUnitID) {
                return;
            }
            this.mGoToWorldPosAction?.Invoke();
            this.ResetGoToWorldPos();
        }
        //进入世界的业务处理 
        private void OnSceneLoaded(long sceneID, SceneMode sceneMode, alteria.Vec3 enterPos) {
            // Only an expedition-mode load of the current activity's scene counts; it marks the
            // map entered and applies the pending target.
            if (sceneMode != SceneMode.Expd) {
                return;
            }
            if (sceneID != this.Data.expdActivityID) {
                return;
            }

            this.mEnterExpdMap = true;
            this.GoToWorldEnterPos(enterPos);
        }
        private void GoToWorldEnterPos(alteria.Vec3 enterPos) {
            D.I?.DebugFormat("GoToWorldEnterPos:{0}", enterPos?.ToString());
            // A null enter position leaves the pending target untouched.
            if (enterPos == null) {
                return;
            }

            // With no position and no unit pending, the camera moves to the enter position only
            // when a lod was requested, and this branch returns before the reset.
            if (this.mGoToWorldPos == null && this.mGoToUnitID == 0) {
                if (this.mLod != null) {
                    var expdID = this.Data.expdActivityID;
                    var action = this.mGoToWorldPosAction;
                    UIHelper.GoToExpdMapByPosition(expdID, enterPos.V3, action, false, this.mLod);
                }
                return;
            }

            // A pending position is not used directly: the camera goes to the enter position from
            // the load event. A pending unit goes through GoToExpdMapByUnitID instead.
            if (this.mGoToUnitID == 0) {
                UIHelper.GoToExpdMapByPosition(this.Data.expdActivityID, enterPos.V3, this.mGoToWorldPosAction, false, this.mLod);
            }
            else {
                UIHelper.GoToExpdMapByUnitID(this.Data.expdActivityID, this.mGoToUnitID, this.mGoToWorldPosAction, false, mLod);
            }
            this.ResetGoToWorldPos();
        }

        /// <summary>
        /// Returns every pending navigation field to its empty value; called after each target is
        /// used or fails.
        /// </summary>
        private void ResetGoToWorldPos() {
            this.mGoToWorldPosAction = null;
            this.mGoToWorldPos = null;
            this.mGoToUnitID = 0;
            this.mLod = null;
            this.mSmooth = false;
        }
        #endregion

        #region KvkMonument

        /// <summary>
        /// CalcPassDay recomputes both on init, on season set and on day rollover.
        /// </summary>
        public int ActivityPassDay { get; private set; }
        public int MonumentOpenDay { get; private set; }
        public int ThroneID => this.mThroneID;
        public IReadOnlyList<int> MonumentIDs => this.mMonumentIDs;
        /// <summary>
        /// Lists every cached wonder ID, monuments and throne alike, unlike MonumentIDs, which
        /// holds monuments only.
        /// </summary>
        public IEnumerable<int> EnumerateMonumentIDs => this.Data.kvkWonderBattleInfos.Keys;

        public long ThroneVoteStartTime => this.mThroneVoteStartTime;
        public long ThroneVoteEndTime=> this.mThroneVoteEndTime;
        public int  ThroneOpenDay => this.mThroneOpenDay;
        /// <summary>
        /// mOpenDays is a sorted list without repeats of every open day of the season's monuments;
        /// mOpenDayMonuments maps each such day to the monument tile IDs open on it.
        /// </summary>
        private List<int>                        mOpenDays            = new List<int>();
        private Dictionary<int, List<int>> mOpenDayMonuments = new Dictionary<int, List<int>>();
        private List<int>                        mMonumentIDs              = new List<int>();
        private Extend.ExpdTileConfig            mExpdTileConfig;
        private int                              mThroneID;
        private int                              mThroneOpenDay;
        private long                             mThroneVoteStartTime;
        private long                             mThroneVoteEndTime;
        private long mThroneRefreshTimer;

        public bool IsInThroneVoting() {
            var now = GameTime.Time;
            // The start is inclusive and the end exclusive; both are 0 until a throne is first
            // found, so the check is false until then.
            return now >= this.mThroneVoteStartTime && now < this.mThroneVoteEndTime;
        }
        
        public int GetNextMonumentOpenDay() {
            // mOpenDays is sorted in ascending order, so this gives the smallest open day after
            // the current one: days [1, 3, 7] with current day 3 give 7, and current day 7 gives
            // 0.
            return this.mOpenDays.FirstOrDefault(openDay => openDay > this.MonumentOpenDay);
        }

        /// <summary>
        /// 获取纪念碑战斗信息。
        /// </summary>
        public KvkWonderBattleInfo GetKvkWonderBattleInfo(int monumentId) {
            return this.Data.kvkWonderBattleInfos.GetValueOrDefault(monumentId);
        }
        
        /// <summary>
        /// 获取开放日的纪念碑列表
        /// </summary>
        public List<int> GetOpenDayMonumentList(int openDay) {
            // Returns the cached list itself, so a caller's changes alter the schedule; an unknown
            // day gives a fresh empty list.
            return this.mOpenDayMonuments.TryGetValue(openDay, out var monumentIDs) ? monumentIDs : new List<int>();
        }
        
        public int GetTileIDByWonderID(int wonderID) {
            // The monument mapping is checked before the throne mapping; the result is 0 when
            // neither holds the wonder or no tile config is loaded.
            var config = this.mExpdTileConfig;
            if (config != null) {
                if (config.WonderID2MonumentID.TryGetValue(wonderID, out var monumentID)) {
                    return monumentID;
                }

                if (config.WonderID2ThroneID.TryGetValue(wonderID, out var throneID)) {
                    return throneID;
                }
            }

            return 0;
        }
        
        public bool CheckMonumentIsInOpenDay(int monumentId) {
            // True only for monuments scheduled on the current MonumentOpenDay.
            var openDayMonuments = GetOpenDayMonumentList(this.MonumentOpenDay);
            return openDayMonuments.Contains(monumentId);
        }

        /// <summary>
        /// 开始远征纪念碑战斗。
        /// </summary>
        public ErrorCode ReqStartExpdWonderBattle(int monumentId) {
            var battleInfo = this.Data.kvkWonderBattleInfos.GetValueOrDefault(monumentId);
            // A missing entry, or one without battle info, is reported as finished.
            if (battleInfo == null || battleInfo.wonderBattleInfo == null) {
                return ErrCode.ErrCodeExpdMonumentAlreadyInFinish;
            }
            return ReqStartExpdWonderBattle(battleInfo.wonderBattleInfo.unitID, monumentId, battleInfo.sceneMailBox, battleInfo.battleEndTime);
        }
        public ErrorCode ReqStartExpdWonderBattle(long unitID, int monumentId, EntityMailBox mailBox, long endTime) { 
            var err = CheckCanStartExpdWonderBattle(monumentId, mailBox, endTime);
            if (err != ErrCodeCommon.ErrCodeSuccess) {
                return err;
            }

            // A player already in a KVK wonder is sent back to the city unit instead. Otherwise a
            // confirmation box sends the request, but only if the player still exists when
            // confirmed. Success is returned in both cases, before the player answers.
            if (this.GetMeta<SceneMeta>().IsInKvkWonder) {
                UIHelper.GoToWorldByUnitID(G.CityID);
            } else {
                UIHelper.ShowMsgBoxOptions("", "Text_Actv_Go_Monument_tip", () => {
                    if (this.Player == null) {
                        return;
                    }

                    var req = new StartExpdWonderBattleReq {
                        monumentId = monumentId,
                        unitID     = unitID,
                        mailBox    = mailBox,
                        endTime    = endTime,
                        activityId = this.Data.expdActivityID,
                    };
                    this.SendGameMsg(req);
                });
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanStartExpdWonderBattle(int monumentId, EntityMailBox mailBox, long endTime) {

            // 检查联盟和赛季权限
            if (!this.GetMeta<UnionMeta>().HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (!this.CheckHasKvKSeasonAccess()) {
                return ErrCode.ErrCodeExpdUnionHasNoAccess;
            }

            // 检查纪念碑是否存活
            if (mailBox == null || GameCommon.GameTime.Time > endTime) {
                return ErrCode.ErrCodeExpdMonumentAlreadyInFinish;
            }
            
            // 检查纪念碑类型
            var wonderCfg = CKVKWonder.I(monumentId);
            // A missing wonder config falls back to template 0, and a missing cell template fails
            // the type test, so only WonderFish cells pass.
            var cellCfg = CKVKCellTemplate.I(wonderCfg?.CellTemplateID ?? 0);
            if (cellCfg?.Type != (int)KVKCellTemplate.CellDataType.WonderFish) {
                return ErrCode.ErrCodeExpdNotMonumentType;
            }
            
            // 检查与其他纪念碑的冲突
            var crossKvkWonderID = this.GetMeta<SceneMeta>().CrossKvkWonderID;
            // A player already in another wonder is refused; entering the same monument again
            // passes.
            if (crossKvkWonderID != 0 && crossKvkWonderID != monumentId) {
                return ErrCode.ErrCodeAlreadyJoinOtherKvkWonder;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Game)]
        private void OnStartExpdWonderBattleAck(StartExpdWonderBattleAck ack) {
            // Only the rejoin cooldown error gets a response, which is a cooldown tip.
            if ((ErrorCode)ack.errCode == ErrCode.ErrCodeCrossRejoinCD) {
                UIHelper.ShowCrossExitTimeTips();
            }
        }

        /// <summary>
        /// 批量更新纪念碑战斗信息。
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        private void OnBatchUpdateKvkWonderBattleInfosNtf(BatchUpdateKvkWonderBattleInfosNtf ntf) {
            D.I?.InfoFormat("OnBatchUpdateKvkWonderBattleInfosNtf: {0}", ntf.kvkWonderBattleInfo.Count);
            // While an activity is active, wonders in the cache but absent from the new batch are
            // passed to SceneMeta with the flag true before the cache is replaced as a whole; the
            // filters are then rebuilt and the remaining infos passed on.
            if (this.Data.expdActivityID > 0) {
                var sceneMeta = this.GetMeta<SceneMeta>();
                foreach (var old in this.Data.kvkWonderBattleInfos) {
                    if (old.Value?.wonderBattleInfo != null && !ntf.kvkWonderBattleInfo.ContainsKey(old.Key)) {
                        sceneMeta.UpdateWonderBattleInfo(old.Value.wonderBattleInfo, true);
                    }
                }
            }
            this.Data.kvkWonderBattleInfos.Clear();
            foreach (var kv in ntf.kvkWonderBattleInfo) {
                this.Data.kvkWonderBattleInfos[kv.Key] = kv.Value;
            }

            this.InitFilterInfo();
            this.UpdateKvkWonderBattleInfos();
        }
        
        public void UpdateKvkWonderBattleInfos() {
            // Does nothing without an activity; each cached info that has battle data is passed
            // with the default flag.
            if (this.Data.expdActivityID <= 0) {
                return;
            }

            var sceneMeta = this.GetMeta<SceneMeta>();
            foreach (var info in this.Data.kvkWonderBattleInfos.Values) {
                if (info.wonderBattleInfo != null) {
                    sceneMeta.UpdateWonderBattleInfo(info.wonderBattleInfo);
                }
            }
        }

        /// <summary>
        /// 单纪念碑战斗信息更新。
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        private void OnUpdateKvkWonderBattleInfoNtf(UpdateKvkWonderBattleInfoNtf ntf) {
            D.I?.InfoFormat("OnUpdateKvkWonderBattleInfoNtf: {0}", ntf.kvkWonderCfgID);
            // The cache is updated even without an activity, but SceneMeta and listeners only hear
            // of the change while one is active. When the new battle data is null, the old data is
            // handed over with the flag true; otherwise the new data is passed on.
            var oldData = this.Data.kvkWonderBattleInfos.GetValueOrDefault(ntf.kvkWonderCfgID);

            this.Data.kvkWonderBattleInfos[ntf.kvkWonderCfgID] = ntf.battleInfo;
            if (this.Data.expdActivityID > 0) {
                if (ntf.battleInfo.wonderBattleInfo == null) {
                    if (oldData != null && oldData.wonderBattleInfo != null) {
                        this.GetMeta<SceneMeta>().UpdateWonderBattleInfo(oldData.wonderBattleInfo, true);
                    }
                } else {
                    this.GetMeta<SceneMeta>().UpdateWonderBattleInfo(ntf.battleInfo.wonderBattleInfo);
                }
                EventMgr.I.FireEvent(TEventType.UpdateKvkWonderBattleInfo, ntf.kvkWonderCfgID);
            }
        }

        /// <summary>
        /// 纪念碑进攻/防守联盟信息更新。
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        private void OnUpdateKvkWonderVoteUnionIDsNtf(UpdateKvkWonderVoteUnionIDsNtf ntf) {
            D.I?.InfoFormat("OnUpdateKvkWonderVoteUnionIDsNtf: {0}", ntf.kvkWonderCfgID);
            var battleInfo = this.Data.kvkWonderBattleInfos.GetValueOrDefault(ntf.kvkWonderCfgID);
            // Unknown wonders are ignored; for known ones the list is replaced in place, so anyone
            // holding the same list instance sees the new IDs.
            if (battleInfo != null) {
                battleInfo.voteUnionIDs.Clear();
                battleInfo.voteUnionIDs.AddRange(ntf.voteUnionIDs);
                EventMgr.I.FireEvent(TEventType.OnKvkWonderVoteUnionIDsChanged, ntf.kvkWonderCfgID);
            }
        }

        private void OnPostInitKvkMonument() {
            this.InitKvkMonument();
            this.InitFilterInfo();
        }

        private void InitKvkMonument(){
            // Without a tile config for the season nothing is rebuilt and the previous schedule
            // stays. Each wonder mapped to a monument adds its open days to the set and its
            // monument ID to each day's list: wonder A open on [2, 4] and B on [4] give days [2,
            // 4], with day 4 listing both.
            this.mExpdTileConfig = this.GetExpdConfig();
            if (this.mExpdTileConfig == null) {
                return;
            }

            this.mOpenDays.Clear();
            var tempDays = new HashSet<int>();
            this.mOpenDayMonuments.Clear();
            foreach (var pair in this.mExpdTileConfig.WonderID2MonumentID) {
                var cfg = CKVKWonder.I(pair.Key);
                if (cfg != null) {
                    tempDays.UnionWith(cfg.OpenDayList);
                    foreach (var openDay in cfg.OpenDayList) {
                        if (!this.mOpenDayMonuments.TryGetValue(openDay, out var monumentIDs)) {
                            monumentIDs = new List<int>();
                            this.mOpenDayMonuments[openDay] = monumentIDs;
                        }
                        monumentIDs.Add(pair.Value);
                    }
                }
            }
            // The HashSet removes repeated days, and GetNextMonumentOpenDay relies on the sort.
            this.mOpenDays.AddRange(tempDays);
            this.mOpenDays.Sort();
            this.CalcPassDay();
        }

        private void InitFilterInfo() {
            // Rebuilds the monument IDs and throne data from the cached wonder infos by cell type;
            // a later throne entry overwrites an earlier one, and the vote timer is recomputed at
            // the end.
            this.mThroneID = 0;
            this.mThroneOpenDay = 0;
            this.mMonumentIDs.Clear();
            foreach (var battleInfo in this.Data.kvkWonderBattleInfos) {
                var wonderCfg = CKVKWonder.I(battleInfo.Key);
                if (wonderCfg != null) {
                    var cellCfg = CKVKCellTemplate.I(wonderCfg.CellTemplateID);
                    if (cellCfg != null) {
                        switch (cellCfg.Type) {
                            case (int)KVKCellTemplate.CellDataType.WonderFish:
                                this.mMonumentIDs.Add(battleInfo.Key);
                                break;
                            case (int)KVKCellTemplate.CellDataType.Throne:
                                this.mThroneID = battleInfo.Key;
                                this.mThroneOpenDay = wonderCfg.OpenDayList.FirstOrDefault();
                                // 86,400,000 ms is one day and 172,800,000 ms is two: the vote
                                // opens two days before the throne's open day begins and lasts one
                                // day. Open day 5 gives start + 4 days - 2 days = start + 2 days,
                                // ending at start + 3 days; a throne with no open days gets day 0,
                                // so the vote starts at start - 3 days.
                                this.mThroneVoteStartTime = this.ExpdStartTime + (this.mThroneOpenDay - 1) * 86_400_000L - 172_800_000L;
                                this.mThroneVoteEndTime = this.mThroneVoteStartTime + 86_400_000L; 
                                break;
                        }
                    }
                }
            }

            this.RefreshThroneTimer();
        }

        private void RefreshThroneTimer() {
            // At most one timer is pending. Before the vote it waits for the start, fires
            // ThroneVoteStart and reschedules, which then waits for the end and fires
            // ThroneVoteEnd; once the end has passed, no timer is set.
            this.CancelThroneTimer();
            if (this.mThroneID == 0) {
                return;
            }

            var now = GameCommon.GameTime.Time;
            if (this.mThroneVoteStartTime > now) {
                this.mThroneRefreshTimer = G.Timer.AddTimer((this.mThroneVoteStartTime - now), (dt) => {
                    EventMgr.I.FireEvent(TEventType.ThroneVoteStart);
                    this.RefreshThroneTimer();
                });
            } else if (this.mThroneVoteEndTime > now) {
                this.mThroneRefreshTimer = G.Timer.AddTimer(this.mThroneVoteEndTime - now, (dt) => {
                    EventMgr.I.FireEvent(TEventType.ThroneVoteEnd);
                    this.RefreshThroneTimer();
                });
            }
        }

        private void DayUpdateKvkMonument() {
            this.CalcPassDay();
        }
        
        private void CalcPassDay() {
            // Days are counted from UTC midnight of the start day and rounded up: a start at 15:00
            // and now at 10:00 the next day span 34 hours from that midnight, about 1.42 days,
            // which gives 2. MonumentOpenDay comes from ExpdUtils using the sorted open days.
            var startDate = GameCommon.GameTime.GetUtcDateTime(this.ExpdStartTime);
            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, DateTimeKind.Utc);
            var now = GameCommon.GameTime.GetUtcDateTime();
            var timeSpan = now - startDate;
            this.ActivityPassDay = (int)Math.Ceiling(timeSpan.TotalDays);
            this.MonumentOpenDay = Utils.ExpdUtils.GetCurrentShowDay(this.mOpenDays, this.ExpdStartTime);
        }
        
        private void SetKvkMonumentData(long activityID, int seasonCfgID) {
            // Rebuilds the schedule from the season config already stored in Data.
            this.InitKvkMonument();
        }

        private void ClearKvkMonumentData(long activityID, int seasonCfgID) {
            // Empties the schedule, the current open day and the monument and throne IDs.
            this.mOpenDays.Clear();
            this.mOpenDayMonuments.Clear();
            this.MonumentOpenDay = 0;
            this.mMonumentIDs.Clear();
            this.mThroneID = 0;
        }

        private void CancelThroneTimer() {
            // A timer ID of 0 means no timer is pending.
            if (this.mThroneRefreshTimer != 0) {
                G.Timer.DelTimer(this.mThroneRefreshTimer);
                this.mThroneRefreshTimer = 0;
            }
        }
        #endregion

        #region 迷雾系统信息战报

        /// <summary>
        /// 玩家请求远征地图日志
        /// </summary>
        public void PullExpdLog(long lastEndTime) {
            var unionMeta = this.GetMeta<UnionMeta>();
            // Without a union nothing is sent and no error is reported.
            if (!unionMeta.HaveUnion) {
                return;
            }

            var req = new PullExpdLogReq {
                lastEndTime = lastEndTime
            };
            this.SendGameMsg(req);
        }

        /// <summary>
        /// 玩家请求远征地图日志Ack
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        private void OnPullExpdLogAck(PullExpdLogAck ack) {
            // A failure is ignored; a success forwards both log sets through UpdateExpdLog.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                return;
            }

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateExpdLog, ack.expdLogInfos, ack.unionExpdLogInfo);
        }

        /// <summary>
        /// 获取当前玩家受到的怪物debuff容器描述
        /// </summary>
        public string GetExpdMonsterDebuffCountStr() {
            long notAffectedTimes = this.GetMeta<NumericMeta>().NumericData.NotAffectedTimes;
            // The debuff count is today's kills minus NotAffectedTimes, capped at
            // KVKEchoMasterDailyDebuffNumMax: 7 kills, 2 unaffected and a cap of 3 give 3, and
            // with an affix value of 10 the shown value is 30. A zero or negative count, a missing
            // season template or a zero affix gives an empty string.
            int debuffCount = (int)Math.Min(this.Data.dailyKilledExpdMonsterCount - notAffectedTimes, CConstCfg.Instance.KVKEchoMasterDailyDebuffNumMax);
            if (debuffCount > 0) {
                var expdConfig = CKvkTemplate.I(this.Data.expdSeasonCfgID);
                if (expdConfig == null) {
                    return "";
                }

                int affixType = expdConfig.MonsterBattleDeBuff;
                int affixVal = CBuffTemplate.I(affixType)?.AffixVal ?? 0;
                affixVal *= debuffCount;
                if (affixVal == 0) {
                    return "";
                }
                return UIHelper.GetAffixInfo(affixType, affixVal, false);
            }

            return "";
        }

        /// <summary>
        /// 根据回声怪物等级寻找怪物
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public ErrorCode ReqFindExpdMonsterUnit(int level) {
            // The checks run first; the reply is handled in OnFindExpdMonsterUnitAck.
            ErrorCode err = CheckCanFindExpdMonsterUnit(level);
            if (!err)
                return err;
            var req = new FindExpdMonsterUnitReq {
                level = level
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public (long min, long max) GetExpdMonsterPowerRange(int level) {
            // Gives (0, 0) when no activity is set, when no scene is returned or when the scene
            // has no monster system.
            if (this.ExpdActivityID == 0) {
                return (0, 0);
            }

            return G.GetScene(this.ExpdActivityID, false)?.GetSystem<ExpdMonsterSystem>()?.GetExpdMonsterPowerRange(level) ?? (0, 0);
        }

        /// <summary>
        /// 根据回声怪物等级寻找怪物回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Game)]
        private void OnFindExpdMonsterUnitAck(FindExpdMonsterUnitAck ack) {
            // Navigates to and selects the first unit found, but only if the scene exists; an
            // empty list shows a not-found tip. The event fires either way with the full list.
            if (ack.units.Count > 0) {
                if(G.GetScene(this.Data.expdActivityID, false)!= null)
                    UIHelper.GoToExpdMapByUnitIDAndSelectUnit(this.Data.expdActivityID, ack.units[0].unitID, 1);
            }
            else {
                UIHelper.PopTips("Text_EchoMonsterSearch_CannotFind");
            }

            Event.FireEvent(TEventType.OnFindExpdMonsterAck, ack.units);
        }

        /// <summary>
        /// 当前地图击杀怪物数增加通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Game)]
        private void OnFindExpdMonsterUnitAck(UpdateKillExpdMonsterSuccessNtf ntf) {
            // Counts today's kills; OnDayUpdate resets it and GetExpdMonsterDebuffCountStr reads
            // it.
            this.Data.dailyKilledExpdMonsterCount++;
        }

        private ErrorCode CheckCanFindExpdMonsterUnit(int level) {
            //远征玩家才会查询
            var unionMeta = this.GetMeta<UnionMeta>();
            // Checks run in order: union, active activity, level config, then the loaded scene.
            if (!unionMeta.HaveUnion) {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (this.Data.expdActivityID == 0) {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }
            //等级数据检查
            if (!CKVKEchoMonsterLevel.ContainsKey(level)) {
                return ErrCode.ErrCodeExpdMonsterLeverCfgNotExisted;
            }
            //检查地图数据
            if (G.GetScene(this.Data.expdActivityID, true) == null) {
                return ErrCode.ErrCodeExpdNotEnterScene;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        public Extend.ExpdTileConfig GetExpdConfig() {
            // Null while no season config is set, so callers such as InitKvkMonument skip their
            // work.
            if (this.Data.expdSeasonCfgID <= 0) {
                return null;
            }
            return Extend.ExpdTileConfig.GetExpdTileConfig(this.Data.expdSeasonCfgID);
        }

        public Extend.StaticExpdTile GetExpdTile(int tileID) {
            // Null without a season config or when the tile config is missing.
            if (this.Data.expdSeasonCfgID <= 0) {
                return null;
            }
            return this.GetExpdConfig()?.GetTile(tileID);
        }
    }
}
