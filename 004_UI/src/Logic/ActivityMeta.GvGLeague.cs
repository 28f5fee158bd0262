/*
 * Client-side GvG league logic for the activity meta. Request methods first run local CheckCan*
 * guards and send a game message only when the guard succeeds. The [MsgHandler] callbacks copy the
 * server's replies into the activity's cached gvgData and fire UI events. Query methods read that
 * cached gvgData and return neutral defaults when the activity or its gvgData is absent, so
 * callers see nothing until a detail, schedule or sign reply has arrived. Most guards start from
 * CheckCanGvGActivityBase and then add state, rank or item checks, while battle report mail briefs
 * are grouped lazily into a per-battle, per-direction cache.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataModel;
    using Framework;
    using GameCommon;

    //========================================================================================================
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        #region 请求

        #region 帮会集结GvG联赛/独立联赛

        /// <summary>
        /// 请求拉取活动参与调度的帮会ID
        /// </summary>
        public ErrorCode ReqPullGvGAccessUnionIDs(long activityID)
        {
            // Validation runs before the request is built. On failure the error code is returned
            // and no message is sent, so callers must check the result instead of waiting for a
            // reply.
            var errCode = CheckCanPullGvGAccessUnionIDs(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var req = new alteria.PullGvGAccessUnionIDsReq
            {
                activityID = activityID,
            };
            // The reply arrives in OnPullGvGAccessUnionIDsAck, which only relays it as an event
            // and caches nothing.
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求拉取活动帮会报名信息
        /// </summary>
        public ErrorCode ReqPullGvGActivityUnionSignInfo(long activityID)
        {
            // Only the base check applies here: the activity must be a valid GvG activity and the
            // player must be in a union.
            var errCode = CheckCanPullGvGActivityUnionSignInfo(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var req = new alteria.PullGvGActivityUnionSignInfoReq
            {
                activityID = activityID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求邀请玩家加入集结GvG活动
        /// </summary>
        public ErrorCode ReqInvitePlayerJoinGvG(long activityID, HashSet<long> playerIDs)
        {
            // After the base check, an empty playerIDs set is rejected with a parameter error.
            var errCode = CheckCanInvitePlayerJoinGvG(activityID, playerIDs);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var req = new alteria.InvitePlayerJoinGvGReq
            {
                activityID = activityID,
            };
            // The IDs are copied into the request's own collection, so later changes to the
            // caller's set do not alter what is sent.
            req.invitePlayerIDs.UnionWith(playerIDs);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 帮会集结GvG联赛/独立联赛, 玩家报名
        /// </summary>
        public ErrorCode ReqGvGActivityPlayerSign(
            long activityID, int slot, alteria.GvGDir dir, int shipId,
            IReadOnlyList<long> heroIDs, IDictionary<int, int> soldiers, long combatPower)
        {
            // Only the activity, its state and the slot are checked on the client. Direction,
            // ship, heroes, soldiers and combat power are not examined here.
            var errCode = CheckCanGvGActivityPlayerSign(activityID, slot);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var req = new alteria.GvGActivityPlayerSignReq
            {
                activityID = activityID,
                dir = dir,
                combatPower = combatPower,
                shipId = shipId,
                slot = slot,
            };
            // Hero IDs keep the caller's order, and soldiers are copied entry by entry under the
            // same int keys.
            req.heroIDs.AddRange(heroIDs);
            foreach (var item in soldiers)
            {
                req.soldiers[item.Key] = item.Value;
            }
            // The reply is handled by OnGvGActivityPlayerSignAck, which closes the troop window
            // and updates the cached sign data.
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 帮会集结GvG联赛
        /// <summary>
        /// Returns 0 when the activity or its gvgData has not been loaded, so a 0 must be read as
        /// "no hostile union known yet".
        /// </summary>
        public long GetGvGHostileUnionID(long activityID)
        {
            var activityData = GetActivityData(activityID);
            if (activityData?.gvgData == null)
            {
                return 0;
            }
            return activityData.gvgData.hostileUnionID;
        }

        /// <summary>
        /// Returns a tuple of the hostile side's last-stage troop infos keyed by int, its flagship
        /// level and its flagship direction. With no gvgData the result is (null, 0, Center). The
        /// dictionary is the cached instance itself, which OnPullGvGActivityDetailInfoAck clears
        /// and refills in place.
        /// </summary>
        public (IReadOnlyDictionary<int, alteria.GvGDirSimpleTroopInfos>, int, alteria.GvGDir) GetGvGHostileLastTroopInfos(long activityID)
        {
            var activityData = GetActivityData(activityID);
            if (activityData?.gvgData == null)
            {
                return (null, 0, alteria.GvGDir.Center);
            }
            return (activityData.gvgData.lastHostileStageTroopInfo, activityData.gvgData.lastHostileStageFlagshipLevel, activityData.gvgData.lastHostileStageFlagshipDir);
        }

        /// <summary>
        /// Picks the first direction, in the order of Utils.GvGUtils.GvGDirs, that has an entry in
        /// dirCount. For example, if dirCount holds only the key for Right, Right is returned. The
        /// result falls back to Left when the player has not signed, when gvgData is missing, or
        /// when no listed direction has an entry.
        /// </summary>
        public alteria.GvGDir GetSelectGvGDir(long activityID)
        {
            var activityData = GetActivityData(activityID);
            var gvgData = activityData?.gvgData;
            if (gvgData == null || !gvgData.hasSign)
            {
                return alteria.GvGDir.Left;
            }
            foreach (int dir in Utils.GvGUtils.GvGDirs)
            {
                if (activityData.gvgData.dirCount.ContainsKey(dir))
                {
                    return (alteria.GvGDir)dir;
                }
            }
            return alteria.GvGDir.Left;
        }

        /// <summary>
        /// Returns the cached troopInfos dictionary itself, or null when there is no gvgData. The
        /// detail, sign and batch-adjust replies clear and refill this same instance.
        /// </summary>
        public IReadOnlyDictionary<int, alteria.GvGDirSimpleTroopInfos> GetGvGTroopInfos(long activityID)
        {
            var activityData = GetActivityData(activityID);
            if (activityData?.gvgData == null)
            {
                return null;
            }
            return activityData.gvgData.troopInfos;
        }

        /// <summary>
        /// The state and remaining time are computed locally from the config ID and the activity's
        /// start and end times, not read from a server reply. A missing activity gives (None, 0).
        /// </summary>
        public (alteria.GvGStates State, long RestTime) GetActivityGvGStates(long activityID)
        {
            var activityData = GetActivityData(activityID);
            if (activityData == null)
            {
                return (alteria.GvGStates.None, 0);
            }
            return Utils.GvGUtils.GetActivityGvGStates(activityData.cfgID, activityData.startTime, activityData.endTime);
        }

        public alteria.ActivityGvGData GetActivityGvGData(long activityID)
        {
            var activityData = GetActivityData(activityID);
            return activityData?.gvgData;
        }

        /// <summary>
        /// 判断是否匹配成功
        /// </summary>
        public bool CheckActivityGvGMatchSuccess(long activityID)
        {
            // When the activity or gvgData is null, the lifted comparison null > 0 is false, so
            // missing data counts as not matched.
            return GetActivityData(activityID)?.gvgData?.matchUnionIDs.Count > 0;
        }

        /// <summary>
        /// Fills briefs with the battle-report mail briefs of one battle, keyed by direction. The
        /// first call groups every GvG battle-report brief from TgsHelper by battleUniqueID and
        /// then by direction into mGvGRecords, and then sets mPullGvGRecords. While that flag stays
        /// set, the cache is reused and not rebuilt.
        /// </summary>
        public void GetGvGReports(long uniqueID, ref Dictionary<int, List<TGS.MailBriefEx>> briefs)
        {
            if (!mPullGvGRecords)
            {
                mGvGRecords.Clear();
                foreach (var brief in Singleton<GARBEZO.TgsHelper>.Instance.GetMailBriefs((ushort)alteria.TGSMailType.MailTypeGvGBattleReport).Values)
                {
                    // Mails without GvG extra info have no battle ID or direction to group by, so
                    // they are skipped.
                    var extraInfo = brief.TitleExtraInfo.gvgExtraInfo;
                    if (extraInfo == null)
                    {
                        continue;
                    }

                    var battleUniqueID = extraInfo.battleUniqueID;
                    if (!mGvGRecords.TryGetValue(battleUniqueID, out var dirRecords))
                    {
                        dirRecords = new Dictionary<int, List<TGS.MailBriefEx>>();
                        mGvGRecords[battleUniqueID] = dirRecords;
                    }
                    var dir = (int)extraInfo.dir;
                    if (!dirRecords.TryGetValue(dir, out var records))
                    {
                        records = new List<TGS.MailBriefEx>();
                        dirRecords[dir] = records;
                    }
                    records.Add(brief);
                }
                mPullGvGRecords = true;
            }

            // briefs is cleared on every call, so an unknown battle ID leaves it empty instead of
            // holding the previous result.
            briefs.Clear();
            if (!mGvGRecords.TryGetValue(uniqueID, out var groupedRecords))
            {
                return;
            }

            // The lists are assigned by reference, so briefs holds the cache's own lists, and
            // modifying them also changes mGvGRecords.
            foreach (var pair in groupedRecords)
            {
                briefs[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// 请求帮会集结GvG联赛/独立联赛旗舰抽奖
        /// </summary>
        public ErrorCode ReqGvGFlagshipLottery(long activityID, bool isMulti)
        {
            // Unlike the other requests, the guard result is tested through ErrorCode's boolean
            // conversion rather than compared with ErrCodeSuccess. isMulti makes the guard require
            // ItemNum10 instead of ItemNum.
            var errCode = CheckCanGvGFlagshipLottery(activityID, isMulti);
            if (!errCode)
            {
                return errCode;
            }

            var req = new alteria.GvGFlagshipLotteryReq
            {
                activityID = activityID,
                isMulti = isMulti,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检测英雄是否在报名队伍中
        /// </summary>
        public bool CheckGvGHeroInTroop(long activityId, long heroId, long selectTroopID)
        {
            // Tells whether heroId is already used by another of this player's signed troops. The
            // troop whose ID equals selectTroopID is skipped, so re-editing a troop does not flag
            // its own heroes. For example, with hero 7 only in troop 2, selectTroopID 2 gives
            // false and selectTroopID 3 gives true.
            var gvgData = GetActivityData(activityId)?.gvgData;
            if (gvgData == null || gvgData.signTroopData.Count == 0)
            {
                return false;
            }
            foreach (var teamInfo in gvgData.signTroopData.Values)
            {
                if (teamInfo.troopID == selectTroopID)
                {
                    continue;
                }
                // A troop without troopInfoData yields null, and null == true is false, so such a
                // troop is not counted.
                if (teamInfo.troopInfoData?.heroIDs.Contains(heroId) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks the troop up by ID in the player's sign data. The result is null when there is no
        /// gvgData, no signed troop, or an unknown ID.
        /// </summary>
        public alteria.GvGTroopInfo GetGvGSignTroopInfo(long activityId, long troopID)
        {
            var gvgData = GetActivityData(activityId)?.gvgData;
            if (gvgData == null || gvgData.signTroopData.Count == 0)
            {
                return null;
            }
            return gvgData.signTroopData.GetValueOrDefault(troopID);
        }

        public bool CheckGvGShipInTroop(long activityId, long shipId, long selectTroopID)
        {
            // Applies the same exclusion rule as CheckGvGHeroInTroop, but compares the ship ID of
            // each other signed troop.
            var gvgData = GetActivityData(activityId)?.gvgData;
            if (gvgData == null || gvgData.signTroopData.Count == 0)
            {
                return false;
            }
            foreach (var teamInfo in gvgData.signTroopData.Values)
            {
                if (teamInfo.troopID == selectTroopID)
                {
                    continue;
                }
                // A troop with no troopInfoData or no ship gives a null ID, which never equals
                // shipId.
                if (teamInfo.troopInfoData?.ship?.ID == shipId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检测是否还能领取每日免费奖励
        /// </summary>
        public ErrorCode CheckCanReceiveActivityGvGDailyFreeReward(long activityId)
        {
            // Delegates to the generic daily free reward check and adds no GvG-specific rule.
            return CheckCanReceiveActivityDailyFreeReward(activityId);
        }

        /// <summary>
        /// Reports whether storage holds enough lottery items for one draw or, with isMulti, the
        /// ItemNum10 amount. The lookup chain is activity data, then the GVG base config found by
        /// the activity's content ID, then the lucky-wheel config found by that config's ActvID.
        /// Any missing link gives false. The last argument to CheckItemEnough is false here but
        /// true in CheckCanGvGFlagshipLottery.
        /// </summary>
        public bool CheckHaveActivityGvGLotteryTicket(long activityId, bool isMulti = false)
        {
            if (GetActivityData(activityId) == null)
            {
                return false;
            }
            var cfg = GameCommon.Cfg.CGVGBase.I(GetContentId(activityId));
            if (cfg == null)
            {
                return false;
            }
            var wheelCfg = GameCommon.Cfg.CGvGLuckyWheel.I(cfg.ActvID);
            if (wheelCfg == null)
            {
                return false;
            }
            var storageMeta = GetMeta<StorageMeta>();
            var count = isMulti ? wheelCfg.ItemNum10 : wheelCfg.ItemNum;
            return storageMeta.CheckItemEnough(wheelCfg.Consume, count, null, false);
        }

        /// <summary>
        /// Shared first guard for most GvG requests: the activity must be a valid GvG-type activity
        /// and the player must belong to a union. CheckCanPullGvGAccessUnionIDs and
        /// CheckCanGvGFlagshipLottery check only the activity and skip the union test.
        /// </summary>
        private ErrorCode CheckCanGvGActivityBase(long activityID)
        {
            var errCode = CheckActivityIsValid(activityID, (int)alteria.ActivityType.ActivityTypeGvG);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// This pull guard and the three after it add nothing to the base check; each returns its
        /// result unchanged.
        /// </summary>
        private ErrorCode CheckCanPullGvGActivityDetailInfo(long activityID)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanPullGvGActivityDeployInfo(long activityID)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanPullGvGActivityScheduleInfos(long activityID)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanPullGvGActivityMatchUnionRank(long activityID)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The flagship direction may be changed only by a member whose union ClassID is at least
        /// 4, and only while the computed state is Prepare or SignUp. The dir argument is not
        /// examined.
        /// </summary>
        private ErrorCode CheckCanAdjustGvGFlagshipDir(long activityID, alteria.GvGDir dir)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            if (GetMeta<UnionMeta>().ClassID < 4)
            {
                return ErrCode.ErrCodeGvGAdjustDeployUnionAuthorityDenied;
            }

            var (state, _) = GetActivityGvGStates(activityID);
            if (state != alteria.GvGStates.Prepare && state != alteria.GvGStates.SignUp)
            {
                return ErrCode.ErrCodeGvGActivityNotInPrepareState;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Any member may batch-adjust directions for the player's own signed troops. If any ID is
        /// not among them, a union ClassID of at least 4 is required. For example, troopIDs {10,
        /// 20} with only 10 signed by the player stops the loop at 20, so a member with ClassID 3
        /// is denied. The state must also be Prepare or SignUp.
        /// </summary>
        private ErrorCode CheckCanBatchAdjustGvGTroopsDir(long activityID, IReadOnlyList<long> troopIDs, alteria.GvGDir dir)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            // An empty list is rejected before the ownership loop, which would otherwise treat it
            // as "all owned".
            if (troopIDs.Count == 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var gvgData = GetActivityGvGData(activityID);
            var unionMeta = GetMeta<UnionMeta>();
            var bOwn = true;
            foreach (var troopID in troopIDs)
            {
                if (!gvgData.signTroopData.ContainsKey(troopID))
                {
                    bOwn = false;
                    // One troop that is not the player's own is enough to require rank, so the
                    // scan stops at the first one found.
                    break;
                }
            }
            if (!bOwn && unionMeta.ClassID < 4)
            {
                return ErrCode.ErrCodeGvGAdjustDeployUnionAuthorityDenied;
            }

            var (state, _) = GetActivityGvGStates(activityID);
            if (state != alteria.GvGStates.Prepare && state != alteria.GvGStates.SignUp)
            {
                return ErrCode.ErrCodeGvGActivityNotInPrepareState;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Signing requires the SignUp state and a slot no greater than extraBattleTroopCount. For
        /// example, with extraBattleTroopCount 2, slots up to 2 pass and slot 3 returns
        /// ErrCodeGvGPlayerSignOverMaxTroopCount.
        /// </summary>
        private ErrorCode CheckCanGvGActivityPlayerSign(long activityID, int slot)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var (state, _) = GetActivityGvGStates(activityID);
            if (state != alteria.GvGStates.SignUp)
            {
                return ErrCode.ErrCodeGvGActivityNotInSignUpState;
            }

            var gvgData = GetActivityGvGData(activityID);
            if (slot > gvgData.extraBattleTroopCount)
            {
                return ErrCode.ErrCodeGvGPlayerSignOverMaxTroopCount;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanPullGvGActivityUnionSignInfo(long activityID)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The red point shows if any of three conditions holds, checked in order: sign-up pending,
        /// daily free reward available, or enough items for a single lottery draw. The daily reward
        /// ErrorCode is used directly as a condition through its boolean conversion.
        /// </summary>
        public bool CheckCanShowGvGRedPoint(long activityID)
        {
            if (CheckCanShowGvGSignRedPoint(activityID))
            {
                return true;
            }
            if (CheckCanReceiveActivityGvGDailyFreeReward(activityID))
            {
                return true;
            }
            if (CheckHaveActivityGvGLotteryTicket(activityID, false))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for a union member in a valid GvG activity whose gvgData is loaded, who has
        /// not signed yet, and whose computed state is SignUp. Missing gvgData hides the point.
        /// </summary>
        public bool CheckCanShowGvGSignRedPoint(long activityID)
        {
            if (CheckCanGvGActivityBase(activityID) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            var gvgData = GetActivityGvGData(activityID);
            if (gvgData == null || gvgData.hasSign)
            {
                return false;
            }
            return GetActivityGvGStates(activityID).State == alteria.GvGStates.SignUp;
        }

        private ErrorCode CheckCanPullGvGAccessUnionIDs(long activityID)
        {
            var errCode = CheckActivityIsValid(activityID, (int)alteria.ActivityType.ActivityTypeGvG);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only the base check and an empty-set test apply; the individual player IDs are not
        /// inspected.
        /// </summary>
        private ErrorCode CheckCanInvitePlayerJoinGvG(long activityID, HashSet<long> playerIDs)
        {
            var errCode = CheckCanGvGActivityBase(activityID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            if (playerIDs.Count == 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The config lookups mirror CheckHaveActivityGvGLotteryTicket but return a distinct error
        /// for each missing config. Any shortage error from CheckItemEnough is passed back
        /// unchanged.
        /// </summary>
        private ErrorCode CheckCanGvGFlagshipLottery(long activityID, bool isMulti)
        {
            var errCode = CheckActivityIsValid(activityID, (int)alteria.ActivityType.ActivityTypeGvG);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            var gvgCfg = GameCommon.Cfg.CGVGBase.I(GetContentId(activityID));
            if (gvgCfg == null)
            {
                return ErrCode.ErrCodeGVGBaseConfigNotExist;
            }
            var wheelCfg = GameCommon.Cfg.CGvGLuckyWheel.I(gvgCfg.ActvID);
            if (wheelCfg == null)
            {
                return ErrCode.ErrCodeGVGLuckyWheelConfigNotExist;
            }
            var storageMeta = GetMeta<StorageMeta>();
            var count = isMulti ? wheelCfg.ItemNum10 : wheelCfg.ItemNum;
            var errcode = storageMeta.CheckItemEnough(wheelCfg.Consume, count, null, true);
            if (errcode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errcode;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Handles the full detail reply. A missing gvgData is created first, then every listed
        /// field is overwritten and each collection is cleared and refilled, so no entry from an
        /// earlier reply survives.
        /// </summary>
        [MsgHandler(MsgScopeType.Game, false)]
        void OnPullGvGActivityDetailInfoAck(alteria.PullGvGActivityDetailInfoAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.signNum = ack.signNum;
            gvg.hostileUnionID = ack.hostileUnionID;
            gvg.dirCount.Clear();
            foreach (var pair in ack.dir)
            {
                // The server's direction counts are cast to int when stored in dirCount.
                gvg.dirCount[pair.Key] = (int)pair.Value;
            }
            gvg.rank = ack.rank;
            gvg.flagshipLevel = ack.flagshipLevel;
            gvg.flagshipDir = ack.flagshipDir;
            gvg.totalLotteryCount = ack.totalLotteryCount;
            gvg.matchUnionIDs.Clear();
            // The old sign flag is read before being overwritten so a change can be detected. The
            // red point is refreshed when the flag changes or when the reported status is past
            // SignUp in enum order.
            var hasSign = gvg.hasSign;
            gvg.hasSign = ack.playerHasSign;
            if (gvg.hasSign != hasSign || ack.status > alteria.GvGStates.SignUp)
            {
                RefreshRedPoint();
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.ActivityGvGSign);
            }
            gvg.matchUnionIDs.AddRange(ack.matchUnionIDs);
            gvg.lastHostileStageTroopInfo.Clear();
            foreach (var pair in ack.lastHostileStageTroopInfo)
            {
                gvg.lastHostileStageTroopInfo[pair.Key] = pair.Value;
            }
            gvg.troopInfos.Clear();
            foreach (var pair in ack.troopInfos)
            {
                gvg.troopInfos[pair.Key] = pair.Value;
            }
            gvg.signTroopData.Clear();
            foreach (var pair in ack.playerSignTroopData)
            {
                gvg.signTroopData[pair.Key] = pair.Value;
            }
            gvg.lastHostileStageFlagshipDir = ack.lastHostileStageFlagshipDir;
            gvg.lastHostileStageFlagshipLevel = ack.lastHostileStageFlagshipLevel;
            // RefreshGvGUI is fired last, after all fields are set, so listeners read the fully
            // updated data.
            Event.FireEvent(GameEvent.TEventType.RefreshGvGUI, ack.activityID);
        }

        /// <summary>
        /// Stores nothing; the reply is relayed to listeners only when the activity is known
        /// locally.
        /// </summary>
        [MsgHandler(MsgScopeType.Game, false)]
        private void OnPullGvGAccessUnionIDsAck(alteria.PullGvGAccessUnionIDsAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            if (GetActivityData(ack.activityID) == null)
            {
                return;
            }
            Event.FireEvent(GameEvent.TEventType.OnPullGvGAccessUnionIDsAck, ack);
        }

        /// <summary>
        /// Updates only the flagship level, flagship direction and total lottery count, leaving the
        /// rest of gvgData intact.
        /// </summary>
        [MsgHandler(MsgScopeType.Game, false)]
        void OnPullGvGFlagshipInfoAck(alteria.PullGvGFlagshipInfoAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.flagshipLevel = ack.flagshipLevel;
            gvg.flagshipDir = ack.flagshipDir;
            gvg.totalLotteryCount = ack.totalLotteryCount;
            Event.FireEvent(GameEvent.TEventType.OnPullGvGFlagshipInfo);
        }

        [MsgHandler(MsgScopeType.Game, false)]
        private void OnPullGvGActivityDeployInfoAck(alteria.PullGvGActivityDeployInfoAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Unlike the other handlers, this one does not create gvgData. A deploy reply that
            // arrives before any gvgData exists is dropped, together with its event.
            var activityData = GetActivityData(ack.activityID);
            if (activityData == null || activityData.gvgData == null)
            {
                return;
            }
            activityData.gvgData.flagshipLevel = ack.flagshipLevel;
            activityData.gvgData.flagshipDir = ack.flagshipDir;

            Event.FireEvent(GameEvent.TEventType.OnPullGvGActivityDeployInfoAck, ack);
        }

        /// <summary>
        /// Replaces the matched union IDs and the schedule battle list, then fires
        /// RefreshGvGScheduleUI rather than RefreshGvGUI.
        /// </summary>
        [MsgHandler(MsgScopeType.Game, false)]
        private void OnPullGvGActivityScheduleInfosAck(alteria.PullGvGActivityScheduleInfosAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.matchUnionIDs.Clear();
            gvg.matchUnionIDs.AddRange(ack.matchUnionIDs);
            gvg.scheduleBattleInfos.Clear();
            gvg.scheduleBattleInfos.AddRange(ack.scheduleBattleInfos);
            Event.FireEvent(GameEvent.TEventType.RefreshGvGScheduleUI, ack.activityID);
        }

        [MsgHandler(MsgScopeType.Game, false)]
        void OnPullGvGActivityMatchUnionRankAck(alteria.PullGvGActivityMatchUnionRankAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Like the access-union handler, this stores nothing and forwards the reply only for a
            // locally known activity.
            if (GetActivityData(ack.activityID) == null)
            {
                return;
            }

            Event.FireEvent(GameEvent.TEventType.OnPullGvGActivityMatchUnionRankAck, ack);
        }

        /// <summary>
        /// Only troopInfos is replaced from the reply; dirCount and sign data keep their earlier
        /// values. A general UI refresh follows, then a success event carrying the troop IDs and
        /// direction echoed by the reply, then a tip.
        /// </summary>
        [MsgHandler(MsgScopeType.Game, false)]
        void OnBatchAdjustGvGTroopsDirAck(alteria.BatchAdjustGvGTroopsDirAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.troopInfos.Clear();
            foreach (var pair in ack.troopInfos)
            {
                gvg.troopInfos[pair.Key] = pair.Value;
            }

            Event.FireEvent(GameEvent.TEventType.RefreshGvGUI, ack.activityID);
            Event.FireEvent(GameEvent.TEventType.OnBatchAdjustGvGTroopsDirSuccess, ack.activityID, ack.troopIds, ack.dir);
            UI.UIHelper.PopTips("Text_GvG_Tips7");
        }

        [MsgHandler(MsgScopeType.Game, false)]
        void OnAdjustGvGFlagshipDirAck(alteria.AdjustGvGFlagshipDirAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.flagshipDir = ack.dir;

            Event.FireEvent(GameEvent.TEventType.OnAdjustGvGFlagshipDirSuccess, ack.activityID, ack.dir);
            UI.UIHelper.PopTips("Text_GvG_Tips7");
        }

        [MsgHandler(MsgScopeType.Game, false)]
        void OnNotifyGvGActivityUnionBattleResultNtf(alteria.NotifyGvGActivityUnionBattleResultNtf ntf)
        {
            // The notification is not checked against local activity data and is passed straight
            // to listeners.
            Event.FireEvent(GameEvent.TEventType.OnGvGActivityUnionBattleResult, ntf);
        }

        [MsgHandler(MsgScopeType.Game, false)]
        void OnUpdateGvGMatchUnionIdsNtf(alteria.UpdateGvGMatchUnionIdsNtf ntf)
        {
            // This is the same matched-union update as the schedule reply, but pushed by the
            // server with no request and no error-code check.
            var activityData = GetActivityData(ntf.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.matchUnionIDs.Clear();
            gvg.matchUnionIDs.AddRange(ntf.matchUnionIDs);
            Event.FireEvent(GameEvent.TEventType.RefreshGvGScheduleUI, ntf.activityID);
        }

        [MsgHandler(MsgScopeType.Game, false)]
        void OnGvGActivityPlayerSignAck(alteria.GvGActivityPlayerSignAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The troop window is closed and the activity's troop snapshot removed before the
            // activity lookup, so both happen even when the activity is not cached locally.
            UI.WndMgr.Hide<UI.UIMapCreateTroop>();
            GetMeta<TroopMeta>().RemoveTroopSnapshotData(ack.activityID);
            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvg = activityData.gvgData;
            gvg.dirCount.Clear();
            foreach (var pair in ack.dir)
            {
                gvg.dirCount[pair.Key] = (int)pair.Value;
            }
            // The previous flag decides the tip: a player who had already signed sees the change
            // text, and a first sign-up sees the other tip. hasSign is then set true without
            // waiting for a detail reply.
            var hasSign = gvg.hasSign;
            gvg.hasSign = true;
            gvg.troopInfos.Clear();
            foreach (var pair in ack.troopInfos)
            {
                gvg.troopInfos[pair.Key] = pair.Value;
            }
            Event.FireEvent(GameEvent.TEventType.RefreshGvGUI, ack.activityID);

            var tip = hasSign ? "Text_GvG_ChangeSuccess" : "Text_GvG_Tips6";
            // The red point refresh runs on every successful sign, not only the first, because it
            // is not guarded by a flag change.
            RefreshRedPoint();
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.ActivityGvGSign);
            UI.UIHelper.PopTips(tip);
        }
        #endregion
        #endregion
    }
}
