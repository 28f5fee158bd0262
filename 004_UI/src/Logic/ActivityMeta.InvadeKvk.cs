/*
 * Client-side rules and server-message handling for four activity kinds on the player's activity
 * meta: a hero route challenge, hero verify tasks, server invasion, and KVK cross-server battles.
 * Each public Req method runs a matching Check method against the cached ActivityItem and its
 * configs, and sends a request message to the game server only when that check returns success.
 * MsgHandler methods then take acks and notifications, write the server's values back into the
 * cached item, creating missing sub-data with ??= where they do so, and fire events so listeners
 * can refresh. Getters read those cached fields and fall back to 0, false, Preview or an empty
 * list when the activity is absent.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using DataModel;
using GameEvent;
using UI;

namespace Logic
{
    /// <summary>
    ///     3.活动Meta
    /// </summary>
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// Validates a challenge of the given level in a fixed order and returns the first failing
        /// error: activity validity and type, content config, route config, next-level match, level
        /// config, chapter config, chapter unlock task, then the challenge count. As a side effect
        /// it creates empty route data when none is cached.
        /// </summary>
        public ErrorCode CheckCanHeroUpRouteChallenge(long activityId, int level)
        {
            var err = CheckActivityIsValid(activityId, ActivityType.ActvHeroUpRoute, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            // A missing activity config gives content id 0 here rather than throwing; the null
            // check below then decides.
            var cfg = CActvHeroUpRoute.I(GetActivityCfg(activityId)?.ContentID ?? 0);
            if (cfg == null)
                return ErrCode.ErrCodeActivityCfgNotFound;

            var routeId = cfg.RouteID;
            var routeCfg = CRoute.I(routeId);
            if (routeCfg == null)
                return ErrCode.ErrCodeRouteCfgNotExist;
            
            var activityItem = GetActivityData(activityId);
            // Creating the data on demand means a fresh activity starts at routeLevel 0, so only
            // level 1 can pass the next check.
            activityItem.heroUpRouteData ??= new ActivityHeroUpRouteData();
            // Only the level directly after the cleared one is accepted: with routeLevel 4, level
            // 5 passes while 4 (a replay) or 6 (a skip) returns the mismatch error.
            if (level != activityItem.heroUpRouteData.routeLevel + 1)
                return ErrCode.ErrCodeRouteLevelNotMatch;
            
            var routeLevelCfg = CRouteLevels.I(Utils.RouteUtils.GetRouteLevelCfgId(routeId, level));
            if (routeLevelCfg == null)
                return ErrCode.ErrCodeRouteLevelCfgNotExist;
            
            // Integer division groups levels into chapters of ten: levels 1 to 10 give chapter 1,
            // 11 to 20 give chapter 2, and level 21 gives 20 / 10 + 1 = 3.
            var chapterInfoCfg = CChapterInfo.I(
                ActivityHotfixUtils.GetChapterInfoId(cfg.ChapterContent, (level - 1) / 10 + 1));
            if (chapterInfoCfg == null)
                return ErrCode.ErrCodeActivityCfgNotFound;

            // An UnlockChapter of 0 or less means the chapter has no gating task; otherwise that
            // task must be completed in FunctionUnlockMeta.
            if (chapterInfoCfg.UnlockChapter > 0 && !GetMeta<FunctionUnlockMeta>().IsTaskCompleted(chapterInfoCfg.UnlockChapter))
                return ErrCode.ErrCodeTaskNotFinished;
            
            // The limit is already hit when the used count equals the configured count: with
            // ChallengeTime 3 and challengeTime 3 the error is returned.
            if (activityItem.heroUpRouteData.challengeTime >= cfg.ChallengeTime)
                return ErrCode.ErrCodeRouteChallengeCountLimit;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Clears only the locally cached task id and destroy time; no message is sent to the
        /// server. After this, CheckHaveHeroVerifyTask asks IntelligenceMeta about task id 0.
        /// </summary>
        public void DestroyHeroVerifyTask(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
                return;
            
            activityItem.heroVerifyData ??= new ActivityHeroVerifyData();
            activityItem.heroVerifyData.taskId = 0;
            activityItem.heroVerifyData.destroyTime = 0;
        }
        
        // 活动情报任务是否存在
        public bool CheckHaveHeroVerifyTask(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
                return false;

            activityItem.heroVerifyData ??= new ActivityHeroVerifyData();
            // This meta keeps only the task id; whether the task still exists is decided by
            // IntelligenceMeta.
            return GetMeta<IntelligenceMeta>().CheckHaveHeroVerifyTask(activityItem.heroVerifyData.taskId);
        }
        
        /// <summary>
        /// The first monster creation is free; once the ack has set usedFree, each later request
        /// needs the configured item in storage. Success here means only that the request was sent,
        /// and the real outcome arrives in OnCreateActivityHeroVerifyMonsterAck.
        /// </summary>
        public ErrorCode CreateActivityHeroVerifyMonster(long activityId)
        {
            var activity = GetActivityData(activityId);
            if (activity == null)
                return ErrCode.ErrCodeActivityNotExisted;

            activity.heroVerifyData ??= new ActivityHeroVerifyData();
            // An existing task blocks creation, so a second monster cannot be requested until the
            // current task is gone.
            if (CheckHaveHeroVerifyTask(activityId))
                return ErrCode.ErrCodeActivityHeroVerifyTaskExisted;
            
            var contentCfg = CActvHeroVerify.I(GetContentId(activityId));
            if (contentCfg == null)
                return ErrCode.ErrCodeActivityContentCfgNotFound;

            // The item cost applies only after the free attempt has been used; the very first
            // request skips the storage check.
            if (activity.heroVerifyData.usedFree)
            {
                var err = GetMeta<StorageMeta>().CheckItemEnough(contentCfg.Item, contentCfg.ItemNum,
                    null, true);
                if (!err)
                    return err;
            }
            
            var req = new CreateActivityHeroVerifyMonsterReq
            {
                activityId = activityId
            };           
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        void OnCreateActivityHeroVerifyMonsterAck(CreateActivityHeroVerifyMonsterAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            var activityItem = GetActivityData(ack.activityId);
            if (activityItem == null)
                return;
            activityItem.heroVerifyData ??= new ActivityHeroVerifyData();

            activityItem.heroVerifyData.usedFree = true;
            activityItem.heroVerifyData.taskId = ack.taskId;
            activityItem.heroVerifyData.destroyTime = ack.destroyTime;
            
            EventMgr.I.FireEvent(TEventType.CreateActivityHeroVerifyMonster, ack.activityId);
        }

        /// <summary>
        /// Returns the first invasion activity id, in the order GetActivityIdsByType yields them,
        /// that has cached data and passes the validity check; 0 when there is none.
        /// </summary>
        public long GetInvadingActivityId()
        {
            var activityIds = GetActivityIdsByType(ActivityType.ActvInvasaion);
            if (activityIds == null)
                return 0;

            foreach (var id in activityIds)
            {
                if (GetActivityData(id) == null)
                    continue;
                
                if(!CheckActivityIsValid(id, ActivityType.ActvInvasaion, false))
                    continue;
                
                return id;
            }
            
            return 0;
        }
            
        /// <summary>
        /// Like GetInvadingActivityId but also requires the invasion state to be Opening or
        /// Invading. On a match it sets activityId and returns the end time reported by
        /// GetInvadeActivityState; otherwise both are 0.
        /// </summary>
        public long GetInvadingActivityEndTime(out long activityId)
        {
            activityId = 0;
            
            var activityIds = GetActivityIdsByType(ActivityType.ActvInvasaion);
            if (activityIds == null)
                return 0;

            foreach (var id in activityIds)
            {
                var activity = GetActivityData(id);
                if(activity == null)
                    continue;
                
                if(!CheckActivityIsValid(id, ActivityType.ActvInvasaion, false))
                    continue;
                
                var state = ActivityUtils.GetInvadeActivityState(activity, out var endTime);
                if (state != ActvInvasionState.Opening && state != ActvInvasionState.Invading)
                    continue;

                activityId = id;
                return endTime;
            }
            
            return 0;
        }

        /// <summary>
        /// The sides are not the stored server ids as-is: ActivityUtils derives them from the
        /// config id and start time together with the stored invasion and defend ids. (0, 0) means
        /// no activity or no basic data.
        /// </summary>
        public (int AttackServerId, int DefendServerId) GetInvadeAttackAndDefendServer(long activityID)
        {
            var activityItem = GetActivityData(activityID);
            if (activityItem == null)
                return (0, 0);
            
            var invadeData = activityItem.invadeData;
            if (invadeData?.invadeBasicData == null)
                return (0, 0);
            
            return ActivityUtils.GetInvadeAttackAndDefendServer(activityItem.cfgID, activityItem.startTime,
                invadeData.invadeBasicData.invasionServerId, invadeData.invadeBasicData.defendServerId);
        }

        /// <summary>
        /// Sends the claim only when the local check passes; the received flag is set later by the
        /// ack handler.
        /// </summary>
        public ErrorCode ReqReceiveInvadeActivityDefendFreeReward(long activityID)
        {
            var err = CheckCanReceiveInvadeActivityDefendFreeReward(activityID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var req = new ReceiveInvadeActivityDefendFreeRewardReq
            {
                activityId = activityID,
            };
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// The invade time, debuff reset and new invasion count are applied in
        /// OnStartInvadeActivityAck, not here.
        /// </summary>
        public ErrorCode ReqStartInvadeActivity(long activityID)
        {
            var err = CheckCanStartInvadeActivity(activityID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var req = new StartInvadeActivityReq
            {
                activityId = activityID,
            };
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Recall requires the player to already be in the invasion scene, which
        /// CheckCanRecallInvadeActivity reads from SceneMeta.
        /// </summary>
        public ErrorCode ReqRecallInvadeActivity(long activityID)
        {
            var err = CheckCanRecallInvadeActivity(activityID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var req = new RecallInvadeActivityReq
            {
                activityId = activityID,
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// The scores are not stored; the ack handler forwards them in an event.
        /// </summary>
        public ErrorCode ReqPullInvadeServerScores(long activityID)
        {
            var err = CheckCanPullInvadeServerScores(activityID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var req = new PullInvadeServerScoresReq
            {
                activityID = activityID,
            };
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Missing activity, invade data or flag all read as not received.
        /// </summary>
        public bool GetInvadeActivityDefendRewardReceived(long activityID)
        {
            return GetActivityData(activityID)?.invadeData?.defendRewardReceived ?? false;
        }

        public int GetInvadeActivityWinnerServerId(long activityID)
        {
            return GetActivityData(activityID)?.invadeData?.invadeBasicData?.winnerServerId ?? 0;
        }

        public int GetInvadeActivityServerInvasionCount(long activityID)
        {
            return GetActivityData(activityID)?.invadeData?.invasionCount ?? 0;
        }


        /// <summary>
        /// Checks only that data exists and that the type is invasion; unlike the other invasion
        /// checks it does not call CheckActivityIsValid.
        /// </summary>
        private ErrorCode CheckCanPullInvadeServerScores(long activityID)
        {
            if(GetActivityData(activityID) == null)
                return ErrCode.ErrCodeActivityNotExisted;
            
            // A null config makes the left side null, which differs from the type, so a missing
            // config also reports a type mismatch.
            if(GetActivityCfg(activityID)?.ActvType != ActivityType.ActvInvasaion)
                return ErrCode.ErrCodeActivityTypeNotMatch;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanReceiveInvadeActivityDefendFreeReward(long activityID)
        {
            var err = CheckActivityIsValid(activityID, ActivityType.ActvInvasaion, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            // Missing invade data counts as not yet received, so the claim is allowed.
            if(GetActivityData(activityID).invadeData?.defendRewardReceived ?? false)
                return ErrCode.ErrCodeActivityAlreadyGetReward;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Starting requires, in order: a valid invasion activity, the Opening state, basic invade
        /// data, the player's server being the derived attack server, and an invasion count below
        /// InvasionNumMax.
        /// </summary>
        private ErrorCode CheckCanStartInvadeActivity(long activityID)
        {
            var err = CheckActivityIsValid(activityID, ActivityType.ActvInvasaion, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            var activityItem = GetActivityData(activityID);
            if (ActivityUtils.GetInvadeActivityState(activityItem, out _) != ActvInvasionState.Opening)
                return ErrCode.ErrCodeActivityInvadeStateIsNotOpening;

            var playerServerId = Player.ServerID;
            var invadeData = activityItem.invadeData?.invadeBasicData;
            // Missing basic data is reported the same way as being on the wrong server.
            if (invadeData == null)
                return ErrCode.ErrCodeActivityInvadeNotInInvadeServer;
            var (attackServerId, _) = ActivityUtils.GetInvadeAttackAndDefendServer(
                activityItem.cfgID, activityItem.startTime, 
                invadeData.invasionServerId, invadeData.defendServerId);
            if(playerServerId != attackServerId)
                return ErrCode.ErrCodeActivityInvadeNotInInvadeServer;

            // With no invade data the lifted comparison null >= max is false, so the count check
            // passes. With InvasionNumMax 3, a count of 3 is rejected.
            if (activityItem.invadeData?.invasionCount >= CConstCfg.Instance.InvasionNumMax)
                return ErrCode.ErrCodeActivityInvadeOverMaxInvasionCount;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Recall requires the Invading state, and the scene meta must show the player invading
        /// into this exact activity.
        /// </summary>
        private ErrorCode CheckCanRecallInvadeActivity(long activityID)
        {
            var err = CheckActivityIsValid(activityID, ActivityType.ActvInvasaion, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var activityItem = GetActivityData(activityID);
            if (ActivityUtils.GetInvadeActivityState(activityItem, out _) != ActvInvasionState.Invading)
                return ErrCode.ErrCodeActivityInvadeStateIsNotInvading;

            var meta = G.Player.GetMeta<SceneMeta>();
            if(!meta.IsInvading || meta.CrossActivityID != activityID)
                return ErrCode.ErrCodeActivityInvadeNotInInvadeScene;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnPullInvadeServerScoresAck(PullInvadeServerScoresAck ack)
        {
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            var activityID = ack.activityID;
            Event.FireEvent(TEventType.PullInvadeServerScores, activityID, ack);
        }

        [MsgHandler(MsgScopeType.Activity)]
        private void OnReceiveInvadeActivityDefendFreeRewardAck(ReceiveInvadeActivityDefendFreeRewardAck ack)
        {
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            var activityID = ack.activityId;
            var activityItem = GetActivityData(activityID);
            if (activityItem == null)
                return;
            
            activityItem.invadeData ??= new ActivityInvadeData();
            activityItem.invadeData.defendRewardReceived = true;
            
            EventMgr.I.FireEvent(TEventType.ReceiveInvadeActivityDefendFreeReward, activityID);
        }

        [MsgHandler(MsgScopeType.Activity)]
        private void OnStartInvadeActivityAck(StartInvadeActivityAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                if (ack.errCode == ErrCode.ErrCodeCrossRejoinCD)
                {
                    UIHelper.ShowCrossExitTimeTips();
                }
                return;
            }
            
            var activityID = ack.activityId;
            var activityItem = GetActivityData(activityID);
            if (activityItem == null)
                return;
            
            activityItem.invadeData ??= new ActivityInvadeData();
            activityItem.invadeData.invadeTime = ack.invadeTime;
            activityItem.invadeData.debuffLevel = 0;
            activityItem.invadeData.pvpKilledNums = 0;
            activityItem.invadeData.invasionCount = ack.invasionCount;
            
            // Both events go out after all fields are written, so listeners read the updated
            // invade time and count.
            EventMgr.I.FireEvent(TEventType.ActivityBuffTimeEnd, activityID);
            EventMgr.I.FireEvent(TEventType.RefreshInvasionCount, activityID);
        }

        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateActivityInvadeDebuffLevelNtf(UpdateActivityInvadeDebuffLevelNtf ntf)
        {
            var activityItem = GetActivityData(ntf.activityId);
            if (activityItem == null)
                return;
            
            activityItem.invadeData ??= new ActivityInvadeData();
            activityItem.invadeData.debuffLevel = ntf.debuffLevel;
            
            EventMgr.I.FireEvent(TEventType.ActivityBuffTimeEnd, ntf.activityId);
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateActivityInvadeEndNtf(UpdateActivityInvadeEndNtf ntf)
        {
            var activityItem = GetActivityData(ntf.activityId);
            if (activityItem == null)
                return;
            
            activityItem.invadeData ??= new ActivityInvadeData();
            activityItem.invadeData.debuffLevel = 0;
            activityItem.invadeData.pvpKilledNums = 0;

            var infadeBaseInfo = activityItem.invadeData.invadeBasicData;
            if (ntf.winnerServerId > 0 && infadeBaseInfo != null)
                infadeBaseInfo.winnerServerId = ntf.winnerServerId;

            EventMgr.I.FireEvent(TEventType.ActivityBuffTimeEnd, ntf.activityId);

            if (ntf.playerId > 0)
            {
                WndMgr.Push<UIActvInvasionResult>(new UIActvInvasionResultData
                {
                    ActivityID = ntf.activityId,
                    PlayerID = ntf.playerId,
                    Score = ntf.score,
                    ActivityCfgID = activityItem.cfgID,
                });
            }
        }

        #region interface

        /// <summary>
        /// Returns the winner union of the first KVK activity that has cached data, without a
        /// validity check; 0 when no such activity exists.
        /// </summary>
        public long KvkWinnerUnionId
        {
            get
            {
                foreach (var id in GetActivityIdsByType(ActivityType.ActvKvk))
                {
                    var activity = GetActivityData(id);
                    if(activity == null)
                        continue;
                    
                    return activity.kvkData.basicData.winnerUnionID;
                }
                
                return 0;
            }
        }
        
        public long GetKvkWinnerPlayerId(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
                return 0;
            
            return activityItem.kvkData.basicData.winnerPlayerID;
        }
        
        /// <summary>
        /// A missing activity reads as Preview, the earliest state, rather than as an error.
        /// </summary>
        public KvkBattleState GetKvkStatus(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
                return KvkBattleState.Preview;

            return activityItem.kvkData.basicData.status;
        }

        /// <summary>
        /// Only the first KVK id is considered: if it fails the validity check the result is null
        /// even when later ids exist.
        /// </summary>
        public ActivityItem GetKvkActivityData()
        {
            foreach (var id in GetActivityIdsByType(ActivityType.ActvKvk))
            {
                if(!CheckActivityIsValid(id, ActivityType.ActvKvk, false))
                    return null;

                return GetActivityData(id);
            }
            
            return null;
        }

        /// <summary>
        /// A missing activity gives a new empty list, so callers can iterate without a null check.
        /// </summary>
        public IReadOnlyList<int> GetKvkMatchServers(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
                return new List<int>();

            return activityItem.kvkData.basicData.matchServerIds;
        }

        /// <summary>
        /// Success here means only that the request was sent; OnStartKvkCrossActivityAck handles
        /// only the rejoin-cooldown error.
        /// </summary>
        public ErrorCode ReqStartKvkCrossActivity(long activityId)
        {
            var err = CheckCanStartKvkCrossActivity(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            var req = new StartKvkCrossActivityReq
            {
                activityId = activityId
            };
            
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqRecallKvkCrossActivity(long activityId)
        {
            var err = CheckCanRecallKvkCrossActivity(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            var req = new RecallKvkCrossActivityReq
            {
                activityId = activityId
            };
            
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqReceiveKvkWinnerPlayerReward(long activityId)
        {
            var err = CheckCanReceiveKvkWinnerPlayerReward(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var req = new ReceiveKvkWinnerPlayerRewardReq
            {
                activityId = activityId
            };
            
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// A failure caused only by the battle state is reported as success with no request sent,
        /// so callers treat it as a quiet no-op; any other error is returned.
        /// </summary>
        public ErrorCode ReqPullCrossKvkActivityDetailInfo(long activityId)
        {
            var err = CheckCanPullCrossKvkActivityDetailInfo(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                if (err == ErrCode.ErrCodeActivityKvkBattleStateFailed)
                    return ErrCodeCommon.ErrCodeSuccess;
                
                return err;
            }

            var req = new PullCrossKvkActivityDetailInfoReq
            {
                activityID = activityId,
            };
            
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region check
        
        /// <summary>
        /// Checks run in order: union membership, activity validity, temple access when the config
        /// has KVKTemple above 0, a Battle or Prepare state, not already crossing, and the rejoin
        /// cooldown. This method is public and shows the cooldown tips itself, so calling it also
        /// shows them.
        /// </summary>
        public ErrorCode CheckCanStartKvkCrossActivity(long activityId)
        {
            if(!GetMeta<UnionMeta>().HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
                
            var err = CheckActivityIsValid(activityId, ActivityType.ActvKvk, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;

            var kvkCfg = CActvKvk.I(GetActivityCfg(activityId).ContentID);
            if (kvkCfg.KVKTemple > 0 && !GetMeta<ExpdMeta>().CheckHasKvKSeasonAccess())
                return ErrCode.ErrCodeExpdUnionHasNoAccess;
            
            var status = GetActivityData(activityId).kvkData.basicData.status;
            if (status != KvkBattleState.Battle && status != KvkBattleState.Prepare)
                return ErrCode.ErrCodeActivityKvkBattleStateFailed;

            var meta = GetMeta<SceneMeta>();
            if (meta.IsCrossing)
                return ErrCode.ErrCodeAlreadyInCrossing;
                
            var exitTime = meta.CrossExitTime;
            // An exit time of 0 skips the cooldown. With exitTime 1000, KVKRejoinCD 300 and a
            // current time of 1200, 1300 > 1200 blocks the join; from time 1300 on it is allowed.
            if (exitTime > 0 && exitTime + CConstCfg.Instance.KVKRejoinCD > GameTime.Time)
            {
                UIHelper.ShowCrossExitTimeTips();
                return ErrCode.ErrCodeCrossRejoinCD;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Validity and state are checked only when the config is a KVK type, and Finish is
        /// accepted as well, so players can still leave after the battle ends. Every type must pass
        /// the crossing check.
        /// </summary>
        private ErrorCode CheckCanRecallKvkCrossActivity(long activityId)
        {
            var activity = GetActivityData(activityId);
            if (activity == null)
                return ErrCode.ErrCodeActivityNotExisted;
            
            if (GetActivityCfg(activity.cfgID).ActvType == ActivityType.ActvKvk)
            {
                var err = CheckActivityIsValid(activityId, ActivityType.ActvKvk, false);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                    return err;
            
                var status = activity.kvkData.basicData.status;
                if (status != KvkBattleState.Battle && status != KvkBattleState.Prepare 
                                                    && status != KvkBattleState.Finish)
                    return ErrCode.ErrCodeActivityKvkBattleStateFailed;
            }
            
            var meta = GetMeta<SceneMeta>();
            // The player must be crossing into this exact activity, not just any cross-server
            // activity.
            if(!meta.IsCrossing || meta.CrossActivityID != activityId)
                return ErrCode.ErrCodeNotInCrossing;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Fails when the reward is already received, then when there is no winner player; a
        /// missing kvkData or basicData counts as winner id 0.
        /// </summary>
        public ErrorCode CheckCanReceiveKvkWinnerPlayerReward(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityType.ActvKvk, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            var kvkData = GetActivityData(activityId).kvkData;
            if (kvkData is { rewardReceived: true })
                return ErrCode.ErrCodeActivityAlreadyGetReward;

            if ((kvkData?.basicData?.winnerPlayerID ?? 0) == 0)
                return ErrCode.ErrCodeActivityKvkWinnerPlayerNotFound;
                
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Unlike the other KVK checks, CheckActivityIsValid is called here without passing false
        /// as its third argument. Only the Battle and Finish states allow pulling details.
        /// </summary>
        private ErrorCode CheckCanPullCrossKvkActivityDetailInfo(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityType.ActvKvk);
            if (err != ErrCodeCommon.ErrCodeSuccess)
                return err;
            
            var status = GetActivityData(activityId).kvkData.basicData.status;
            if (status != KvkBattleState.Battle && status != KvkBattleState.Finish)
                return ErrCode.ErrCodeActivityKvkBattleStateFailed;
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        #endregion

        #region 

        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateKvkActivityWinnerNtf(UpdateKvkActivityWinnerNtf ntf)
        {
            var activity = GetActivityData(ntf.activityID);
            if (activity == null)
                return;

            var kvkData = activity.kvkData.basicData;
			kvkData.winnerPlayerID = ntf.winnerPlayerID;
            kvkData.winnerUnionID = ntf.winnerUnionID;

            UIHelper.ShowUIActvKvkResult(kvkData.winnerPlayerID, ntf.activityID, activity.cfgID);
        }

        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateKvkMapServerIdNtf(UpdateKvkMapServerIdNtf ntf)
        {
            var activityItem = GetActivityData(ntf.activityId);
            if (activityItem == null)
                return;
            
            activityItem.kvkData.basicData.mapServerId = ntf.mapServerId;
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateKvkBattleStateNtf(UpdateKvkBattleStateNtf ntf)
        {
            var activityItem = GetActivityData(ntf.activityId);
            if (activityItem == null)
                return;
            
            var kvkData = activityItem.kvkData.basicData;
            kvkData.status = ntf.status;
            
            // These range checks compare the numeric values of KvkBattleState, so they depend on
            // the enum's declared order. States from Prepare through Finish keep the cross-server
            // chat room. A state ranked at or after ActivityEnd, but outside that range, removes it.
            if((int)kvkData.status is >= (int)KvkBattleState.Prepare and <= (int)KvkBattleState.Finish)
                GetMeta<SocialMeta>().CheckCrossServerChatRoom();
            else if((int)kvkData.status >= (int)KvkBattleState.ActivityEnd)
                GetMeta<SocialMeta>().DelCrossServerChatRoom(ntf.activityId);

            // Any state after Preview pushes the stored battle info to SceneMeta when present; the
            // enum's numeric order decides what counts as after.
            if ((int)kvkData.status > (int)KvkBattleState.Preview && kvkData.battleInfo != null)
                GetMeta<SceneMeta>().UpdateWonderBattleInfo(kvkData.battleInfo);
            
            EventMgr.I.FireEvent(TEventType.OnUpdateKvkStatus, ntf.activityId);
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateKvkVoteOpenHourNtf(UpdateKvkVoteOpenHourNtf ntf)
        {
            var activityItem = GetActivityData(ntf.activityID);
            if (activityItem == null)
                return;
            
            activityItem.kvkData.basicData.voteOpenHour = ntf.voteOpenHour;
            EventMgr.I.FireEvent(TEventType.OnUpdateKvkStatus, ntf.activityID);
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnStartKvkCrossActivityAck(StartKvkCrossActivityAck ack)
        {
            if (ack.errCode == ErrCode.ErrCodeCrossRejoinCD)
                UIHelper.ShowCrossExitTimeTips();
        }

        [MsgHandler(MsgScopeType.Activity)]
        private void OnRecallKvkCrossActivityAck(RecallKvkCrossActivityAck ack)
        {
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnUpdateKvkTempleBattleInfoNtf(UpdateKvkTempleBattleInfoNtf ntf)
        {
            var activityID = ntf.activityID;
            var activity = GetActivityData(activityID);
            if (activity?.kvkData?.basicData == null)
                return;
            
            activity.kvkData.basicData.battleInfo = ntf.battleInfo;
            GetMeta<SceneMeta>().UpdateWonderBattleInfo(ntf.battleInfo, false);
        }

        [MsgHandler(MsgScopeType.Activity)]
        private void OnReceiveKvkWinnerPlayerRewardAck(ReceiveKvkWinnerPlayerRewardAck ack)
        {
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            
            var activityItem = GetActivityData(ack.activityId);
            if (activityItem == null)
                return;

            activityItem.kvkData.rewardReceived = true; 
            
            EventMgr.I.FireEvent(TEventType.ReceiveWinnerPlayerReward);
        }
        
        [MsgHandler(MsgScopeType.Activity)]
        private void OnPullCrossKvkActivityDetailInfoAck(PullCrossKvkActivityDetailInfoAck ack)
        {
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            
            var activityItem = GetActivityData(ack.activityID);
            if (activityItem == null)
                return;

            activityItem.progressScore = ack.selfRankData?.score ?? 0;

            EventMgr.I.FireEvent(TEventType.OnPullCrossKvkActivityDetailInfo, ack);
        }
        
        #endregion

        /// <summary>
        /// Pushes the stored battle info of each KVK activity to SceneMeta again. A missing
        /// activity or kvkData ends the null-conditional chain, so those entries are skipped.
        /// </summary>
        public void UpdateKvkWonderBattleInfos()
        {
            foreach (var activityId in GetActivityIdsByType(ActivityType.ActvKvk))
            {
                var battleInfo = GetActivityData(activityId)?.kvkData?.basicData.battleInfo;
                if(battleInfo != null)
                    GetMeta<SceneMeta>().UpdateWonderBattleInfo(battleInfo, false);
            }
        }
        
        
        #region Red Point
        
        /// <summary>
        /// Kvk通行证是否显示红点
        /// </summary>
        public bool CheckCanShowKvkBattlePassRedPoint(long activityId)
        {
            // The red point shows if either an unclaimed pass reward or an unclaimed pass task
            // exists; the task check runs only when no unclaimed reward is found.
            if (CheckHasUnReceiveActivityKvkBattlePassReward(activityId))
                return true;
            if (CheckHasUnReceiveActivityKvkBattlePassTask(activityId))
                return true;

            return false;
        }
        #endregion
    }
}
