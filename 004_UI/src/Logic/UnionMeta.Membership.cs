/*
 * Client-side logic for the player's union (alliance): it validates union actions locally and
 * turns them into server request messages, and it keeps daily, weekly and time-cycle state
 * current. Most public methods follow one pattern: check membership, then the permission attached
 * to the player's class, then input rules, then SendGameMsg, returning an ErrorCode so the UI can
 * show why nothing was sent. A success result only means the request was sent; state changes
 * arrive later. Local state shared across methods includes the cached union info, the set of
 * signed-up wonder unit IDs, the invite list and the red-point flags set at init.
 */
using System;
using System.Collections.Generic;
using DataModel;
using Cysharp.Threading.Tasks;
using Extend;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using System.Linq;
using alteria;
using Red;
using GARBEZO;
using UI;
using Utils;

namespace Logic
{
    public sealed partial class UnionMeta : PlayerMetaBase<UnionData>
    {
        public override void OnPostInit()
        {
            base.OnInit();
            // Subscribes to time-cycle start events with this meta as owner, so building logic in
            // OnTimeCycleStartBuilding hears about new cycles; the four arguments are sea area,
            // cycle config ID, start time and end time.
            EventMgr.I.RegisterEvent<int, int, long, long>(TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
            
            // Snapshot of the joined flag at init time, kept separately from Data.unionJoined so
            // the two values can be compared later.
            mOldUnionJoined = Data.unionJoined;

            // Invite red points only make sense for a player outside a union: members get both
            // flags cleared, while non-members get them lit exactly when at least one invite is
            // pending (for example, 2 invites gives true, 0 gives false).
            if (HaveUnion)
            {
                HandleUnionTagInfo();

                mShowUnionInviteRedPoint = false;
                mShowUnionInviteGuildRedPoint = false;
            }
            else
            {
                var hasInvites = InviteUnionInfos.Count > 0;
                mShowUnionInviteRedPoint = hasInvites;
                mShowUnionInviteGuildRedPoint = hasInvites;
            }

            // Tech-related init runs after the union and red-point state above has been settled.
            OnPostInitTech();

            //被弹劾红点
            mIsReadImpeachRedPoint = false;
        }

        public override void OnDestroy()
        {
            // Cached union data is released before the base teardown, so a later session on this
            // object starts with PullUnionInfo sending a fresh request instead of replaying stale
            // cached info.
            ClearUnionCaches();
            mUnionInfo = null;
            base.OnDestroy();
        }
        
        public void OnTimeCycleStart(int seaArea, int cfgID, long startTime, long endTime)
        {
            // Forwards the cycle unchanged to the building handler; this is the only work done
            // here for a new time cycle.
            OnTimeCycleStartBuilding(seaArea, cfgID, startTime, endTime);
        }

        public override void OnDayUpdate(long now)
        {
            // Daily counters go back to zero at the day boundary; the events fired below let gift
            // red points and donation views redraw without waiting for a server push.
            Data.dailyHelpGetSilverCount = 0;
            Data.dailyReceiveGiftCount = 0;
            Data.unionDonateCount = 0;
            Data.unionResDonateNum = 0;
            ResetDonateItemIDs();

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionGift);
            EventMgr.I.FireEvent(TEventType.UnionResDonateNumChanged);

            // 每天重置加速药水使用情况
            Data.freeSpeedUpCount = CConstCfg.Instance.GuildSpeedupFreeCount;
            // The free speed-up count is refilled to the configured daily allowance rather than
            // zeroed, and both the change event and the red point are refreshed so the UI matches
            // the new count.
            EventMgr.I.FireEvent(TEventType.UnionFreeSpeedUpCountChanged);
            RedPointManager.Instance.Refresh(RedPointType.UnionFreeSpeedUp);
        }
        
        public override void OnWeekUpdate(long now)
        {
            // Weekly points and the reward-claimed flag reset together, so the weekly reward
            // becomes claimable again; no event is fired here.
            Data.weekTotalMp = 0;
            Data.receivedMpReward = false;
        }

        #region 成员函数

        /// <summary>
        /// 检查是否需要消耗金币创建联盟
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ErrorCode CheckCanCreateUnion(CreateUnionReq req)
        {
            // Returns the "already joined" error before any gem check, so a member never sees a
            // cost error.
            if (HaveUnion)
                return ErrCode.ErrCodePlayerHasJoinedUnion;
            var costCoin = CConstCfg.Instance.CreateUnionCostCoin;
            // The creation cost comes from config and is checked against the player's gem stock;
            // if it is short, the storage check's failure is passed back unchanged as the result.
            var check = GetMeta<StorageMeta>().CheckItemEnough(ResID.GEM, costCoin);
            if (!check)
                return check;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 申请创建联盟
        /// </summary>
        public ErrorCode CreateUnion(CreateUnionReq req)
        {
            // Sending depends on the check passing; the request object is forwarded as given, with
            // no further changes.
            var check = CheckCanCreateUnion(req);
            if (!check)
                return check;

            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanDisbandUnion()
        {
            // Only the leader may disband; membership is tested first, so a non-member gets the
            // not-joined error rather than an authority error.
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!IsOwnLeader)
                return ErrCode.ErrCodeUnionAuthorityDenied;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 解散联盟
        /// </summary>
        public ErrorCode DisbandUnion()
        {
            var check = CheckCanDisbandUnion();
            if (!check)
                return check;
            SendGameMsg(new DisbandUnionReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode UpdateMemberSetting(MemberSetting memberSetting)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Checks run in a fixed order: membership, class permission, an actual change, then
            // the demote-time range, so each caller sees the first rule that fails.
            if (!CheckHavePermission(AlliancePermissionEnum.SetClass))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            if (!IsSettingChange(memberSetting))
                return ErrCode.ErrCodeUnionMemberSettingNotChange;
            // The auto-demote time must lie inside the inclusive configured range; for example
            // with bounds [3, 30], 3 and 30 pass while 2 or 31 are rejected.
            if (memberSetting.autoDemoteTime < CConstCfg.Instance.GuildAutoDowngradeTimeInterval[0] 
                || memberSetting.autoDemoteTime > CConstCfg.Instance.GuildAutoDowngradeTimeInterval[1])
                return ErrCode.ErrCodeUnionMemberSettingAutoDemoteTimeError;
            SendGameMsg(new UpdateMemberSettingReq
            {
                setting = memberSetting
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Compares every shown field of the current member setting with the proposed one; any
        /// single difference counts as a change, so an identical setting is rejected before a
        /// request is built.
        /// </summary>
        public bool IsSettingChange(MemberSetting memberSetting)
        {
            return UnionMemberSetting.autoPromoteR4 != memberSetting.autoPromoteR4
                   || UnionMemberSetting.autoPromoteR4Power != memberSetting.autoPromoteR4Power
                   || UnionMemberSetting.autoPromoteR3 != memberSetting.autoPromoteR3
                   || UnionMemberSetting.autoPromoteR3Power != memberSetting.autoPromoteR3Power
                   || UnionMemberSetting.autoPromoteR2 != memberSetting.autoPromoteR2
                   || UnionMemberSetting.autoPromoteR2Power != memberSetting.autoPromoteR2Power
                   || UnionMemberSetting.autoDemote != memberSetting.autoDemote
                   || UnionMemberSetting.autoDemoteTime != memberSetting.autoDemoteTime
                   || UnionMemberSetting.autoKick != memberSetting.autoKick;
        }

        /// <summary>
        /// 拉取联盟信息，切换服务器等情况下需要强制更新时调用
        /// </summary>
        public void PullUnionInfo()
        {
            // Non-members do nothing. Members with cached info get it re-broadcast through
            // OnUpdateUnionInfo instead of a network request, so a forced refresh only reaches the
            // server when the cache is empty.
            if (HaveUnion)
            {
                // 拉过，直接使用缓存；否则才拉
                if (mUnionInfo != null)
                {
                    EventMgr.I.FireEvent(TEventType.OnUpdateUnionInfo, mUnionInfo);
                    return;
                }
                
                SendGameMsg(new PullUnionReq
                {
                    unionID = UnionID
                });
            }
        }

        // 拉取其他联盟信息
        public void PullOtherUnionInfo(long unionID)
        {
            // Union IDs of zero or below are treated as invalid and silently ignored; no error is
            // returned.
            if (unionID <= 0)
                return;

            SendGameMsg(new PullOtherUnionReq
            {
                unionID = unionID
            });
        }

        // 拉取成员信息
        public void PullUnionMembers(long unionID, int minClassCfgID = 0, int serverId = 0)
        {
            // Zero is the default for minClassCfgID and serverId, and both are passed to the
            // server unchanged in the request.
            if (unionID <= 0)
                return;

            SendGameMsg(new PullUnionMembersReq
            {
                unionID = unionID
                ,minClassCfgID = minClassCfgID
                ,serverID = serverId
            });
        }

        public void PullUnionApplies()
        {
            // Applies and invites can only be pulled for the player's own union; without one,
            // nothing is sent.
            if (!HaveUnion)
                return;

            SendGameMsg(new PullUnionAppliesReq
            {
                unionID = UnionID
            });
        }

        public void PullUnionInvites()
        {
            if (!HaveUnion)
                return;

            SendGameMsg(new PullUnionInvitesReq
            {
                unionID = UnionID
            });
        }

        /// <summary>
        /// 请求世界奇观信息
        /// </summary>
        public void ReqGetWonderInfo(bool isMap = false)
        {
            // The request asks the server to skip its activity check; isMap is forwarded as given.
            SendGameMsg(new GetActivityWonderInfoReq
            {
                skipCheckActivity = true,
                isMap = isMap,
            });
        }

        public void AddInviteMember(List<long> playerIDs)
        {
            if (!HaveUnion)
                return;
            // Delegates each ID to the single-player overload, which also checks membership and
            // removes duplicates.
            foreach (var id in playerIDs)
            {
                AddInviteMember(id);
            }
        }

        public void AddInviteMember(long playerID)
        {
            if (!HaveUnion)
                return;
            // Only the local invite list is updated and no message is sent; an ID already present
            // is left as it is, so the list holds at most one entry per player.
            var invite = UnionInfo.invites.Find((invite) => invite.playerID == playerID);
            if (invite == null)
            {
                invite = new UnionPlayer { playerID = playerID };
                UnionInfo.invites.Add(invite);
            }
        }

        public void RemoveInviteMember(long playerID)
        {
            if (!HaveUnion)
                return;
            // Removes every local entry for that player; an ID that is not present leaves the list
            // unchanged.
            UnionInfo.invites.RemoveAll((invite) => { return invite.playerID == playerID; });
        }

        public ErrorCode GetRecommendUnionInfos()
        {
            // Recommendations are filtered by the default nation flag from UIHelper; the call
            // always reports success because nothing is checked locally.
            var req = new RecommendUnionReq
            {
                condition = new RecommendUnionCondition()
                {
                    nationFlag = UIHelper.GetDefaultUnionNationCfgId(),
                }
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode QueryUnion(string name)
        {
            // The name goes to the server unchanged; empty or null names are not filtered here.
            var req = new QueryUnionReq { name = name };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家请求加入联盟
        /// </summary>
        /// <param name="unionID"></param>
        /// <returns></returns>
        public ErrorCode JoinUnion(long unionID)
        {
            // Only blocks players who already belong to a union; the target union's rules are left
            // to the server.
            if (HaveUnion)
                return ErrCode.ErrCodePlayerHasJoinedUnion;
            SendGameMsg(new JoinUnionReq { unionID = unionID });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家退出联盟
        /// </summary>
        /// <returns></returns>
        public ErrorCode QuitUnion()
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            SendGameMsg(new QuitUnionReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode GetUnionRecommendPlayers()
        {
            SendGameMsg(new UnionRecommendPlayerReq { });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 盟主邀请玩家入盟
        /// </summary>
        /// <param name="inviteIDs"></param>
        /// <returns></returns>
        public ErrorCode UnionInvitePlayers(List<long> inviteIDs)
        {
            // Rejects an empty target list and any list containing the player's own ID; duplicates
            // among the remaining IDs are forwarded as they are.
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(AlliancePermissionEnum.Invite))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            if (inviteIDs.Count == 0)
                return ErrCode.ErrCodeUnionInviteTargetEmpty;
            if (inviteIDs.Contains(Player.ID))
                return ErrCode.ErrCodeUnionInviteTargetSelf;
            var req = new UnionInviteReq();
            req.targetPlayerIDs.AddRange(inviteIDs);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 玩家花钱同意入盟
        /// </summary>
        /// <param name="unionId"></param>
        /// <param name="isAgree"></param>
        /// <returns></returns>
        public ErrorCode PlayerPayUnionInvite(long unionId, bool isAgree, InviteUnionInfo inviteUnionInfo)
        {
            // The stored special invite entry is removed, keyed by the invite's join type or
            // InviteJoin when no invite info is given, before the request is sent, whether the
            // player accepts or declines.
            Data.RemoveSpecialInviteUnionId(inviteUnionInfo?.bIJoinType ?? BIJoinType.InviteJoin);
            var req = new PayJoinUnionReq { unionID = unionId, isAgree = isAgree, inviteUnionInfo = inviteUnionInfo };
            SendGameMsg(req);
            // 花钱同意/拒绝入盟
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode PlayerHandleUnionInvite(long unionID, bool isAgree, InviteUnionInfo inviteUnionInfo)
        {
            // Free counterpart of PlayerPayUnionInvite: it forwards the same fields but leaves the
            // stored special invite entry alone.
            var req = new PlayerHandleUnionInviteReq { unionID = unionID, isAgree = isAgree, inviteUnionInfo = inviteUnionInfo };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode QueryPlayerInviteJoinUnion(string name)
        {
            var req = new QueryPlayerInviteJoinUnionReq { name = name };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 盟主取消入盟邀请
        /// </summary>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public ErrorCode UnionCancelInvite(long playerID)
        {
            // Cancelling needs the same Invite permission as sending invites.
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(AlliancePermissionEnum.Invite))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            var req = new UnionCancelInviteReq { targetPlayerID = playerID };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 盟主发给盟群体邮件
        /// </summary>
        /// <param name="playerIDs"></param>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public async UniTask<ErrorCode> SendUnionMailAsync(List<long> playerIDs, string title, string content)
        {
            // Membership and permission are checked only before the awaits below, so these checks
            // reflect the state at the moment of the call.
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(AlliancePermissionEnum.UnionAuthorityMail))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            if (playerIDs.Count == 0)
                return ErrCode.ErrCodeUnionMailTargetEmpty;
            (ErrorCode err, _) = await TgsHelper.Instance.FilterWords(title);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            (err, _) = await TgsHelper.Instance.FilterWords(content);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new SendUnionMailReq { title = title, content = content };
            req.playerIDs.AddRange(playerIDs);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查是否能进行世界奇观的报名
        ///
        /// </summary>
        /// <returns></returns>
        public ErrorCode CheckCanWonderRegister()
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Permission here is checked through UnionConst with the raw class ID rather than
            // through the class config used by CheckHavePermission.
            if (!UnionConst.CheckHavePermission((int) AlliancePermissionEnum.UnionAuthorityWonderRegister, ClassID))
                return ErrCode.ErrCodeUnionWonderRegisterAuthorityDenied;
            // While union merging is active, wonder registration is refused even for permitted
            // members.
            if (GetMeta<ActivityMeta>().InUnionMerge()) // 联盟合并禁止参与活动
            {
                return ErrCode.ErrCodeForbiddenWhenUnionMerge;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求世界奇观报名
        /// </summary>
        public ErrorCode ReqWonderRegister(long unitID)
        {
            var check = CheckCanWonderRegister();
            if (!check)
                return check;
            // A zero unit ID is rejected only after the permission checks, so callers without
            // permission see the authority error first.
            if (unitID == 0)
                return ErrCode.ErrCodeUnionInvalidUnitId;
            var req = new alteria.WonderRegisterReq { unitID = unitID };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 可否请求取消世界奇观报名
        /// </summary>
        /// <returns></returns>
        public ErrorCode CheckCanCancelWonderRegister()
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Relies on the numeric order of the class enum: any class below Class5 fails, so only
            // the top class passes.
            if (ClassID < (int) AllianceClassEnum.Class5) // 只有盟主能够取消报名
                return ErrCode.ErrCodeUnionCancelWonderRegisterAuthorityDenied;
            if (GetMeta<ActivityMeta>().InUnionMerge()) // 联盟合并禁止参与活动
            {
                return ErrCode.ErrCodeForbiddenWhenUnionMerge;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求取消世界奇观报名
        /// </summary>
        public ErrorCode ReqCancelWonderRegister(long unitID, int typeID)
        {
            var check = CheckCanCancelWonderRegister();
            if (!check)
                return check;
            if (unitID == 0)
                return ErrCode.ErrCodeUnionInvalidUnitId;
            var req = new alteria.CancelWonderRegisterReq { unitID = unitID, typeID = typeID};
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取联盟中指定职位的玩家
        /// </summary>
        /// <param name="cls"></param>
        /// <param name="unionInfo"></param>
        /// <returns></returns>
        public List<UnionPlayer> GetUnionMembersWithClass(AllianceClassEnum cls, UnionInfo unionInfo)
        {
            var list = new List<UnionPlayer>();
            // A null union gives an empty list rather than null; each call builds a new list, so
            // callers can change it freely.
            if (unionInfo == null)
                return list;
            foreach (var pair in unionInfo.members)
            {
                if (pair.Value.classCfgID == (int) cls)
                {
                    list.Add(pair.Value);
                }
            }

            return list;
        }

        /// <summary>
        /// 检查职位是否有特定权限
        /// </summary>
        /// <param name="perm"></param>
        /// <returns></returns>
        public bool CheckHavePermission(AlliancePermissionEnum perm)
        {
            // An unknown class ID has no config and therefore counts as having no permissions.
            var cfg = CUnionClass.I(ClassID);
            if (cfg == null)
                return false;

            return cfg.Permission.Contains((int) perm);
        }

        /// <summary>
        /// 更改联盟拼音简写
        /// </summary>
        /// <param name="nickName"></param>
        /// <returns></returns>
        public ErrorCode UpdateUnionNickNameReq(string nickName)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Empty is tested before length, and both before permission, so a bad input reports
            // its own error even for members without rights.
            if (string.IsNullOrEmpty(nickName))
                return ErrCode.ErrCodeUnionNickNameEmpty;
            // The short name must be 3 or 4 characters long, counted as string Length; "AB" and
            // "ABCDE" both fail.
            if (nickName.Length < 3 || nickName.Length > 4)
                return ErrCode.ErrCodeUnionNickNameLenError;
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateNickname))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionNickNameReq
            {
                name = nickName
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 更改联盟名字
        /// </summary>
        public ErrorCode UpdateUnionNameReq(string name)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (string.IsNullOrEmpty(name))
                return ErrCode.ErrCodeUnionNameEmpty;
            // The full name must be 3 to 15 characters long, inclusive at both ends.
            if (name.Length < 3 || name.Length > 15)
                return ErrCode.ErrCodeUnionNameLenError;
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateName))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionNameReq
            {
                name = name
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 修改联盟旗帜
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public ErrorCode UpdateUnionFlagReq(int flag)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Submitting the flag already in use is rejected before the permission check.
            if (flag == UnionFlag)
                return ErrCode.ErrCodeUnionFlagNotChange;
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateFlag))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionFlagReq
            {
                flag = flag
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #region 世界奇观

        /// <summary>
        /// 指定世界奇观是否报名
        /// </summary>
        /// <param name="unitID"></param>
        /// <returns></returns>
        public bool IsWonderSignUp(long unitID)
        {
            // Sign-up state is read from the local set of registered wonder unit IDs.
            return mSignUpWonderIds.Contains(unitID);
        }
        
        /// <summary>
        /// 按当前请求时间，获取世界奇观相关报名活动的配置Id
        /// 如果找不到的话，返回0(兼容原来的逻辑)
        /// 注意：这个仅用于UIHelper.GetActiveInfo()上。
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="seaArea"></param>
        public int GetWonderSignUp(int cfgId, int seaArea)
        {
            // Unknown wonder configs return 0, which callers treat as having no related activity.
            var wonderCfg = CUnitConfigWonder.I(cfgId);
            if (wonderCfg == null)
            {
                return 0;
            }

            // A nonzero map mark on the wonder overrides the sea area passed in when looking up
            // the time cycle.
            if (wonderCfg.MapMark != 0)
            {
                seaArea = wonderCfg.MapMark;
            }      
            var beforeBattleCycleId = wonderCfg.TimeSignUp;
            var beforeBattleActivityEndTime = GetMeta<TimeCycleMeta>().GetEndTime(beforeBattleCycleId, seaArea);
            // An end time of zero or below means no end is known for the pre-battle cycle, so it
            // stays the answer.
            if (beforeBattleActivityEndTime <= 0)
            {
                return beforeBattleCycleId;
            }

            // 战前活动结束后仍处于战斗阶段内，继续使用战前活动
            if (beforeBattleActivityEndTime + CConstCfg.Instance.WonderBattlePhaseDuration >= GameTime.Time)
            {
                return beforeBattleCycleId;
            }
            
            // 战中活动
            return wonderCfg.TimeSignUpAfter;
        }

        /// <summary>
        /// 获取玩家联盟可报名的最近战斗奇观(战前)
        /// </summary>
        /// <returns></returns>
        public (int battleCfgId, long endTime) GetWonderNextSignUpTime()
        {
            // Non-members get (0, 0); members with no open sign-up get (0, long.MaxValue), because
            // the minimum was never replaced.
            if (!HaveUnion)
                return (0, 0);

            long minEndTime = long.MaxValue;
            int nextCfgId = 0;
            TimeCycleMeta timeCycleMeta = GetMeta<TimeCycleMeta>();

            // 获取所有宏观地图奇观
            var worldBattleIds = StaticUnitInfoUtils.GetMapWonderIds();
            foreach (var unitId in worldBattleIds)
            {
                // Wonders the union has already signed up for are skipped, so the result is the
                // next one still open for registration.
                if (!mSignUpWonderIds.Contains(unitId)) // 先判断是否已报名，报名的直接跳过
                {
                    var unitStaticCfg = StaticUnitInfoUtils.GetStaticUnitConfig(unitId, "WorldMap");
                    // 兼容当前版本限定海域
                    if (unitStaticCfg == null || !SeaAreaConst.IsMatched(unitStaticCfg.seaAreaFlag, G.CurSeaArea))
                    {
                        continue;
                    }
                    
                    // 获取对应报名的活动
                    int seaArea = (int) unitStaticCfg.seaAreaFlag;
                    var cfgId = unitStaticCfg.typeID;
                    var signUpCfgId = GetWonderSignUp(cfgId, seaArea);
                    var cfg = CUnitConfigWonder.I(cfgId);
                    // The map-mark override is applied again here because GetWonderSignUp only
                    // changed its own copy of seaArea; it is applied only when the pre-battle
                    // cycle was chosen.
                    if (cfg.TimeSignUp == signUpCfgId && cfg.MapMark > 0)
                    {
                        seaArea = cfg.MapMark;
                    }
                    // Among open sign-up cycles, the one ending soonest wins; on equal end times
                    // the first unit in iteration order is kept, because the comparison is strict.
                    if (timeCycleMeta.IsTimeCycleOpen(signUpCfgId, seaArea))
                    {
                        var endTime = timeCycleMeta.GetEndTime(signUpCfgId, seaArea);
                        if (endTime < minEndTime)
                        {
                            minEndTime = endTime;
                            nextCfgId = cfgId;
                        }
                    }
                }
            }

            return (nextCfgId, minEndTime);
        }

        #endregion

        /// <summary>
        /// 更改联盟国家旗帜
        /// </summary>
        /// <param name="nationFlag"></param>
        /// <returns></returns>
        public ErrorCode UpdateUnionNationFlagReq(int nationFlag)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Re-selecting the current nation flag is rejected; this uses the same UpdateFlag
            // permission as the union flag.
            if (nationFlag == UnionNationFlag)
                return ErrCode.ErrCodeUnionNationFlagNotChange;
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateFlag))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionNationFlagReq()
            {
                nationFlag = nationFlag,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 修改联盟宣言
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public ErrorCode UpdateUnionDescReq(string desc)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
           
            // Description and manifesto changes share the UpdateDesc permission; the text is sent
            // without a length or word check on this side.
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateDesc))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionDescReq
            {
                desc = desc
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 修改联盟宗旨
        /// </summary>
        /// <param name="manifesto"></param>
        /// <returns></returns>
        public ErrorCode UpdateUnionManifestoReq(string manifesto)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;

            if (!CheckHavePermission(AlliancePermissionEnum.UpdateDesc))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionManifestoReq()
            {
                manifesto = manifesto
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 更改联盟入盟申请条件
        /// </summary>
        /// <returns></returns>
        public ErrorCode UpdateUnionJoinConditionReq(bool needApply)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateJoinCond))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UpdateUnionJoinConditionReq
            {
                needApply = needApply
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 修改联盟推荐等级
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public ErrorCode UpdateUnionLevelReq(int level)
        {
            // Only membership is checked before the recommended level is sent.
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            SendGameMsg(new UpdateUnionLimitLvReq()
            {
                level = level
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 处理入盟申请
        /// </summary>
        /// <param name="targetPlayerID"></param>
        /// <param name="isAgree"></param>
        /// <returns></returns>
        public ErrorCode HandleUnionApplyReq(long targetPlayerID, bool isAgree)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Agree and reject both go through one request and need the UpdateJoinApply
            // permission.
            if (!CheckHavePermission(AlliancePermissionEnum.UpdateJoinApply))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new HandleUnionApplyReq
            {
                targetPlayerID = targetPlayerID,
                isAgree = isAgree
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟成员职能改为classID(盟主专享)
        /// </summary>
        /// <param name="targetPlayerID"></param>
        /// <param name="classID"></param>
        /// <returns></returns>
        public ErrorCode UnionMemberClassAdjustReq(long targetPlayerID, int classID)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(AlliancePermissionEnum.SetClass))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            // The target class must fall between Class1 and Class5 inclusive, and promoting to
            // Class5 also needs UpdateGov in addition to SetClass.
            if (classID > (int)AllianceClassEnum.Class5 || classID < (int)AllianceClassEnum.Class1)
                return ErrCode.ErrCodeUnionClassIllegal;
            if (classID==(int)AllianceClassEnum.Class5&&!CheckHavePermission(AlliancePermissionEnum.UpdateGov))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            var cfg = CUnionClass.I(classID);
            if (cfg == null)
                return ErrCode.ErrCodeUnionClassIllegal;
            // Rejects when the target class is already full: with a configured Num of 8 and 8
            // members already in that class, the adjustment fails locally. The count includes the
            // target player if they already hold that class.
            if (UnionMembers.Count(kv => kv.Value.classCfgID == classID) >= cfg.Num)
                return ErrCode.ErrCodeUnionClassNumLimit;
            SendGameMsg(new UnionMemberClassAdjustReq
            {
                targetPlayerID = targetPlayerID,
                targetClassID = classID
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟转让盟主
        /// </summary>
        /// <param name="targetPlayerID"></param>
        /// <returns></returns>
        public ErrorCode UnionLeaderTransferReq(long targetPlayerID)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            // Transfer needs the LeaderTrans permission; the target's membership is not checked
            // before sending.
            if (!CheckHavePermission(AlliancePermissionEnum.LeaderTrans))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new UnionLeaderTransferReq()
            {
                targetPlayerID = targetPlayerID
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟删除成员
        /// </summary>
        /// <param name="targetPlayerID"></param>
        /// <returns></returns>
        public ErrorCode RemoveUnionMemberReq(long targetPlayerID)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(AlliancePermissionEnum.Kick))
                return ErrCode.ErrCodeUnionAuthorityDenied;
            SendGameMsg(new RemoveUnionMemberReq
            {
                targetPlayerID = targetPlayerID
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        #region 弹劾 impeach

        /// <summary>
        /// 弹劾申请
        /// </summary>
        /// <returns></returns>
        public ErrorCode ImpeachApply()
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (IsImpeaching)
                return ErrCode.ErrCodeUnionImpeachExist;
            // Members cannot impeach themselves as leader, and a leader missing from the member
            // list blocks the request.
            if (UnionLeaderID == Player.ID)
                return ErrCode.ErrCodeUnionImpeachSelf;
            var leader = GetMember(UnionLeaderID);
            if (leader == null)
                return ErrCode.ErrCodeUnionLeaderNotExist;
            // The leader must be offline for at least the configured time. For example, with
            // logout at 1000 and a condition of 500, at time 1400 the sum 1500 > 1400 blocks the
            // request; at 1600 it is allowed.
            if (leader.isOnline || leader.lastLogoutTime + CConstCfg.Instance.GuildImpeachCondition > GameTime.Time)
                return ErrCode.ErrCodeUnionImpeachTimeLimit;

            SendGameMsg(new ImpeachApplyReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 撤回弹劾
        /// </summary>
        /// <returns></returns>
        public ErrorCode ImpeachWithdraw()
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!IsImpeaching)
                return ErrCode.ErrCodeUnionImpeachNotExist;
            // Only the player who started the impeachment can withdraw it.
            if (ImpeachPlayerID != Player.ID)
                return ErrCode.ErrCodeUnionImpeachApplierNotSelf;

            SendGameMsg(new ImpeachWithdrawReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 弹劾选票
        /// </summary>
        /// <param name="playerID">盟主ID</param>
        /// <param name="isAgree">弹劾状态，true弹劾，false撤消</param>
        /// <returns></returns>
        public ErrorCode ImpeachVote(long playerID, bool isAgree)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!IsImpeaching)
                return ErrCode.ErrCodeUnionImpeachNotExist;
            // The playerID argument only selects the local vote entry; the request itself carries
            // just the vote type. A missing entry means no right to vote, and any value other than
            // None means the vote is already cast.
            if (!ImpeachInfo.voteInfos.TryGetValue(playerID, out var voteInfo))
                return ErrCode.ErrCodeUnionImpeachVoteNotExist;
            if (voteInfo != ImpeachVoteType.None)
                return ErrCode.ErrCodeUnionImpeachAlreadyVoted;

            SendGameMsg(new ImpeachVoteReq { voteType = isAgree ? ImpeachVoteType.Agree : ImpeachVoteType.Disagree });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 候选人选择接受或拒绝弹劾结果
        /// </summary>
        /// <param name="isAgree">true接受，false拒绝</param>
        /// <returns></returns>
        public ErrorCode ImpeachLeaderChoose(bool isAgree)
        {
            if (!HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!IsImpeaching)
                return ErrCode.ErrCodeUnionImpeachNotExist;

            // Only checks that an impeachment is in progress; whether this player is the candidate
            // is not checked before sending.
            SendGameMsg(new ImpeachLeaderChooseReq { isAgree = isAgree });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 查看指定玩家是否有投票权限
        /// </summary>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public bool CheckHaveImpeachVote(long playerID)
        {
            // Follows the same checks as ImpeachVote but returns a bool: true only for a member
            // with a vote entry still at None during an active impeachment.
            if (!HaveUnion)
                return false;
            if (!IsImpeaching)
                return false;
            if (!ImpeachInfo.voteInfos.TryGetValue(playerID, out var voteInfo))
                return false;

            return voteInfo == ImpeachVoteType.None;
        }

        #endregion
        
        #endregion
    }
}
