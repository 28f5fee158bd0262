/*
 * Client-side activity logic that validates player actions against cached per-activity data before
 * sending requests, then applies server acknowledgements back into that cache. It covers four
 * features: transport escort, plunder and refresh checks; the guessing activity with per-sub
 * rewards and a final reward; union-merge voting, with recommendations, lists, invites and red
 * points; and the visit pack daily reward and gift purchase check. Public request methods return
 * an ErrorCode, and a success code means only that a message was sent. Handlers marked with
 * MsgHandler change the cached data only when the ack carries a success code, and then fire
 * EventMgr events for listeners. The union-merge red point and index checks read vote data that
 * only OnPullUnionMergeActivityInfoAck fills, so they return false or -1 until that pull has
 * completed.
 */
#nullable enable
using DataModel;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using alteria;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Logic
{
    /// <summary>
    /// 玩家活动元信息
    /// </summary>
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        #region 检查

        /// <summary>
        /// 检查是否可以护送运输船
        /// </summary>
        private ErrorCode CheckCanEscortTransportTroop(EscortTransportShipReq req)
        {
            // Any failing code from the activity check is returned unchanged, so the caller sees
            // the specific reason rather than a generic transport error.
            var res = CheckActivityIsValid(req.activityId, (int)ActivityType.Transport);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var activity = GetActivityData(req.activityId);
            // Transport data is created on demand so the dereferences below never hit null; this
            // writes an empty record into the cached activity even though the method only checks.
            activity.transportData ??= new ActivityTransportData();
            var cfg = CActvOnline.I(activity.cfgID);
            // The limit comes from ActivityHotfixUtils, given EscortLimit and the config's
            // ContentID. With a limit of 3, an escortNum of 3 is rejected and an escortNum of 2
            // passes.
            if (activity.transportData.escortNum >= ActivityHotfixUtils.GetTransportEscortLimit(EscortLimit, cfg.ContentID))
            {
                return ErrCode.ActivityTransportShipEscortLimit;
            }

            // Only an existing slot whose startTime is not positive passes. Both a missing index
            // and a slot with a positive startTime yield the same info error.
            if (!activity.transportData.transportInfos.TryGetValue(req.index, out var tran) || tran.startTime > 0)
            {
                return ErrCode.ActivityTransportShipInfoError;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查是否可以复仇玩家
        /// </summary>
        private ErrorCode CheckCanRevengePlayer(long activityId, long playerId)
        {
            var res = CheckActivityIsValid(activityId, (int)ActivityType.Transport);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var activity = GetActivityData(activityId);
            activity.transportData ??= new ActivityTransportData();
            // Only whether the key is present in revengePlayerIds is checked; the stored value is
            // ignored.
            if (!activity.transportData.revengePlayerIds.ContainsKey(playerId))
            {
                return ErrCode.ActivityTransportNotRevengePlayer;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查是否可以劫掠玩家
        /// </summary>
        private ErrorCode CheckCanPlunderShipIdReq(long activityId, long troopId)
        {
            var res = CheckActivityIsValid(activityId, (int)ActivityType.Transport);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var activity = GetActivityData(activityId);
            activity.transportData ??= new ActivityTransportData();
            // The troop must already be listed in plunderTroopInfos, which is keyed by troop id.
            if (!activity.transportData.plunderTroopInfos.ContainsKey(troopId))
            {
                return ErrCode.ActivityTransportNotMatchTroopId;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// This overload checks the remaining plunder count first, so a player with no plunders
        /// left gets the limit error even when the troop id would not match.
        /// </summary>
        private ErrorCode CheckCanPlunderShipIdReq(PlunderShipIdReq req)
        {
            var res = CheckActivityIsValid(req.activityId, (int)ActivityType.Transport);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var activity = GetActivityData(req.activityId);
            // When the config lookup yields null, content id 0 is passed. A remaining count of
            // zero or less blocks every plunder, revenge included.
            if (GetTransportPlunderNum(req.activityId, CActvOnline.I(activity.cfgID)?.ContentID ?? 0) <= 0)
            {
                return ErrCode.ActivityTransportPlunderNumLimit;
            }

            // Revenge requests succeed here without any troop-id check against plunderTroopInfos.
            if (req.isRevenge)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            else
            {
                // Unlike the other checks, transportData is not created here, so a null
                // transportData counts as no match and returns the troop-id error.
                if (!(activity.transportData?.plunderTroopInfos.ContainsKey(req.troopId) ?? false))
                {
                    return ErrCode.ActivityTransportNotMatchTroopId;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// A negative index takes a separate path that checks only the slot count. A non-negative
        /// index must name an existing slot that has not started.
        /// </summary>
        private ErrorCode CheckCanRefreshTransportShipReq(long activityId, int index)
        {
            var res = CheckActivityIsValid(activityId, (int)ActivityType.Transport);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;
            var activity = GetActivityData(activityId);
            activity.transportData ??= new ActivityTransportData();
            var content = GetContentId(activityId);
            if (index < 0)
            {
                // With a concurrent limit of 3, exactly 3 slots rejects the request. Any other
                // count returns success at once, without the config or gem checks below.
                if (activity.transportData.transportInfos.Count == GetTransportConcurrentEscortTimes(content))
                {
                    return ErrCode.ActivityTransportRefreshEscortShipError;
                }

                return ErrCodeCommon.ErrCodeSuccess;
            }
            else
            {
                if (!activity.transportData.transportInfos.TryGetValue(index, out var info))
                {
                    return ErrCode.ActivityTransportRefreshEscortShipIndexError;
                }

                // A slot with a positive startTime cannot have its quality refreshed.
                if (info.startTime > 0)
                {
                    return ErrCode.ActivityTransportRefreshEscortShipStart;
                }
            }

            // The refresh cost comes from CActvTransport, looked up by the activity's content id;
            // a missing config stops the check before storage is read.
            var cfg = CActvTransport.I(content);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            var storageMeta = GetMeta<StorageMeta>();
            // The final verdict comes from StorageMeta, which compares the GEM balance with
            // ShipQualityRefreshCost and returns its own code when the balance is short.
            return storageMeta.CheckItemEnough(GameCommon.Const.ResID.GEM, cfg.ShipQualityRefreshCost);
        }

        #endregion
        #region 活动-捡漏

        /// <summary>
        /// 检查是否显示内裤捡漏活动红点
        /// </summary>
        public bool CheckCanShowUnderpantsRedPoint(long activityId)
        {
            // An unknown activity shows no red point, and no underpants data is created for it.
            var activityInfo = GetActivityData(activityId);
            if (activityInfo == null) return false;
            activityInfo.underpantsData ??= new ActivityUnderpantsData();

            var final = activityInfo.underpantsData.finalRewardReceived;
            var underpantsId = GetContentId(activityId);
            // The sub-activity group is looked up by content id; without a group there is nothing
            // to finish, so no red point is shown.
            if (!CActvUnderpants.Instance.GroupInfos.TryGetValue(underpantsId, out var groupInfo))
                return false;

            var guessed = 0;
            // The loop returns true at the first sub that is finished but not received. Otherwise
            // it counts the finished subs for the final-reward test below.
            foreach (var subActivityId in groupInfo.Vals)
            {
                var finished = CheckSubActivityFinished(activityId, subActivityId);
                if (finished) guessed++;

                var received = CheckSubActivityReceived(activityId, subActivityId);
                if (finished && !received)
                    return true;
            }

            // With 4 subs all finished and all received, a final reward that is not yet received
            // still shows the red point. With only 3 of the 4 finished, the method returns false.
            if (!final && guessed >= groupInfo.Vals.Count)
                return true;

            return false;
        }

        /// <summary>
        /// 猜测
        /// </summary>
        public ErrorCode GuessUnderpants(long activityId, int subId)
        {
            var activityInfo = GetActivityData(activityId);
            if (activityInfo == null)
                return ErrCode.ErrCodeActivityNotExisted;
            activityInfo.underpantsData ??= new ActivityUnderpantsData();
            // guessedIds grows only in OnActivityUnderpantsGuessAck, so this test sees only
            // guesses the server has already confirmed.
            if (activityInfo.underpantsData.guessedIds.Contains(subId))
                return ErrCode.ErrCodeActivityUnderpantsAlreadyGuessed;

            var msg = new ActivityUnderpantsGuessReq
            {
                activityId = activityId,
                subId = subId,
            };

            // Success here means only that the request was sent; guessedIds and the UI change when
            // the ack arrives.
            SendGameMsg(msg);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取猜测奖励
        /// </summary>
        public ErrorCode ReceiveUnderpantsReward(long activityId, int subActivityId)
        {
            var activityInfo = GetActivityData(activityId);
            if (activityInfo == null)
                return ErrCode.ErrCodeActivityNotExisted;
            activityInfo.underpantsData ??= new ActivityUnderpantsData();
            // A reward can only be claimed for a sub id already in guessedIds; the claim itself
            // goes through the shared ReceiveActivityReward.
            if (!activityInfo.underpantsData.guessedIds.Contains(subActivityId))
                return ErrCode.ErrCodeActivityUnderpantsNotGuessed;

            return ReceiveActivityReward(activityId, subActivityId);
        }

        /// <summary>
        /// 检查是否可以领取最终大奖
        /// </summary>
        public ErrorCode CheckReceiveUnderpantsFinalReward(long activityId)
        {
            var activityInfo = GetActivityData(activityId);
            if (activityInfo == null)
                return ErrCode.ErrCodeActivityNotExisted;
            activityInfo.underpantsData ??= new ActivityUnderpantsData();
            // An already-received final reward is reported before the config lookup, so it wins
            // over any config or progress error.
            if (activityInfo.underpantsData.finalRewardReceived)
                return ErrCode.ErrCodeActivityUnderpantsFinalRewardAlreadyReceived;

            var underpantsId = GetContentId(activityId);
            if (!CActvUnderpants.Instance.GroupInfos.TryGetValue(underpantsId, out var groupInfo))
                return ErrCode.ErrCodeActivityUnderpantsCannotFindGroupInfo;

            // All returns true for an empty sequence, so a group with no entries passes as all
            // finished.
            var allFinished = groupInfo.Vals.All(subId => CheckSubActivityFinished(activityId, subId));

            if (!allFinished)
                return ErrCode.ErrCodeActivityUnderpantsNotAllFinished;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 最终大奖
        /// </summary>
        public ErrorCode ReceiveUnderpantsFinalReward(long activityId)
        {
            // Reusing the check keeps the UI query and the actual request under the same rules.
            var res = CheckReceiveUnderpantsFinalReward(activityId);
            if (!res) return res;

            var msg = new ActivityUnderpantsReceiveFinalRewardReq
            {
                activityId = activityId,
            };

            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.World)]
        private void OnActivityUnderpantsGuessAck(ActivityUnderpantsGuessAck ack)
        {
            // Failed acks leave the cache untouched and fire no event.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            var activityInfo = GetActivityData(ack.activityId);
            if (activityInfo == null)
                return;

            activityInfo.underpantsData ??= new ActivityUnderpantsData();
            // Adding the id here is what makes GuessUnderpants reject a repeat and
            // ReceiveUnderpantsReward allow the claim.
            activityInfo.underpantsData.guessedIds.Add(ack.subId);

            EventMgr.I.FireEvent(TEventType.OnActvUnderpantsGuess, ack.activityId, ack.subId);
        }

        [MsgHandler(MsgScopeType.World)]
        private void OnActivityUnderpantsReceiveFinalRewardAck(ActivityUnderpantsReceiveFinalRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            var activityInfo = GetActivityData(ack.activityId);
            if (activityInfo == null)
                return;

            activityInfo.underpantsData ??= new ActivityUnderpantsData();
            // Once this flag is set, CheckReceiveUnderpantsFinalReward rejects further requests
            // and the final-reward part of the red point stops showing.
            activityInfo.underpantsData.finalRewardReceived = true;

            EventMgr.I.FireEvent(TEventType.OnActvUnderpantsFinalRewardReceived, ack.activityId);
            // 刷新活动总红点
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ActivityUnderpants);
        }
        #endregion
        #region 活动-联盟合服
        /// <summary>
        /// 是否在联盟合服区间
        /// </summary>
        public bool InUnionMerge()
        {
            // One open union-merge activity is enough; with no such activities the method returns
            // false.
            var activityIds = GetActivityIdsByType((int)ActivityType.UnionMergeActivity);
            foreach (var activityId in activityIds)
            {
                if (CheckIsActivityOpen(activityId) == ErrCodeCommon.ErrCodeSuccess)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 检查合服红点
        /// </summary>
        public bool CheckAllUnionMergeRedPoint()
        {
            // Returns true as soon as any union-merge activity needs a red point.
            var activityIds = GetActivityIdsByType((int)ActivityType.UnionMergeActivity);
            foreach (var activityId in activityIds)
            {
                if (CheckCanShowUnionMergeRedPoint(activityId))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 检查合服红点
        /// </summary>
        public bool CheckCanShowUnionMergeRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity) !=
                ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var unionMeta = GetMeta<UnionMeta>();
            // The same union and ClassID threshold of 4 that gates the merge requests also gates
            // every red-point and index check in this region.
            if (!unionMeta.HaveUnion || unionMeta.ClassID < 4)
            {
                return false;
            }

            var activity = GetActivityData(activityId);
            
            // The null-conditional chain treats missing merge data or a missing vote list as a
            // count of zero.
            if ((activity.unionMergeData?.unionMergeActivityVoteInfos?.Count ?? 0) <= 0)
            {
                return false;
            }

            var myUnionId = GetMeta<UnionMeta>().UnionID;
            // Each vote takes the invite side when its union id matches the player's union, and
            // otherwise the be-invited side. The entry whose playerId equals G.PlayerID is then
            // looked up, and a red point shows only if that entry exists and has not agreed.
            foreach (var t in activity.unionMergeData!.unionMergeActivityVoteInfos)
            {
                var myInfo = ((t.inviteUnionInfo.unionId == myUnionId ? t.inviteUnionInfo :
                        t.beInviteUnionInfo)
                    .playerVoteInfos.FirstOrDefault(item => item.playerId == G.PlayerID));
                if (myInfo != null && !myInfo.agree)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取小红点下标
        /// </summary>
        public int GetUnionMergeRedPointOutIndex(long activityId, int minIndex, int maxIndex)
        {
            // Returns the index of the first pending vote outside the inclusive range from
            // minIndex to maxIndex, or -1. With 5 votes, a range of 1 to 2, and pending votes at 2
            // and 4, the result is 4.
            if (CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity) !=
                ErrCodeCommon.ErrCodeSuccess)
            {
                return -1;
            }

            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion || unionMeta.ClassID < 4)
            {
                return -1;
            }

            var activity = GetActivityData(activityId);

            if ((activity.unionMergeData?.unionMergeActivityVoteInfos?.Count ?? 0) <= 0)
            {
                return -1;
            }

            var myUnionId = GetMeta<UnionMeta>().UnionID;
            for (var i = 0; i < activity.unionMergeData!.unionMergeActivityVoteInfos.Count; i++)
            {
                // The skip is inclusive at both ends; when minIndex is greater than maxIndex, no
                // index is skipped.
                if (i >= minIndex && i <= maxIndex)
                    continue;
                var t = activity.unionMergeData.unionMergeActivityVoteInfos[i];
                var myInfo = (t.inviteUnionInfo.unionId == myUnionId ? t.inviteUnionInfo :
                    t.beInviteUnionInfo).playerVoteInfos.FirstOrDefault(item => item.playerId == G.PlayerID);
                if (myInfo != null && !myInfo.agree)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 检查是否可以帅选联盟小红点
        /// </summary>
        public bool CheckCanShowUnionMergeRedPoint(long activityId, int index)
        {
            if (CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity) !=
                ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion || unionMeta.ClassID < 4)
            {
                return false;
            }

            var activity = GetActivityData(activityId);

            if ((activity.unionMergeData?.unionMergeActivityVoteInfos?.Count ?? 0) <= 0)
            {
                return false;
            }

            // An index outside the list is answered with false rather than an exception.
            if (index < 0 || index >= activity.unionMergeData!.unionMergeActivityVoteInfos.Count)
            {
                return false;
            }

            var myUnionId = GetMeta<UnionMeta>().UnionID;
            var t = activity.unionMergeData.unionMergeActivityVoteInfos[index];
            var myInfo = (t.inviteUnionInfo.unionId == myUnionId ? t.inviteUnionInfo :
                t.beInviteUnionInfo).playerVoteInfos.FirstOrDefault(item => item.playerId == G.PlayerID);
            // Returns true only when the player has an entry in the matched side and has not
            // agreed; a missing entry counts as nothing to act on.
            if (myInfo == null || myInfo.agree)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns the first positive begin time, in the order GetActivityIdsByType yields the ids,
        /// or 0 when none has votes.
        /// </summary>
        public long GetFirstMergeVoteBegin()
        {
            var activityIds = GetActivityIdsByType((int)ActivityType.UnionMergeActivity);
            foreach (var activityId in activityIds)
            {
                var beginTime = GetFirstMergeVoteBegin(activityId);
                if (beginTime > 0)
                {
                    return beginTime;
                }
            }

            return 0;
        }
        public long GetFirstMergeVoteBegin(long activityId)
        {
            var activity = GetActivityData(activityId);

            var count = activity?.unionMergeData?.unionMergeActivityVoteInfos?.Count ?? 0;
            if (count <= 0)
            {
                return 0;
            }

            // Only the first vote entry's beginTime is read; later entries are not compared.
            return activity!.unionMergeData!.unionMergeActivityVoteInfos[0].beginTime;
        }

        /// <summary>
        /// 推荐联盟
        /// </summary>
        public ErrorCode ReqActivityUnionRecommendReq(long activityId)
        {
            // Union membership is checked before activity validity, so a player without a union
            // gets that error first.
            if (!GetMeta<UnionMeta>().HaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            var res = CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new ActivityUnionRecommendReq
            {
                activityId = activityId,
            };
            SendGameMsg(request);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟列表
        /// </summary>
        public ErrorCode ReqActivityUnionListReq(long activityId, string? searchStr = null)
        {
            // A null searchStr is passed through unchanged in the request.
            if (!GetMeta<UnionMeta>().HaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            var res = CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new ActivityUnionListReq
            {
                activityId = activityId,
                searchStr = searchStr,
            };
            SendGameMsg(request);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 拉取合服投票信息
        /// </summary>
        public ErrorCode ReqPullUnionMergeActivityInfoReq(long activityId)
        {
            if (!GetMeta<UnionMeta>().HaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            var res = CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new PullUnionMergeActivityInfoReq
            {
                activityId = activityId,
            };
            SendGameMsg(request);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 拒绝合服邀请
        /// </summary>
        public ErrorCode ReqUnionMergeActivityRefuseInviteReq(long activityId, long inviteUnionId,
            long beInviteUnionId)
        {
            // Refuse, agree and invite go through CheckCanUnionMergeReq, which adds the ClassID
            // threshold; recommend, list and pull require only membership.
            var res = CheckCanUnionMergeReq(activityId);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new UnionMergeActivityRefuseInviteReq
            {
                activityId = activityId,
                inviteUnionId = inviteUnionId,
                beInviteUnionId = beInviteUnionId,
            };
            SendGameMsg(request);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 同意合服邀请
        /// </summary>
        public ErrorCode ReqUnionMergeActivityAgreeInviteReq(long activityId, long inviteUnionId,
            long beInviteUnionId)
        {
            var res = CheckCanUnionMergeReq(activityId);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new UnionMergeActivityAgreeInviteReq
            {
                activityId = activityId,
                inviteUnionId = inviteUnionId,
                beInviteUnionId = beInviteUnionId,
            };
            SendGameMsg(request);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 发起合服邀请
        /// </summary>
        public ErrorCode ReqInviteUnionMergeReq(long activityId, long unionId)
        {
            var res = CheckCanUnionMergeReq(activityId);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new InviteUnionMergeReq()
            {
                activityId = activityId,
                unionId = unionId,
            };
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Rebuilds voteUnionIds as the other union in each vote. For a vote between unions 10 and
        /// 20, a player in union 10 adds 20 and a player in union 20 adds 10.
        /// </summary>
        private void UpdateUnionMergeVoteSet(long activityId)
        {
            var activity = GetActivityData(activityId);

            if (activity?.unionMergeData?.unionMergeActivityVoteInfos?.Count > 0)
            {
                var myUnionId = GetMeta<UnionMeta>().UnionID;
                // The set is cleared before the rebuild so ids from an earlier pull do not linger.
                activity.unionMergeData.voteUnionIds.Clear();
                foreach (var t in activity.unionMergeData.unionMergeActivityVoteInfos)
                {
                    activity.unionMergeData.voteUnionIds.Add(t.inviteUnionInfo.unionId != myUnionId
                        ? t.inviteUnionInfo.unionId
                        : t.beInviteUnionInfo.unionId);
                }

                EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeVoteUnionId,
                    activity.unionMergeData.voteUnionIds);
            }
            else
            {
                // With no votes, the set is cleared and the event fired only when it held ids, so
                // an already-empty set fires nothing.
                if (activity?.unionMergeData?.voteUnionIds?.Count > 0)
                {
                    activity.unionMergeData.voteUnionIds.Clear();
                    EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeVoteUnionId,
                        activity.unionMergeData.voteUnionIds);
                }
            }
        }

        /// <summary>
        /// Order of checks: activity validity, then union membership, then the ClassID threshold,
        /// which returns an authority error.
        /// </summary>
        private ErrorCode CheckCanUnionMergeReq(long activityId)
        {
            var res = CheckActivityIsValid(activityId, (int)ActivityType.UnionMergeActivity);
            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;
            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            if (unionMeta.ClassID < 4)
                return ErrCode.ErrCodeUnionAuthorityDenied;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.World)]
        private void OnActivityUnionRecommendAck(ActivityUnionRecommendAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            var activity = GetActivityData(ack.activityId);
            if (activity == null)
                return;

            // activityNum is overwritten only by a positive value, so an ack carrying 0 keeps the
            // previous count.
            if (ack.activityNum > 0)
            {
                this.activityNum =  ack.activityNum ;
                EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeActivityNum, ack.activityNum, ack.maxNum);
            }
            if (ack.activityUnionInfo != null)
            {
                // The recommended union event fires only for ClassID 4 and up. It passes the
                // current voteUnionIds, which is null when no merge data exists yet.
                if (G.Player.GetMeta<UnionMeta>().ClassID >= 4)
                {
                    EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeRecommendUnionInfo, ack.activityUnionInfo,
                        ack.activityNum, ack.maxNum, activity.unionMergeData?.voteUnionIds);
                }
            }
        }

        [MsgHandler(MsgScopeType.World)]
        private void OnActivityUnionListAck(ActivityUnionListAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            // The voted union ids are put into a HashSet that is both handed to the comparer and
            // sent with the event.
            var setIds = new HashSet<long>(ack.voteUnions);
            var myUnionId = G.Player.GetMeta<UnionMeta>().UnionID;
            // The player's own union is filtered out, then the rest is sorted with
            // ActivityUnionInfoCompare, built from activityNum, the voted set and maxNum.
            var list = ack.result.Where(item => item.unionId != myUnionId).OrderBy(item => item,
                new ActivityUnionInfoCompare(ack.activityNum, setIds, ack.maxNum)).ToList();
            EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeUnionList, list, ack.activityNum, ack.maxNum,
                setIds);
        }

        [MsgHandler(MsgScopeType.World)]
        private void OnPullUnionMergeActivityInfoAck(PullUnionMergeActivityInfoAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            var activity = GetActivityData(ack.activityId);
            if (activity == null)
                return;
            // The vote list is replaced wholesale from the ack rather than merged with earlier
            // entries.
            activity.unionMergeData ??= new ActivityUnionMergeData();
            activity.unionMergeData.unionMergeActivityVoteInfos.Clear();
            activity.unionMergeData.unionMergeActivityVoteInfos.AddRange(ack.unionMergeActivityVoteInfos);
            // This must run after AddRange, because it derives voteUnionIds from the list just
            // stored.
            UpdateUnionMergeVoteSet(ack.activityId);
            if (ack.activityNum > 0)
            {
                this.activityNum =  ack.activityNum ;
                EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeActivityNum, ack.activityNum, ack.maxNum);
            }
            EventMgr.I.FireEvent(TEventType.RefreshActivityUnionMergeVoteInfo, ack.unionMergeActivityVoteInfos);
            // The red-point refresh comes last, so the checks above read the new votes.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }


        [MsgHandler(MsgScopeType.World)]
        private void OnInviteUnionMergeAck(InviteUnionMergeAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            // A successful invite only shows a tip; no cached state is changed.
            UI.UIHelper.PopTips("Text_Already_Invited_merge_tip");

        }

        [MsgHandler(MsgScopeType.World)]
        private void OnUnionMergeActivityRefuseInviteAck(UnionMergeActivityRefuseInviteAck ack)
        {
            // Apart from the error guard, a refuse ack has no effect.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

        }

        [MsgHandler(MsgScopeType.World)]
        private void OnUnionMergeActivityAgreeInviteAck(UnionMergeActivityAgreeInviteAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            UI.UIHelper.PopTips("Text_GuildMerge_Vote_Agree_tip1");
        }
        
        #endregion
        
        #region  回归周卡

        /// <summary>
        ///  每日奖励是否已领取
        /// </summary>
        public bool VisitDailyRewardIsReceived(long activityId)
        {
            var activity = GetActivityData(activityId);

            // A missing activity or missing visitPackData reads as not received.
            return activity?.visitPackData?.dailyReceived ?? false;
        }

        //通过购买记录判断礼包是否已领取
        public bool VisitPackGiftIsBuy(long activityId)
        {
            // The activity id is used as the gift id. Any purchase count above zero for that
            // gift's cfgID counts as bought.
            var giftInfo = GetMeta<GiftMeta>().GetGiftInfoByID(activityId);
            var purchaseTimes = GetMeta<GiftMeta>().GetGiftPurchaseNum(giftInfo.cfgID);

            return (purchaseTimes > 0);
        }

        #endregion

        /// <summary>
        /// The request is sent only after CheckVisitPackReceiveDailyRewardReq succeeds. Nothing
        /// here changes the dailyReceived flag that VisitDailyRewardIsReceived reads.
        /// </summary>
        public ErrorCode OnVisitPackReceiveDailyRewardReq(long activityId)
        {
            var res = CheckVisitPackReceiveDailyRewardReq(activityId);

            if (res != ErrCodeCommon.ErrCodeSuccess)
                return res;

            var request = new ActivityVisitPackReceiveDailyRewardReq
            {
                activityId = activityId,
            };
            
            SendGameMsg(request);

            return ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
