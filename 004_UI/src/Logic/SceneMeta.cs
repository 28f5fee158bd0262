/*
 * Keeps the player's scene and world-map state on the client. It turns UI calls into game server
 * requests and handles the matching replies and notices marked with MsgHandler. Request methods
 * check local conditions such as cost, cooldown and troop state, then send a message; the returned
 * ErrorCode only says whether the request went out. Replies update the synced Data fields or
 * private caches and fire EventMgr events for the UI. A world-map jump target is stored by
 * TryEnterWorldMap and used when the scene-loaded event arrives; it is cleared on failure, leave,
 * recall or destroy. Cross-server state, wonder battle records, attack warnings and pack-rally
 * monsters live here, and server record cache replies are matched to their awaiting callers by an
 * incrementing request ID.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using System;
using System.Collections.Generic;
using System.Threading;
using GameCommon.Const;
using GameCommon.Pool;
using alteria;
using UnityEngine;
using GameEvent;
using GARBEZO;
using UI;
using G = Logic.G;
using GameCommon.Cfg;

namespace Logic
{
    /// <summary>
    /// 场景
    /// </summary>
    [Name("scene")]
    public sealed class SceneMeta : PlayerMetaBase<DataModel.SceneData>
    {
        /// <summary>
        /// 跳转到世界地图后执行的回调
        /// </summary>
        private Action mGoToWorldPosAction;

        /// <summary>
        /// 世界地图中，跳转到的位置
        /// </summary>
        private Vector3? mGoToWorldPos;

        /// <summary>
        /// 跳转到的目标的ID
        /// </summary>
        private long mGoToUnitID;
        
        /// <summary>
        /// 是否进入过大世界
        /// </summary>
        private bool mEnterMap;

        /// <summary>
        /// Reads the stored city coordinate; OnInit fills cityPos with a zero position when it is
        /// absent, so this getter does not dereference a null Coord.
        /// </summary>
        public Vector3 Position => Data.cityPos.Pos3;

        /// <summary>
        /// Read-only view of the pack-rally monster table, so callers cannot change it. The table
        /// is rebuilt on the online register reply and changed one entry at a time by the add and
        /// remove notifications.
        /// </summary>
        public IReadOnlyDictionary<long, PackRallyMonsterInfo> PackRallyMonsterInfos => mPackRallyMonsterInfos;
        /// <summary>
        /// Keyed by each monster's unitID, so a repeated ID replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<long, PackRallyMonsterInfo> mPackRallyMonsterInfos = new Dictionary<long, PackRallyMonsterInfo>();

        /// <summary>
        /// 获取侦查资源值
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="resId"></param>
        /// <returns></returns>
        public long GetScoutResValue(long playerId, int resId)
        {
            // Returns -1 both when the player was never scouted and when the result has expired,
            // so callers can tell "no data" from a stored amount of 0.
            if (!Data.scoutInfos.TryGetValue(playerId, out ScoutInfo scoutInfo))
            {
                return -1;
            }

            // Expiry is inclusive: with scoutEndTime 1000, a read at time 1000 already counts as
            // expired. The stale entry is then removed from Data as a side effect of this getter.
            if (GameTime.Time >= scoutInfo.scoutEndTime)
            {
                Data.scoutInfos.Remove(playerId);
                return -1;
            }
            // A live scout result that lacks this resource ID yields 0 rather than -1.
            return scoutInfo.resDict.GetValueOrDefault(resId, 0L);
        }

        /// <summary>
        /// 发起侦查请求
        /// </summary>
        /// <param name="mailbox">mailbox</param>
        /// <param name="playerID">侦查的玩家ID</param>
        /// <param name="unitID">野怪ID</param>
        /// <param name="unitType">单位类型</param>
        /// <returns></returns>
        public ErrorCode ReqScout(EntityUnitMailBox mailbox, long playerID, long unitID, int unitType)
        {
            // Checks run in this order and the first failure is returned: a zero player ID with
            // unit type 2, scouting oneself, a missing mailbox, then the configured cost in
            // resource 1001.
            if (playerID == 0 && unitType == 2)
            {
                return ErrCode.ErrCodeScoutInvalidPlayerID;
            }

            if (playerID == Player.ID)
            {
                return ErrCode.ErrCodeScoutSelf;
            }

            if (mailbox == null)
            {
                return ErrCodeCommon.ErrCodeInvalidMailbox;
            }
            
            // ErrorCode is tested with logical not, so it converts to false on failure. The cost
            // is only checked here, not deducted.
            ErrorCode ret = this.GetMeta<ResMeta>().IsResEnough(1001, CConstCfg.Instance.ScoutCostGoldCount);
            if (!ret)
            {
                return ret;
            }

            ScoutReq req = new ScoutReq
            {
                playerID = playerID,
                unitID = unitID,
                unitType = unitType,
                mailbox = mailbox
            };
            // Success only means the request was sent; the outcome arrives in OnScoutAck.
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 侦查请求回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnScoutAck(ScoutAck ack)
        {
            // Any error code ends handling silently, with no tip and no event.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // The success tip is shown even when the reply carries no info.
            UIHelper.PopTips("Text_Scout_Success");
            if (ack.info == null)
            {
                return;
            }
            // Only unit type 2 results are stored in Data, which is what GetScoutResValue later
            // reads. Other types are only announced through the event below.
            if (ack.info.unitType == 2)
            {
                Data.AddScoutData(ack.info);
            }
            ScoutInfo info = ack.info;
            // Listeners get the player, unit, type and unique IDs for every successful scout that
            // carries info.
            EventMgr.I.FireEvent(TEventType.OnScoutSuccess, info.playerID, info.unitID, info.unitType, info.uniqueID);
        }

        /// <summary>
        /// 更新包围野怪信息
        /// </summary>
        /// <param name="infos"></param>
        private void UpdatePackRallyMonsterInfos(List<PackRallyMonsterInfo> infos)
        {
            // Full replacement: entries missing from the new list are dropped before the table is
            // refilled.
            mPackRallyMonsterInfos.Clear();
            foreach (PackRallyMonsterInfo info in infos)
            {
                // Indexer assignment, so a duplicate unitID in the list keeps the last one.
                mPackRallyMonsterInfos[info.unitID] = info;
            }
            EventMgr.I.FireEvent(TEventType.OnRefreshPackRallyMonsterInfos);
        }
        
        /// <summary>
        /// 添加包围野怪
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnAddPackRallyMonsterInfoNtf(AddPackRallyMonsterInfoNtf ntf)
        {
            // Adds or overwrites by unitID; the table event fires before the red point is touched.
            mPackRallyMonsterInfos[ntf.packMonsterInfo.unitID] = ntf.packMonsterInfo;
            EventMgr.I.FireEvent(TEventType.OnRefreshPackRallyMonsterInfos);
            
            // Clears the read data for the exclusive rally red point so the new monster counts as
            // unread, then asks for a red point refresh.
            Singleton<Red.RedPointManager>.Instance.ClearReadData(Red.RedPointType.ExclusiveRally);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ExclusiveRally);
        }

        /// <summary>
        /// 移除包围野怪
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnRemovePackRallyMonsterInfoNtf(RemovePackRallyMonsterInfoNtf ntf)
        {
            // The refresh event fires only when an entry with that ID was actually present.
            if (mPackRallyMonsterInfos.Remove(ntf.removeId))
            {
                EventMgr.I.FireEvent(TEventType.OnRefreshPackRallyMonsterInfos);
            }
        }

        /// <summary>
        /// 侦查提醒
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateBeScoutTipNtf(UpdateBeScoutTipNtf ntf)
        {
            // Only forwards the scouting player's name; nothing is stored.
            EventMgr.I.FireEvent(TEventType.OnUpdateBeScoutTipNtf, ntf.playerName);
        }

        /// <summary>
        /// 请求地图寻路
        /// </summary>
        /// <param name="targetID"> 目标ID </param>
        /// <param name="targetPos"> 目标位置 </param>
        public void ReqGetMeshPaths(long targetID, Vector3 targetPos ,int resIndex)
        {
            // The target ID is sent as the obstacle ID; the path result comes back through
            // OnGetMeshPathsAck.
            GetMeshPathsReq req = new GetMeshPathsReq
            {
                obstacleID = targetID,
                targetPos = new Vec3 { V3 = targetPos },
                resIndex = resIndex
            };
            SendGameMsg(req);
        }

        /// <summary>
        /// 请求地图寻路回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnGetMeshPathsAck(GetMeshPathsAck ack)
        {
            // Failed replies are dropped, so listeners of OnGetMeshPathsAck only ever see
            // successful acks.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.OnGetMeshPathsAck, ack);
        }

        /// <summary>
        /// 请求查找城市障碍物
        /// </summary>
        /// <param name="targetPos"></param>
        /// <param name="seaArea"></param>
        public void ReqFindCityUnit(Vector3 targetPos, SeaAreaFlag seaArea)
        {
            // The given position is sent as the search start point, together with the sea area
            // flag.
            FindCityUnitReq req = new FindCityUnitReq
            {
                startPoint = new Vec3 { V3 = targetPos },
                seaArea = seaArea
            };
            SendGameMsg(req);
        }

        /// <summary>
        /// 查找城市障碍物回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnFindCityUnitAck(FindCityUnitAck ack)
        {
            // As with path requests, only successful replies reach listeners.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.OnFindCityUnitAck, ack);
        }

        #region 入侵/KVK

        /// <summary>
        /// 跨服类型
        /// </summary>
        public CrossType CrossType
        {
            // Derived from crossServerID on every read. 0 means not crossing; otherwise
            // CommonConst decides, so any nonzero ID that is not a KvK server counts as Invade.
            get
            {
                if (Data.crossServerID == 0)
                {
                    return CrossType.None;
                }
                return CommonConst.IsKvKServer(Data.crossServerID) ? CrossType.KvK : CrossType.Invade;
            }
        }
        
        /// <summary>
        /// 当前场景所在服务器ID
        /// </summary>
        public int GetSceneServerId()
        {
            // Outside cross-server play the player's own server is the scene server; otherwise it
            // is the cross server ID from Data.
            if (CrossType == CrossType.None)
            {
                return Player.ServerID;
            }

            return CrossServerID;
        }

        /// <summary>
        /// 场景是否已匹配（跨服类型，跨服服务器id，跨服场景id）
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="sceneID"></param>
        /// <returns></returns>
        public bool IsSceneMatched(int serverId, long sceneID)
        {
            // Both parts must match. GetSceneID returns -1 when not in a cross scene, so a home
            // scene only matches a sceneID of -1.
            return IsSceneServerMatched(serverId) && sceneID == GetSceneID();
        }
        
        /// <summary>
        /// 场景服务器是否已匹配
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public bool IsSceneServerMatched(int serverId)
        {
            // Compares through Utils.M.IsSameServer rather than plain equality.
            return Utils.M.IsSameServer(GetSceneServerId(), serverId);
        }
        
        /// <summary>
        /// 是否处于跨服状态（入侵 or KVK）
        /// </summary>
        public bool IsCrossing => CrossType != CrossType.None;

        /// <summary>
        /// 是否入侵
        /// </summary>
        public bool IsInvading => CrossType == CrossType.Invade;

        /// <summary>
        /// 是否Kvk
        /// </summary>
        public bool IsInKvK => CrossType == CrossType.KvK;

        /// <summary>
        /// KvK奇观充能战场类型
        /// </summary>
        public bool IsInKvkWonder => Data.crossKvkWonderID > 0;
        
        /// <summary>
        /// 跨服活动ID
        /// </summary>
        public long CrossActivityID => Data.crossActivityID;

        /// <summary>
        /// 跨服服务器ID
        /// </summary>
        public int CrossServerID => Data.crossServerID;
        
        /// <summary>
        /// 跨服结束时间
        /// </summary>
        public long CrossExitTime => Data.crossExitTime;
        
        /// <summary>
        /// 跨服场景ID
        /// </summary>
        public long CrossSceneID => Data.crossSceneID;

        /// <summary>
        /// 当前跨服结束时间，-1代表无限制
        /// </summary>
        public long CrossEndTime => Data.crossEndTime;

        /// <summary>
        /// KvK奇观ID
        /// </summary>
        public int CrossKvkWonderID => Data.crossKvkWonderID;
        
        /// <summary>
        /// 获取当前场景ID，跨服场景返回跨服场景ID
        /// </summary>
        /// <returns></returns>
        public long GetSceneID()
        {
            // A crossSceneID of 0 is reported as -1, and TryEnterWorldMap passes this value to
            // GameStateModule.
            if (Data.crossSceneID == 0)
            {
                return -1;
            }
            return Data.crossSceneID;
        }

        /// <summary>
        /// KvK奇观和王座
        /// </summary>
        /// <returns></returns>
        public bool InKvkWonderAndThrone()
        {
            // A positive crossKvkWonderID alone is enough, whatever the cross type.
            if (IsInKvkWonder)
            {
                return true;
            }

            // Otherwise only KvK can qualify. The activity config's ContentID (0 if the config is
            // missing) selects a KvK config. A null config compares as false, so the result is
            // true only when KVKTemple is above 0.
            if (IsInKvK)
            {
                long activeID = CrossActivityID;
                ActivityMeta meta = this.GetMeta<ActivityMeta>();
                return CActvKvk.I(meta.GetActivityCfg(activeID)?.ContentID ?? 0)?.KVKTemple > 0;
            }

            return false;
        }

        /// <summary>
        /// 开始跨服场景
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnStartCrossNtf(StartCrossNtf ntf)
        {
            // 通知进入大世界
            GameStateModule stateModule = GameApp.I.GetModule<GameStateModule>();
            // Enters the cross scene's map with no target position or unit; the pending jump
            // target is not touched here.
            stateModule.EnterWorldMap(ntf.sceneID, null, 0, 0, false, ntf.crossMapID);
        }

        /// <summary>
        /// 开始回归跨服
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnStartRecallCrossNtf(StartRecallCrossNtf ntf)
        {
            // 通知进入大世界
            ResetGoToWorldPos();
            // The pending jump target is cleared first. The own map is entered only when the
            // notice asks for it, while the exit time is recorded either way.
            if (ntf.enterMap)
            {
                GameStateModule stateModule = GameApp.I.GetModule<GameStateModule>();
                stateModule.EnterWorldMap(ntf.sceneID, null, 0, 0, false, ntf.ownMapID);
            }
            Data.crossExitTime = ntf.exitTime;
        }
        
        /// <summary>
        /// 收到跨服状态更新信息
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateCrossInfoNtf(UpdateCrossInfoNtf ntf)
        {
            // 记录跨服前跨服状态
            CrossType preCrossType = CrossType;
            // The previous scene ID is kept so the code below can detect entering, leaving or
            // switching a cross scene.
            long oldSceneID = Data.crossSceneID;
            _ = Data.crossServerID;
            // From here Data holds the new cross state, so CrossType now reports the new type;
            // preCrossType was read before this point.
            Data.crossServerID = ntf.serverID;
            Data.crossActivityID = ntf.crossActivityID;
            Data.crossSceneID = ntf.crossSceneID;
            Data.crossKvkWonderID = ntf.crossKvkWonderID;
            Data.crossEndTime = ntf.crossEndTime;
            
            // 通知玩家跨服状态发生变化
            if (preCrossType == CrossType.Invade)
            {
                // The event is chosen by the previous type. Leaving or updating an invasion fires
                // InvadeStateChanged; coming from None fires neither of these two events.
                EventMgr.I.FireEvent(TEventType.InvadeStateChanged);
            }
            else if(preCrossType == CrossType.KvK)
            {
                EventMgr.I.FireEvent(TEventType.KvKStateChanged);
            }

            // 玩家进出入侵，主动拉取一下
            if (oldSceneID != Data.crossSceneID)
            {
                // Any scene ID change, in or out, refetches union war data and fires
                // CrossStateChanged.
                this.GetMeta<UnionMeta>().ReqGetUnionWar();
                EventMgr.I.FireEvent(TEventType.CrossStateChanged);
            }
            
            // 清除战斗信息
            if (Data.crossSceneID == 0 && oldSceneID != 0)
            {
                // Only on leaving (new scene 0, old nonzero) are the wonder battle records cleared
                // and the old scene's entity deleted, looked up by the old scene ID.
                ClearWonderBattleInfos();
                
                EntityManager em = GameApp.I.GetModule<EntityManager>();
                if (em.HasEntity(oldSceneID))
                {
                    em.DelEntity(oldSceneID);
                }
            }
        }

        #endregion
        
        /// <summary>
        /// City unit ID and coordinate come straight from the synced Data.
        /// </summary>
        public long CityID => Data.cityID;

        public Coord CityPos => Data.cityPos;

        /// <summary>
        /// Returns the live list itself; UpdateWarningInfos keeps it sorted by ascending endTime.
        /// </summary>
        public List<BeAttackWarningInfo> WarningInfos => mWarningInfos;
        private List<BeAttackWarningInfo> mWarningInfos = new List<BeAttackWarningInfo>();

        /// <summary>
        /// 是否在保护状态
        /// </summary>
        public bool InProtectStage { get; private set; }

        /// <summary>
        /// 奇观战赛季数
        /// </summary>
        public int WonderSeasonNum { get; set; }
        
        /// <summary>
        /// 服务器地图数据
        /// </summary>
        public ServerMapData ServerMapData => mServerMapData;
        
        /// <summary>
        /// 初始化
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();
            // base.OnInit runs first. The scene-loaded listener is registered with this as owner,
            // so OnDestroy can remove it with UnregisterEvent(this).
            EventMgr.I.RegisterEvent<long, SceneMode, Vec3>(TEventType.OnSceneLoaded, OnSceneLoaded, this);
            // Makes sure a Coord exists before any server value arrives, so Position reads a zero
            // vector instead of failing.
            if (Data.cityPos == null)
            {
                Data.cityPos = new Coord
                {
                    Pos3 = Vector3.zero
                };
            }
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public override void OnDestroy()
        {
            // Pending jump state is cleared, and every listener owned by this object is removed,
            // before the base teardown runs.
            ResetGoToWorldPos();
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        /// <summary>
        /// 尝试进入世界大地图
        /// </summary>
        /// <param name="pos">在地图上所在的位置</param>
        /// <param name="unitID">跳转到的目标ID</param>
        /// <param name="action">回调</param>
        public void TryEnterWorldMap(Vector3? pos = null, long unitID = 0,System.Action action = null)
        {
            // When the world map feature is locked this does nothing and keeps any earlier pending
            // target.
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.WorldMap))
            {
                return;
            }

            // The target is stored before entering so that OnSceneLoaded can use it once the map
            // scene loads. A new call overwrites any earlier pending target.
            mGoToWorldPosAction = action;
            mGoToWorldPos = pos;
            mGoToUnitID = unitID;

            GameStateModule stateModule = GameApp.I.GetModule<GameStateModule>();
            // The scene ID here is -1 when not in a cross scene.
            stateModule.EnterWorldMap(GetSceneID(), pos, unitID);
        }

        /// <summary>
        /// 请求进入世界地图
        /// </summary>
        public void RequestEnterWorldMap(Vector3? pos,long unitID)
        {
            // unitID is always set; pos is included only when one is given.
            EnterWorldMapReq req = new EnterWorldMapReq();
            req.unitID = unitID;
            if (pos != null)
            {
                Vec3 targetPos = new Vec3();
                targetPos.V3 = pos.Value;
                req.pos = targetPos;
            }
            // Sent through G.Player rather than this meta's own SendGameMsg.
            G.Player.SendGameMsg(req);
        }
        
        /// <summary>
        /// 进入世界地图回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnEnterWorldMapAck(EnterWorldMapAck ack)
        {
            // The event fires with the error code before any state change, on success and failure
            // alike.
            EventMgr.I.FireEvent(TEventType.EnterWorldMapAck, (ErrorCode)ack.errCode);
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                // On failure the pending jump target is discarded, so a later scene load does not
                // act on it.
                ResetGoToWorldPos();
                return;
            }
            mEnterMap = true;
            // The city position is replaced with a fresh Coord only when the reply carries one.
            if (ack.cityPos != null)
            {
                Data.cityPos = new Coord { Pos3 = ack.cityPos.Pos3 };
            }
        }
        
        private void OnSceneLoaded(long sceneID, SceneMode sceneMode, Vec3 enterPos)
        {
            // Only map-mode loads of the current scene trigger the pending jump; other loads leave
            // the target in place.
            if (sceneMode != SceneMode.Map)
            {
                return;
            }

            if (sceneID != G.CurSceneID)
            {
                return;
            }

            GoToWorldEnterPos(enterPos);
        }

        /// <summary>
        /// 丢失地图服务器通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnLoseMapServerNtf(LoseMapServerNtf ntf)
        {
            // Logs, notifies listeners and marks the map as not entered; the pending jump target
            // is kept.
            D.I?.Info("OnLoseMapServerNtf");
            EventMgr.I.FireEvent(TEventType.LoseMapServer);
            mEnterMap = false;
        }
        
        /// <summary>
        /// 请求离开地图
        /// </summary>
        public void ReqLeaveCurrentMap()
        {
            // Sends an empty request; state is reset only when the reply arrives.
            LeaveCurrentMapReq req = new LeaveCurrentMapReq();
            SendGameMsg(req);
        }
        
        /// <summary>
        /// 离开地图回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnLeaveCurrentMapAck(LeaveCurrentMapAck ack)
        {
            // The reply's error code is not checked: any reply clears the pending target and the
            // entered flag.
            ResetGoToWorldPos();
            mEnterMap = false;
        }

        /// <summary>
        /// 进入地图出生点
        /// </summary>
        /// <param name="enterPos"></param>
        private void GoToWorldEnterPos(Vec3 enterPos)
        {
            // A null entry point, or no pending target (no position and unit ID 0), leaves nothing
            // to do and keeps the pending state as it is.
            if (enterPos == null)
            {
                return;
            }

            if (mGoToWorldPos == null && mGoToUnitID == 0)
            {
                return;
            }

            // Unit ID takes priority. When it is 0 the jump uses the scene's entry point enterPos,
            // not the stored mGoToWorldPos, which only decides that a jump is wanted.
            if (mGoToUnitID == 0)
            {
                UIHelper.GoToWorldByPosition(enterPos.V3, mGoToWorldPosAction);
            }
            else
            {
                UIHelper.GoToWorldByUnitID(mGoToUnitID, mGoToWorldPosAction);
            }

            // Cleared after use, so each TryEnterWorldMap produces at most one jump.
            ResetGoToWorldPos();
        }
        
        /// <summary>
        /// 请求回复城市HP
        /// </summary>
        /// <returns></returns>
        public ErrorCode ReqRecoverCityHp()
        {
            // Only checks resource 1002 against the configured recovery cost; the request itself
            // carries no data.
            ErrorCode ret = this.GetMeta<ResMeta>().IsResEnough(1002, CConstCfg.Instance.HomecityHPRecoverCost);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }
            
            RecoverCityHpReq req = new RecoverCityHpReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 回复城市HP回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnRecoverCityHpAck(RecoverCityHpAck ack)
        {
        }
        
        /// <summary>
        /// 是否可以传送
        /// </summary>
        /// <returns></returns>
        public ErrorCode CanTeleport(Vector3 pos, Vector3 center, int teleportItemCfgID, int skillId)
        {
            // Checks return the first failure in order. A hero skill teleport (skillId above 0)
            // skips only the range and item checks, not the troop checks.
            TroopMeta troopMeta = this.GetMeta<TroopMeta>();
            
            // 只有集结部队时不能传送
            if (troopMeta.IsOnlyHaveRallyTroop)
            {
                return ErrCode.ErrCodeCityExistsRallyTroop;
            }
            
            // Any occupied troop blocks teleporting, even one that is not a rally troop.
            int troopCount = troopMeta.TroopOccupiedCount;
            if (troopCount > 0)
            {
                return ErrCode.ErrCodeCityExistsTroop;
            }

            // 英雄技能有传送
            if (skillId > 0)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }

            // The free-teleport item has no range limit (distance 0). Every other item must land
            // within GuildTpRadius of center.
            int distance = teleportItemCfgID == CConstCfg.Instance.FreedomTeleportItemID
                ? 0
                : CConstCfg.Instance.GuildTpRadius;
            // Squared lengths avoid a square root. With radius 10 and center at the origin, pos
            // (6,0,8) gives 100, which is not above 100 and passes; (7,0,8) gives 113 and fails.
            if (distance > 0)
            {
                // GuildTpRadius
                if (Vector3.SqrMagnitude(center - pos) > distance * distance)
                {
                    return ErrCode.ErrCodeCityCannotPlace;
                }
            }

            StorageMeta meta = this.GetMeta<StorageMeta>();
            // One unit of the given item is required.
            ErrorCode ret = meta.CheckItemEnough(teleportItemCfgID, 1);
            if (!ret)
            {
                // 自由传送道具不够则检查是否可用钻石代替
                if (teleportItemCfgID == CConstCfg.Instance.FreedomTeleportItemID)
                {
                    // Only the free-teleport item falls back to resource 1002 at the configured
                    // count; for any other item the shortage error is returned.
                    ret = meta.CheckItemEnough(1002, CConstCfg.Instance.FreedomTeleportDiamond, null, true);
                    if (!ret)
                    {
                        return ret;
                    }
                }
                else
                {
                    return ret;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求传送
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="teleportItemCfgID"></param>
        /// <returns></returns>
        public ErrorCode RequestTeleport(Vector3 pos, Vector3 center, int teleportItemCfgID)
        {
            // Skill ID 0 forces the full check, including range and item cost.
            ErrorCode ret = CanTeleport(pos, center, teleportItemCfgID, 0);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }
            
            // Only the target and item ID are sent; the answer comes through OnTeleportCityAck.
            TeleportCityReq req = new TeleportCityReq
            {
                coord = new Coord { Pos3 = pos },
                teleportItemCfgID = teleportItemCfgID
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 联盟创建时请求传送
        /// </summary>
        /// <returns></returns>
        public ErrorCode RequestAutoTeleportOnUnionCreated()
        {
            // Requires a union and that this player leads it. The request carries only the
            // onUnionCreated flag, with no position.
            UnionMeta unionMeta = this.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (unionMeta.UnionLeaderID != Player.ID)
            {
                return ErrCode.ErrCodeUnionClassNumLimit;
            }

            TeleportCityReq req = new TeleportCityReq
            {
                onUnionCreated = true
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求传送回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnTeleportCityAck(TeleportCityAck ack)
        {
            // The event fires with the reply's coordinate whatever the error code; only a success
            // moves the stored city position.
            EventMgr.I.FireEvent(TEventType.TeleportCity, ack.coord.Pos3, (ErrorCode)ack.errCode);
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.cityPos = new Coord { Pos3 = ack.coord.Pos3 };
            }
        }
        
        /// <summary>
        /// 玩家上线注册地图回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnMapPlayerOnlineRegisterAck(MapPlayerOnlineRegisterAck ack)
        {
            // The online registration reply seeds protection state, warnings, wonder season and
            // pack-rally monsters in one pass.
            InProtectStage = ack.inProtectStage;
            UpdateWarningInfos(ack.warningInfos.Values);
            WonderSeasonNum = ack.wonderSeasonNum;
            UpdatePackRallyMonsterInfos(ack.packMonsterInfos);

            // Assistance count and wonder battle records are only taken while in a union;
            // otherwise the existing records stay unchanged.
            if (this.GetMeta<UnionMeta>().HaveUnion)
            {
                this.GetMeta<UnionMeta>().UpdateAssistanceCount(ack.assistanceCount);
                UpdateAllWonderBattleInfos(ack.wonderBattleInfos);
            }
        }
        
        /// <summary>
        /// 玩家保护状态更新通知（进入大世界/保护期失效）
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateUnitProtectNtf(UpdateUnitProtectNtf ntf)
        {
            // Only replaces the flag; no event fires.
            InProtectStage = ntf.inProtectStage;
        }
        
        /// <summary>
        /// 奇观战赛季数更新通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateWonderSeasonNumNtf(UpdateWonderSeasonNumNtf ntf)
        {
            // No event fires; readers see the new number on their next read.
            WonderSeasonNum = ntf.seasonNum;
        }

        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateBeAttackWarningNtf(UpdateBeAttackWarningNtf ntf)
        {
            // The notice's isNew decides whether the warning red dot is forced on.
            UpdateWarningInfos(ntf.warningInfos.Values, ntf.isNew);
        }

        private void UpdateWarningInfos(IEnumerable<BeAttackWarningInfo> warningInfos, bool isNew = false)
        {
            // The whole list is replaced, then sorted by ascending endTime so the last entry has
            // the latest end.
            mWarningInfos.Clear();
            mWarningInfos.AddRange(warningInfos);
            mWarningInfos.Sort((a, b) => a.endTime.CompareTo(b.endTime));
            EventMgr.I.FireEvent(TEventType.OnBeAttackWarningChanged, mWarningInfos);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Warning);
            // Read time is recomputed after the list change so the battle-info red point covers
            // the new set.
            UpdateReadTime();
            // New warnings turn the red dot on. A non-new update turns it off only when the list
            // became empty; otherwise the dot is left as it was.
            if (isNew)
            {
                EventMgr.I.FireEvent(TEventType.OnShowWarningRed, true);
            }
            else if (mWarningInfos.Count == 0)
            {
                EventMgr.I.FireEvent(TEventType.OnShowWarningRed, false);
            }
        }

        private void ResetGoToWorldPos()
        {
            // Clears the callback, position and unit ID together; GoToWorldEnterPos treats a null
            // position with unit ID 0 as no pending target.
            mGoToWorldPosAction = null;
            mGoToWorldPos = null;
            mGoToUnitID = 0;
        }

        private void UpdateReadTime()
        {
            // -1 marks "not set" for both bounds.
            long minStartTime = -1;
            long maxEndTime = -1;
            if (mWarningInfos.Count > 0)
            {
                // The list is sorted by endTime, so this is the warning with the latest end; its
                // start and end seed the range.
                BeAttackWarningInfo lastInfo = mWarningInfos[^1];
                minStartTime = lastInfo.startTime;
                maxEndTime = lastInfo.endTime;
            }

            if (mWonderBattleInfos.Count > 0)
            {
                // Each wonder battle can lower the start to its defendStartTime and raise the end
                // to its battleEndTime. Example: a seed of 100..200 with a battle of 50..300 gives
                // 50..300.
                foreach (var (_, warInfo) in mWonderBattleInfos)
                {
                    if (minStartTime == -1 || minStartTime > warInfo.defendStartTime)
                    {
                        minStartTime = warInfo.defendStartTime;
                    }

                    if (maxEndTime == -1 || maxEndTime < warInfo.battleEndTime)
                    {
                        maxEndTime = warInfo.battleEndTime;
                    }
                }
            }

            // With no warnings and no battles nothing is sent, so the red point's stored read data
            // stays as it was.
            if (minStartTime == -1)
            {
                return;
            }

            Singleton<Red.RedPointManager>.Instance.UpdateReadData(Red.RedPointType.MainBattleInfo, minStartTime, maxEndTime);
        }
        
        /// <summary>
        /// 请求添加留言板
        /// </summary>
        /// <param name="unitID"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public ErrorCode ReqAddMessageBoardContent(long unitID, SceneMode sceneMode,string content, out long leftCooldownTime)
        {
            // Cooldown counts from the last acknowledged post. With lastAddMessageTime 100, a CD
            // of 30 and now 120, the next allowed time is 130 and 10 is returned as the remaining
            // wait.
            long lastSendTime = Data.lastAddMessageTime + CConstCfg.Instance.MessageBoardSendCD;
            long now = GameTime.Time;
            if (lastSendTime > now)
            {
                leftCooldownTime = lastSendTime - now;
                return ErrCode.ErrCodeMessageBoardCooldownNotReached;
            }
            
            AddMessageBoardContentReq req = new AddMessageBoardContentReq
            {
                unitID = unitID,
                sceneMode = sceneMode,
                authorID = Player.ID,
                content = content
            };
            Player.SendGameMsg(req);
            // leftCooldownTime is 0 on success; Data.lastAddMessageTime only moves when the reply
            // confirms the post.
            leftCooldownTime = 0;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求删除留言板
        /// </summary>
        /// <param name="unitID"></param>
        /// <param name="timestamp"></param>
        public void ReqRemoveMessageBoardContent(long unitID, SceneMode sceneMode,long timestamp)
        {
            // The local player is sent as author; unit, scene mode and timestamp pick the post.
            RemoveMessageBoardContentReq req = new RemoveMessageBoardContentReq
            {
                unitID = unitID,
                sceneMode = sceneMode,
                authorID = Player.ID,
                timestamp = timestamp
            };
            Player.SendGameMsg(req);
        }

        /// <summary>
        /// 点赞留言
        /// </summary>
        /// <param name="unitID"></param>
        /// <param name="authorID"></param>
        /// <param name="timestamp"></param>
        public void ReqUpvoteMessageBoardContent(long unitID, SceneMode sceneMode,long authorID, long timestamp)
        {
            // For upvotes the author comes from the caller, and the local player is sent as the
            // operator.
            UpvoteMessageBoardContentReq req = new UpvoteMessageBoardContentReq
            {
                unitID = unitID,
                sceneMode = sceneMode,
                authorID = authorID,
                timestamp = timestamp,
                operatorID = Player.ID
            };
            Player.SendGameMsg(req);
        }

        /// <summary>
        /// 取消点赞留言
        /// </summary>
        /// <param name="unitID"></param>
        /// <param name="authorID"></param>
        /// <param name="timestamp"></param>
        public void ReqCancelUpvoteMessageBoardContent(long unitID, SceneMode sceneMode,long authorID, long timestamp)
        {
            // Same fields as the upvote request, for undoing it.
            CancelUpvoteMessageBoardContentReq req = new CancelUpvoteMessageBoardContentReq
            {
                unitID = unitID,
                sceneMode = sceneMode,
                authorID = authorID,
                timestamp = timestamp,
                operatorID = Player.ID
            };
            Player.SendGameMsg(req);
        }

        [MsgHandler(MsgScopeType.Gate)]
        private void OnAddMessageBoardContentAck(AddMessageBoardContentAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                // The server's timestamp, not local time, becomes the base of the cooldown in
                // ReqAddMessageBoardContent.
                Data.lastAddMessageTime = ack.timestamp;
            }
        }
        
        [MsgHandler(MsgScopeType.Gate)]
        private void OnRemoveMessageBoardContentAck(RemoveMessageBoardContentAck ack)
        {
        }
        
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpvoteMessageBoardContentAck(UpvoteMessageBoardContentAck ack)
        {
        }
        
        [MsgHandler(MsgScopeType.Gate)]
        private void OnCancelUpvoteMessageBoardContentAck(CancelUpvoteMessageBoardContentAck ack)
        {
        }

        public alteria.ServerBubbleServerInfo GetServerBubbleServerInfo(int serverId)
        {
            // Returns null when map data has not arrived, when the server has no bubble, or when
            // the bubble is not the SERVER type.
            ServerBubble bubble = mServerMapData?.bubbles.GetValueOrDefault(serverId);
            if (bubble == null || bubble.type != ServerBubbleType.SERVER)
            {
                return null;
            }
            return bubble.serverInfo;
        }
        
        public ErrorCode TryGetServerMapDataReq()
        {
            // Always reports success; the data lands in mServerMapData through
            // OnGetServerMapDataAck.
            GetServerMapDataReq req = new GetServerMapDataReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Holds the completion source for one pending record-cache request.
        /// </summary>
        private class ServerMapCacheTask
        {
            public UniTaskCompletionSource<ServerRecordCacheInfo> task;
        }
        /// <summary>
        /// Pending requests keyed by request ID; the reply handler removes an entry when it
        /// completes it.
        /// </summary>
        private readonly Dictionary<long, ServerMapCacheTask> mServerRecordCacheTasks = new Dictionary<long, ServerMapCacheTask>();

        /// <summary>
        /// Incremented for each record-cache request, so each in-flight request has its own ID.
        /// </summary>
        private long mReqId;
        public async UniTask<ServerRecordCacheInfo> GetServerRecordCacheAsync(int serverId, HashSet<string> cacheKeys = null, CancellationToken cancellationToken = default)
        {
            // The ID is taken and the waiter registered before sending, so even a fast reply finds
            // its entry.
            mReqId++;
            ServerMapCacheTask task = new ServerMapCacheTask
            {
                task = new UniTaskCompletionSource<ServerRecordCacheInfo>(),
            };
            mServerRecordCacheTasks[mReqId] = task;
            GetServerRecordCacheReq req = new GetServerRecordCacheReq
            {
                serverId = serverId,
                reqID = mReqId
            };
            // With no keys, the request goes out with an empty key list.
            if (cacheKeys != null)
            {
                req.cacheKeys.AddRange(cacheKeys);
            }
            SendGameMsg(req);
            // Cancellation is attached only for a non-default token; otherwise the await lasts
            // until the matching reply arrives.
            if (cancellationToken != default)
            {
                return await task.task.Task.AttachExternalCancellation(cancellationToken);
            }
            return await task.task.Task;
        }
        
        public async UniTask<ServerRecordBasicData> GetServerBasicRecordCacheAsync(int serverId, CancellationToken cancellationToken = default)
        {
            // The pooled set is read only while the request is built, and it goes back to the pool
            // when the block ends after the await.
            using (HashSetPool<string>.Get(out HashSet<string> cacheKeys))
            {
                // Asks only for the "basic" key; a null reply gives null.
                cacheKeys.Add("basic");
                ServerRecordCacheInfo info = await this.GetServerRecordCacheAsync(serverId, cacheKeys, cancellationToken);
                return info?.BasicInfo;
            }
        }
        /// <summary>
        /// 获取服务器地图数据回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnGetServerMapDataAck(GetServerMapDataAck ack)
        {
            // Replaces the whole map data and notifies listeners.
            mServerMapData = ack.data;
            EventMgr.I.FireEvent(TEventType.ServerMapDataChanged);
        }
        
        /// <summary>
        /// 获取服务器记录缓存回包
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnGetServerRecordCacheAck(GetServerRecordCacheAck ack)
        {
            // Replies with unknown or already handled IDs are ignored. TrySetResult does not throw
            // if the source is already completed.
            if (mServerRecordCacheTasks.Remove(ack.reqID, out ServerMapCacheTask task))
            {
                task.task.TrySetResult(ack.serverRecordInfo);
            }
        }

        private ServerMapData mServerMapData;

        /// <summary>
        /// 奇观战斗信息
        /// </summary>
        public Dictionary<long, WonderBattleInfo> WonderBattleInfos => mWonderBattleInfos;
        /// <summary>
        /// Wonder battle records keyed by the wonder's unitID; the public getter returns this live
        /// dictionary.
        /// </summary>
        private Dictionary<long, WonderBattleInfo> mWonderBattleInfos = new();

        /// <summary>
        /// 获取奇观驻防联盟ID
        /// </summary>
        /// <param name="wonderID"></param>
        /// <returns></returns>
        public long DefendUnionId(long wonderID)
        {
            // 0 means there is no record for that wonder.
            if (!mWonderBattleInfos.TryGetValue(wonderID, out WonderBattleInfo wonderInfo))
            {
                return 0L;
            }
            return wonderInfo.defendUnionID;
        }
        
        /// <summary>
        /// Returns 0 without a record; otherwise returns the defender start time, which
        /// UpdateReadTime also uses.
        /// </summary>
        public long DefendOccupyStartTime(long wonderID)
        {
            if (!mWonderBattleInfos.TryGetValue(wonderID, out WonderBattleInfo wonderInfo))
            {
                return 0L;
            }
            return wonderInfo.defendStartTime;
        }

        /// <summary>
        /// 获取奇观占领时间
        /// </summary>
        /// <param name="wonderID"></param>
        /// <returns></returns>
        public long GetWonderOccupyTime(long wonderID)
        {
            if (mWonderBattleInfos.TryGetValue(wonderID, out WonderBattleInfo wonderInfo))
            {
                // Occupy time comes from the unit type and type ID through Map.UnitHelper, not
                // from the record's time fields.
                return Map.UnitHelper.GetUnitOccupyTime(wonderInfo.unitType, wonderInfo.typeID);
            }
            return 0L;
        }
        
        /// <summary>
        /// 全部奇观战斗信息更新通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateAllWonderBattleInfoNtf(UpdateAllWonderBattleInfoNtf ntf)
        {
            UpdateAllWonderBattleInfos(ntf.infos);
        }

        /// <summary>
        /// 战斗信息更新通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnUpdateUnionWonderBattleInfoNtf(UpdateUnionWonderBattleInfoNtf ntf)
        {
            long unitID = ntf.battleInfo.unitID;
            // Stores the record. When the defending union is not the player's own, the garrison
            // rally invite for that unit is removed. This path fires only the occupy event, not
            // OnWonderBattleInfoChanged.
            mWonderBattleInfos[unitID] = ntf.battleInfo;
            UnionMeta unionMeta = this.GetMeta<UnionMeta>();
            if (ntf.battleInfo.defendUnionID != unionMeta.UnionID)
            {
                unionMeta.RemoveRallyInvite(UnionMeta.RallyInvitePlayerType.Garrison, ntf.battleInfo.unitID);
            }
            EventMgr.I.FireEvent(TEventType.OnWonderOccupyStatusChangedInHome, unitID);
        }

        /// <summary>
        /// 战斗开始通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnWonderBattleStartNtf(WonderBattleStartNtf ntf)
        {
            // Stores the start record, then refreshes the read time and notifies listeners.
            mWonderBattleInfos[ntf.battleInfo.unitID] = ntf.battleInfo;
            UpdateWonderBattleInfo();
            UpdateReadTime();
        }

        /// <summary>
        /// 战斗结束通知
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler(MsgScopeType.Gate)]
        private void OnWonderBattleFinishNtf(WonderBattleFinishNtf ntf)
        {
            long unitID = ntf.wonderId;
            // Removing an unknown ID is harmless; listeners are notified either way.
            mWonderBattleInfos.Remove(unitID);
            UpdateWonderBattleInfo();
        }

        public void UpdateWonderBattleInfo(WonderBattleInfo wonderInfo, bool isRemove = false)
        {
            // Null input is ignored, without an event.
            if (wonderInfo == null)
            {
                return;
            }

            if (isRemove)
            {
                mWonderBattleInfos.Remove(wonderInfo.unitID);
            }
            else
            {
                // Only a time strictly later than battleEndTime removes the record: with an end of
                // 500, time 500 still stores it and time 501 drops it.
                if (GameTime.Time > wonderInfo.battleEndTime)
                {
                    mWonderBattleInfos.Remove(wonderInfo.unitID);
                }
                else
                {
                    mWonderBattleInfos[wonderInfo.unitID] = wonderInfo;
                }
            }
            UpdateWonderBattleInfo();
        }

        private void UpdateAllWonderBattleInfos(List<WonderBattleInfo> infos)
        {
            // Full replacement. The expedition and activity metas then recompute their KvK wonder
            // data from these records before the change event fires.
            mWonderBattleInfos.Clear();
            foreach (WonderBattleInfo info in infos)
            {
                mWonderBattleInfos[info.unitID] = info;
            }
            this.GetMeta<ExpdMeta>().UpdateKvkWonderBattleInfos();
            this.GetMeta<ActivityMeta>().UpdateKvkWonderBattleInfos();
            UpdateWonderBattleInfo();
        }

        private void ClearWonderBattleInfos()
        {
            mWonderBattleInfos.Clear();
            // Only the expedition meta is refreshed here, unlike in UpdateAllWonderBattleInfos.
            this.GetMeta<ExpdMeta>().UpdateKvkWonderBattleInfos();
            UpdateWonderBattleInfo();
        }
        
        private void UpdateWonderBattleInfo()
        {
            // Recomputes the red point range before listeners of OnWonderBattleInfoChanged read
            // the records.
            UpdateReadTime();
            EventMgr.I.FireEvent(TEventType.OnWonderBattleInfoChanged);
        }
    }
}
