/*
 * Applies server acknowledgements and pushed notifications about the player's union to local
 * state, then informs the UI through EventMgr events, tips and red-point refreshes. Most acks
 * return early unless errCode is success, and several do nothing further. Notifications carry no
 * error code and are applied as they arrive. The shared state is UnionID, the cached mUnionInfo,
 * Data (union summary, invite lists, today's price rate) and the red-point flags. Joining
 * generally clears pending invites. Leaving or disbanding goes through UpdateUnionInfo(null), and
 * changes to the cached union are mostly pushed back through UpdateUnionInfo so its consumers
 * refresh.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameEvent;
using Red;
using GARBEZO;
using UI;

namespace Logic
{
    public sealed partial class UnionMeta
    {
        #region union
        
        /// <summary>
        /// Failed replies are dropped without an event, so listeners waiting on OnUnionListUpdate
        /// get nothing on error.
        /// </summary>
        [MsgHandler]
        private void OnRecommendUnionAck(RecommendUnionAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.OnUnionListUpdate, msg.result);
        }

        [MsgHandler]
        private void OnQueryUnionAck(QueryUnionAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.OnQueryUnion, msg.result);
        }
        
        /// <summary>
        /// The error code is logged before the check, so failed joins are still traced. If isApply
        /// is false the player joined directly: UnionID is set, invites are cleared and OnJoinUnion
        /// fires with false. If isApply is true only an application was made, and UnionID stays as
        /// it was.
        /// </summary>
        [MsgHandler]
        private void OnJoinUnionAck(JoinUnionAck msg)
        {
            D.I?.Debug(msg.errCode);
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            if (msg.isApply == false)
            {
                UnionID = msg.unionID;
                ClearInviteUnion();//删除玩家所有公会邀请
                EventMgr.I.FireEvent(TEventType.OnJoinUnion, false);
                UIHelper.PopTips("Text_Union_join_success");
            }
            else
            {
                EventMgr.I.FireEvent(TEventType.OnApplyUnion);
                UIHelper.PopTips("Text_Union_apply_success");
            }
        }
        
        /// <summary>
        /// Disband ack, disband notification and quit ack all clear the cached union the same way.
        /// Only the two acks depend on a success code.
        /// </summary>
        [MsgHandler]
        private void OnDisbandUnionAck(DisbandUnionAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            UpdateUnionInfo(null);
        }
        
        [MsgHandler]
        private void OnDisbandUnionNtf(DisbandUnionNtf msg)
        {
            UpdateUnionInfo(null);
        }
        
        [MsgHandler]
        private void OnQuitUnion(QuitUnionAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            UpdateUnionInfo(null);
        }

        /// <summary>
        /// Replaces the player's union summary and keeps UnionID, the cached union, rank-change
        /// listeners and the social meta in step with it.
        /// </summary>
        [MsgHandler]
        private void OnUpdatePlayerSummaryUnionInfoNtf(alteria.UpdatePlayerSummaryUnionInfoNtf ntf)
        {
            // ClassID is read before Data.unionInfo is replaced, so the comparison below sees the
            // value from before this notification.
            var oldClassId = ClassID;            
            Data.unionInfo = ntf.unionInfo;

            // A null unionInfo maps to 0, which the branch below treats as having no union.
            var newUnionId = ntf.unionInfo?.unionID ?? 0;
            UnionID = newUnionId;
            
            if (oldClassId != ClassID)
            {
                EventMgr.I.FireEvent(TEventType.OnPlayerUnionClassChanged);
            }

            if (Data.unionID == 0)
            {
                UpdateUnionInfo(null);
            }
            else
            {
                // Only an existing cache is refreshed. When mUnionInfo is null the summary fields
                // are not copied, and RefreshUnionSummaryInfo does not fire.
                if(mUnionInfo != null)
                {
                    mUnionInfo.ID = Data.unionInfo.unionID;
                    mUnionInfo.nickName = Data.unionInfo.unionNickName;
                    mUnionInfo.name = Data.unionInfo.unionName;
                    mUnionInfo.flag = Data.unionInfo.unionFlag;
                    mUnionInfo.leaderID = Data.unionInfo.unionLeaderId;
                    mUnionInfo.nationFlag = Data.unionInfo.unionNationFlag;
                    UpdateUnionInfo(mUnionInfo);

                    EventMgr.I.FireEvent(TEventType.RefreshUnionSummaryInfo, newUnionId);
                }
            }

            // Runs on every summary notification while in a union, even when the union ID did not
            // change.
            if (HaveUnion)
            {
                var socialMeta = this.GetMeta<SocialMeta>();
                socialMeta.JoinUnion(Data.unionID);
            }
        }
        
        /// <summary>
        /// Like the manifesto, join-condition and level-limit handlers below, it ignores the update
        /// when no union is cached, writes one field and republishes through UpdateUnionInfo.
        /// </summary>
        [MsgHandler]
        private void OnUpdatePlayerDescUnionInfoNtf(alteria.UpdatePlayerDescUnionInfoNtf ntf)
        {
            if (mUnionInfo == null)
            {
                return;
            }
            mUnionInfo.desc = ntf.desc;
            UpdateUnionInfo(mUnionInfo);
        }
        
        [MsgHandler]
        private void OnUpdatePlayerManifestoUnionInfoNtf(alteria.UpdatePlayerManifestoUnionInfoNtf ntf)
        {
            if (mUnionInfo == null)
            {
                return;
            }
            mUnionInfo.manifesto = ntf.manifesto;
            UpdateUnionInfo(mUnionInfo);
        }
        
        [MsgHandler]
        private void OnUpdatePlayerJoinConditionUnionInfoNtf(alteria.UpdatePlayerJoinConditionUnionInfoNtf ntf)
        {
            if (mUnionInfo == null)
            {
                return;
            }
            mUnionInfo.needApply = ntf.needApply;
            UpdateUnionInfo(mUnionInfo);
        }
        
        [MsgHandler]
        private void OnUpdatePlayerLimitLvUnionInfoNtf(alteria.UpdatePlayerLimitLvUnionInfoNtf ntf)
        {
            if (mUnionInfo == null)
            {
                return;
            }
            mUnionInfo.limitLv = ntf.limitLv;
            UpdateUnionInfo(mUnionInfo);
        }
        
        /// <summary>
        /// Neither outcome changes local state here. The nickname, name and flag fields reach
        /// mUnionInfo through OnUpdatePlayerSummaryUnionInfoNtf.
        /// </summary>
        [MsgHandler]
        private void OnUpdateUnionNickNameAck(UpdateUnionNickNameAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }
        
        [MsgHandler]
        private void OnUpdateUnionNameAck(UpdateUnionNameAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }
        
        [MsgHandler]
        private void OnUpdateUnionFlagAck(UpdateUnionFlagAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }
        
        [MsgHandler]
        private void OnUpdateUnionNationFlagAck(UpdateUnionNationFlagAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }
        
        /// <summary>
        /// The description itself is written into the cache by OnUpdatePlayerDescUnionInfoNtf.
        /// </summary>
        [MsgHandler]
        private void OnUpdateUnionDescAck(alteria.UpdateUnionDescAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }
        
        [MsgHandler]
        private void OnUpdateUnionManifestoAck(UpdateUnionManifestoAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }

        /// <summary>
        /// Goes through UpdateUnionInfoManifesto, while OnUpdatePlayerManifestoUnionInfoNtf writes
        /// mUnionInfo directly. Either path can change the manifesto.
        /// </summary>
        [MsgHandler]
        private void OnUpdateUnionManifestoNtf(UpdateUnionManifestoNtf ntf)
        {
            UpdateUnionInfoManifesto(ntf.manifesto);
        }
        
        [MsgHandler]
        private void OnUpdateUnionJoinConditionAck(UpdateUnionJoinConditionAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }
        
        /// <summary>
        /// Applied through UpdateUnionInfoJoinCondition with no cache check here. The level-limit
        /// notification below works the same way through UpdateUnionInfoLimitLv.
        /// </summary>
        [MsgHandler]
        private void OnUpdateUnionJoinConditionNtf(UpdateUnionJoinConditionNtf ntf)
        {
            UpdateUnionInfoJoinCondition(ntf.needApply);
        }
        
        [MsgHandler]
        private void OnUpdateUnionLimitLvAck(UpdateUnionLimitLvAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }

        [MsgHandler]
        private void OnUpdateUnionLimitLvNtf(UpdateUnionLimitLvNtf ntf)
        {
            UpdateUnionInfoLimitLv(ntf.level);
        }

        /// <summary>
        /// Changes only the target's rank in the cached member map. With no cache or an unknown
        /// target, no event fires.
        /// </summary>
        [MsgHandler]
        private void OnUnionMemberClassAdjustAck(UnionMemberClassAdjustAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            if(mUnionInfo == null)
            {
                return;
            }
            var curMemberInfo = mUnionInfo.members.GetValueOrDefault(msg.targetPlayerID, null);
            if(curMemberInfo == null)
            {
                return;
            }
            curMemberInfo.classCfgID = msg.targetClassID;
            // The ID, member map and maxNum triple sent here is what every member-change handler
            // in this file fires.
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionMembers, mUnionInfo.ID, mUnionInfo.members, mUnionInfo.maxNum);
        }

        /// <summary>
        /// The two ranks are applied independently, and a member missing from the map is skipped.
        /// </summary>
        [MsgHandler]
        private void OnUnionLeaderTransferAck(UnionLeaderTransferAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            if (mUnionInfo == null)
            {
                return;
            }
            var curPlayer = mUnionInfo.members.GetValueOrDefault(msg.playerID, null);
            if(curPlayer != null)
            {
                curPlayer.classCfgID = msg.playerClassID;
            }
            var targetPlayer = mUnionInfo.members.GetValueOrDefault(msg.targetPlayerID, null);
            if(targetPlayer != null)
            {
                targetPlayer.classCfgID = msg.targetPlayerClassID;
            }
            // The tip appears only when a union is cached, because the null check above returns
            // first.
            UIHelper.PopTips("Text_Union_Transfer_success");
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionMembers, mUnionInfo.ID, mUnionInfo.members, mUnionInfo.maxNum);
        }

        [MsgHandler]
        private void OnRemoveUnionMemberAck(RemoveUnionMemberAck msg)
        {
            if((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            if(mUnionInfo == null)
            {
                return;
            }
            // Remove returns false for an ID not in the map, which leaves num and listeners
            // untouched. Otherwise num is recomputed from the map's count rather than decremented.
            if(mUnionInfo.members.Remove(msg.targetPlayerID))
            {
                mUnionInfo.num = mUnionInfo.members.Count;
                EventMgr.I.FireEvent(TEventType.OnUpdateUnionMembers, mUnionInfo.ID, mUnionInfo.members, mUnionInfo.maxNum);
            }
        }

        /// <summary>
        /// No error code is checked. A positive unionID is taken as having joined, and zero or less
        /// as having been removed, with the kick-out tip.
        /// </summary>
        [MsgHandler]
        private void OnUpdatePlayerUnionInfoAck(UpdatePlayerUnionInfoAck ack)
        {
            UnionID = ack.unionID;
            if (ack.unionID > 0)
            {
                // The previous union's cached details are dropped by direct assignment, without
                // going through UpdateUnionInfo.
                mUnionInfo = null;
                ClearInviteUnion();
                EventMgr.I.FireEvent(TEventType.OnJoinUnion, false);
                UIHelper.PopTips("Text_Union_join_success");
            }
            else
            {
                UpdateUnionInfo(null);
                EventMgr.I.FireEvent(TEventType.OnExitUnion);
                UIHelper.PopTips("Text_Union_kick_out_tips");
            }
        }

        [MsgHandler]
        private void OnUpdatePlayerJoinUnionNtf(alteria.UpdatePlayerJoinUnionNtf ntf)
        {
            UnionID = ntf.unionID;
            mUnionInfo = null;
            ClearInviteUnion();
            // isInvite is forwarded so listeners can tell a join through invitation from other
            // joins.
            EventMgr.I.FireEvent(TEventType.OnJoinUnion, ntf.isInvite);
            UIHelper.PopTips("Text_Union_join_success");
        }

        [MsgHandler]
        private void OnUpdatePlayerRemoveUnionNtf(alteria.UpdatePlayerRemoveUnionNtf ntf)
        {
            // Ignored when HaveUnion is already false, so the exit event and kick-out tip fire
            // only while a union is held.
            if (HaveUnion == false)
            {
                return;
            }
            UpdateUnionInfo(null);
            EventMgr.I.FireEvent(TEventType.OnExitUnion);
            UIHelper.PopTips("Text_Union_kick_out_tips");
        }
        
        [MsgHandler]
        private void OnUpdateUnionPowerNtf(alteria.UpdateUnionPowerNtf ntf)
        {
            if (mUnionInfo == null)
            {
                return;
            }
            mUnionInfo.power = ntf.power;
            UpdateUnionInfo(mUnionInfo);
        }
        
        [MsgHandler]
        private void OnUpdateUnionMemberInfoNtf(alteria.UpdateUnionMemberInfoNtf ntf)
        {
            if (mUnionInfo == null)
            {
                return;
            }
            // Both counts come from the server. No event fires here beyond what UpdateUnionInfo
            // triggers.
            mUnionInfo.num = ntf.num;
            mUnionInfo.maxNum = ntf.maxNum;
            UpdateUnionInfo(mUnionInfo);
        }

        [MsgHandler]
        private void OnUnionRecommendPlayerAck(UnionRecommendPlayerAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Invite state is stored before the event so listeners read the updated invites.
            UpdateUnionInvitesInfo(msg.invites);
            EventMgr.I.FireEvent(TEventType.OnUnionRecommendPlayer, msg.playerIDs);            
        }

        [MsgHandler]
        private void OnUnionInviteAck(UnionInviteAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Targets are recorded as invited before OnUnionInvite fires.
            AddInviteMember(msg.targetPlayerIDs);
            EventMgr.I.FireEvent(TEventType.OnUnionInvite, msg.targetPlayerIDs);
        }

        //被邀请公会目标玩家，收到公会推送
        [MsgHandler]
        private void OnUnionInviteNtf(UnionInviteNtf ntf)
        {
            // The invite is stored under its union ID. Both invite red-point flags are then raised
            // and both red-point types refreshed.
            Data.AddInviteUnionId(ntf.unionID, new alteria.InviteUnionInfo(){
                invitePlayerId = ntf.invitePlayerId,
                bIJoinType = ntf.bIJoinType 
            });//邀请列表
            EventMgr.I.FireEvent(TEventType.OnUpdatePlayerInviteUnion);
            mShowUnionInviteRedPoint = true;
            mShowUnionInviteGuildRedPoint = true;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionInvite);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionInviteGuild);
        }

        [MsgHandler]
        private void OnUnionCancelInviteAck(UnionCancelInviteAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            RemoveInviteMember(msg.targetPlayerID);
            EventMgr.I.FireEvent(TEventType.OnUnionCancelInvite, msg.targetPlayerID);
        }

        //公会目标收到公会取消邀请管理及队长取消邀请推送
        [MsgHandler]
        private void OnUnionCancelInviteNtf(UnionCancelInviteNtf ntf)
        {
            Data.RemoveInviteUnionId(ntf.unionID);//邀请列表
            // Only the UnionInvite flag is recomputed from the remaining invites. The
            // UnionInviteGuild flag keeps its value.
            mShowUnionInviteRedPoint = InviteUnionInfos.Count > 0;
            EventMgr.I.FireEvent(TEventType.OnUpdatePlayerInviteUnion);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionInvite);
        }
        
        [MsgHandler]
        private void OnPlayerHandleUnionInviteAck(PlayerHandleUnionInviteAck msg)
        {
            // The invite is removed and the event fired before the error check, so a failed reply
            // still drops the invite. The red point is recomputed only on success.
            Data.RemoveInviteUnionId(msg.unionID);//邀请列表            
            EventMgr.I.FireEvent(TEventType.OnPlayerHandleUnionInvite, msg.isAgree);
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            if(msg.isAgree)
            {
                // OnJoinUnion(true) fires only if HaveUnion is already true when this ack is
                // handled.
                if(HaveUnion)
                {
                    EventMgr.I.FireEvent(TEventType.OnJoinUnion, true);
                }
            }
            mShowUnionInviteRedPoint = InviteUnionInfos.Count > 0;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionInvite);
        }

        [MsgHandler]
        private void OnQueryPlayerInviteJoinUnionAck(QueryPlayerInviteJoinUnionAck msg)
        {
            EventMgr.I.FireEvent(TEventType.OnQueryPlayerInviteJoinUnion, msg.playerIDs);            
        }

        [MsgHandler]
        private void OnPayInviteUnionNtf(PayInviteUnionNtf msg)
        {
            // Stored through AddSpecialInviteUnionId under the invite's bIJoinType rather than
            // under a union ID.
            Data.AddSpecialInviteUnionId(msg.inviteUnionInfo.bIJoinType, msg.inviteUnionInfo);
            EventMgr.I.FireEvent(TEventType.OnPayInviteUnion, msg.inviteUnionInfo);
        }

        [MsgHandler]
        private void OnJoinUnionOnKeyAck(JoinUnionOnKeyAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Same steps as a direct join in OnJoinUnionAck. OnPayJoinUnionAck below repeats them.
            UnionID = msg.unionID;
            ClearInviteUnion();//删除玩家所有公会邀请
            EventMgr.I.FireEvent(TEventType.OnJoinUnion, false);
            UIHelper.PopTips("Text_Union_join_success");
        }

        [MsgHandler]
        private void OnPayJoinUnionAck(PayJoinUnionAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            UnionID = msg.unionID;
            ClearInviteUnion();//删除玩家所有公会邀请
            EventMgr.I.FireEvent(TEventType.OnJoinUnion, false);
            UIHelper.PopTips("Text_Union_join_success");
        }

        [MsgHandler]
        private void OnUnionOpenRecuitAck(UnionOpenRecruitAck msg)
        {
            if((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }

        [MsgHandler]
        private void OnUpdateUnionApplyRedPointInfoNtf(UpdateUnionApplyRedPointInfoNtf ntf)
        {
            // A server push sets the apply red point to exactly the given state.
            SetUnionApplyRedPoint(ntf.showRedPoint);
        }

        [MsgHandler]
        private void OnUpdateUnionMaxNumNtf(UpdateUnionMaxNumNtf ntf)
        {
            if(mUnionInfo == null)
            {
                return;
            }
            // Only the cached cap changes. No UpdateUnionInfo call or event happens here, so
            // listeners see it with the next member update.
            mUnionInfo.maxNum = ntf.maxNum;
        }

        [MsgHandler]
        private void OnUpdateTodayMaxPricePlayersNtf(UpdateTodayMaxPricePlayersNtf ntf)
        {
            // Players missing from the pushed map get rate 0.
            var rate = ntf.todayMaxPricePlayers.GetValueOrDefault(Player.ID, 0);
            UpdateTodayMaxPriceRate(rate);
        }

        private void UpdateTodayMaxPriceRate(int rate)
        {
            // Unchanged rates return early, so OnUnionTodayMaxPriceRateChanged fires only on a
            // real change.
            if(Data.todayMaxPriceRate == rate)
            {
                return;
            }
            Data.todayMaxPriceRate = rate;
            EventMgr.I.FireEvent(TEventType.OnUnionTodayMaxPriceRateChanged, rate);
        }

        private void SetUnionApplyRedPoint(bool show)
        {
            if (show)
            {
                // The entry 1 is added or removed in mShowRedTips. Both apply flags then take the
                // same value, and all three apply red-point types are refreshed.
                mShowRedTips.Add(1);
            }
            else
            {
                mShowRedTips.Remove(1);
            }
            
            mShowUnionApplyGuildRedPoint = show;
            mShowUnionApplyMemberRedPoint = show;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionApply);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionApplyGuild);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionApplyMember);
        }

        private void UpdateSignUpWonderIds(List<long> signUpWonderIds)
        {
            // The contents are replaced, not merged. Null or empty input leaves the collection
            // empty, and UnionWith drops duplicate IDs.
            mSignUpWonderIds.Clear();
            if(signUpWonderIds != null && signUpWonderIds.Count > 0)
            {
                mSignUpWonderIds.UnionWith(signUpWonderIds);
            }

            // The IDs are stored either way. Only the event depends on CheckCanWonderRegister.
            if(CheckCanWonderRegister())
            {
                EventMgr.I.FireEvent(TEventType.OnUpdateUnionSignUpWonderIds);
            }
        }

        [MsgHandler]
        private void OnUpdateImpeachInfoNtf(UpdateImpeachInfoNtf ntf)
        {
            // An impeachPlayerID of 0 means the impeachment ended. Tips appear only when the last
            // impeacher was this player, and result values other than Success and Fail show
            // nothing.
            if(ntf.impeachInfo.impeachPlayerID == 0)
            {
                // Read before UpdateUnionImpeachInfo at the end replaces it.
                var lastImpeachID = ImpeachPlayerID;
                //移除弹劾信息
                if(lastImpeachID == G.PlayerID)
                {
                    //弹劾自己结果提示
                    switch(ntf.result)
                    {
                        // Success moves the leader rank (class 5) from the current leader, who
                        // drops to class 1, to this player. Member ranks are changed only when
                        // mUnionInfo is cached.
                        case alteria.ImpeachResultType.Success:
                            {
                                // The tip shows even without a cached union. Only the rank changes
                                // need mUnionInfo.
                                UIHelper.PopTips("Text_Guild_impeach_success_tips");
                                if(mUnionInfo == null)
                                {
                                    break;
                                }
                                //现会长的成员阶级修改
                                var guildLeader = mUnionInfo.members.Values.FirstOrDefault(m => m.classCfgID == 5);
                                // FirstOrDefault demotes the first member holding class 5. If none
                                // is found, only the promotion below happens.
                                if(guildLeader != null)
                                {
                                    guildLeader.classCfgID = 1;
                                }
                                //当前玩家的成员阶级修改
                                var curMemberInfo = mUnionInfo.members.GetValueOrDefault(lastImpeachID, null);
                                if(curMemberInfo != null)
                                {
                                    curMemberInfo.classCfgID = 5;
                                }
                                EventMgr.I.FireEvent(TEventType.OnUpdateUnionMembers, mUnionInfo.ID, mUnionInfo.members, mUnionInfo.maxNum);
                            }
                            break;
                        case alteria.ImpeachResultType.Fail:
                            {
                                UIHelper.PopTips("Text_Guild_impeach_failed_tips");
                            }
                            break;
                    }
                }
            }
            // Runs on every notification, cleared or not, after any rank changes above.
            UpdateUnionImpeachInfo(ntf.impeachInfo);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionImpeach);
        }

        [MsgHandler]
        private void OnImpeachApplyAck(ImpeachApplyAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Applying and voting both refresh the impeach red point on success only.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionImpeach);
        }

        [MsgHandler]
        private void OnImpeachVoteAck(ImpeachVoteAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionImpeach);
        }

        [MsgHandler]
        private void OnImpeachLeaderChooseAck(ImpeachLeaderChooseAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
        }

        /// <summary>
        /// 公会邮件发送成功返回
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler]
        private void OnSendUnionMailAck(SendUnionMailAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Success shows a tip. Failure returns silently.
            UIHelper.PopTips("Text_Mail_send_success");
        }

        [MsgHandler]
        private void OnJoinUnionChatGroupNtf(JoinUnionChatGroupNtf ntf)
        {
            var socialMeta = this.GetMeta<SocialMeta>();
            // ExitUnion is called first, so the social meta leaves any current union group before
            // joining ntf.unionID.
            socialMeta.ExitUnion();
            socialMeta.JoinUnion(ntf.unionID);
        }

        #endregion
    }
}
