/*
 * Client-side logic for two hero-growth activities. For the staged hero-up reward, it checks that
 * every task of the current stage is finished before sending a claim, and it stores the stage the
 * server returns. For the hero-up route, it works out red points, the gift button, remaining
 * challenge attempts and the max-level state from config and `heroUpRouteData`. It also drives the
 * battle flow. Setting a troop is validated and sent first; its ack closes the troop window and
 * requests a challenge at `routeLevel + 1`. The challenge ack updates attempts, level and the loss
 * gift, and opens a battle replay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UI;
using alteria;

namespace Logic
{

    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// Sends the claim only after the stage check passes; the new stage arrives in
        /// `OnReceiveActivityHeroUpRewardAck`.
        /// </summary>
        public ErrorCode ReceiveActivityHeroUpReward(long activityID)
        {
            var errorCode = CheckCanReceiveActivityHeroUpReward(activityID);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var req = new alteria.ReceiveActivityHeroUpRewardReq()
            {
                activityId = activityID
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanReceiveActivityHeroUpReward(long activityID)
        {
            var errorCode = CheckActivityIsValid(activityID, (int) ActivityType.ActivityHeroUp, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            
            var activityData = GetActivityData(activityID);
            var activityCfg = CActvOnline.I(activityData.cfgID);
            if (activityCfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            var contentId = activityCfg.ContentID;

            if (!CActvBuildup.Instance.ContentIndexIds.TryGetValue(contentId, out var buildIdList))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // `stage` indexes the content's build-up entries. Example: 3 entries and stage 3 mean
            // every stage was already claimed; stage 1 selects the second entry.
            if (activityData.stage >= buildIdList.Vals.Count)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            var actvBuildupCfg = CActvBuildup.I(buildIdList.Vals[activityData.stage]);
            var taskGroup = actvBuildupCfg.TaskGroup;
            // Every task in the stage's task group must appear in `finishSubItems` and be marked
            // finished; a task with no record counts as not finished.
            var taskIdListGourp = CActvTask.Instance.ContentIndexIds[taskGroup];
            foreach (var taskId in taskIdListGourp.Vals)
            {
                if (!activityData.finishSubItems.TryGetValue(taskId, out var subItem))
                {
                    return ErrCode.ErrCodeActivityNotFinished;
                }

                if (!subItem.finished)
                {
                    return ErrCode.ErrCodeActivityNotFinished;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnReceiveActivityHeroUpRewardAck(alteria.ReceiveActivityHeroUpRewardAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var data = GetActivityData(ack.activityId);
            if(data == null)
            {
                return;
            }

            // The stage is taken as the server sends it rather than incremented locally, and the
            // sub-activity UI is refreshed with 0 as its second argument.
            data.stage = ack.stage;
            Event.FireEvent<long, int>(TEventType.OnRefreshSubActivityUI, ack.activityId, 0);
        }
        
        /// <summary>
        /// Red point when any chapter dialogue is not skipped by `GuideMeta.CheckClaimReward` and
        /// is unlocked, either with no condition (&lt;= 0) or with its unlock task completed.
        /// Otherwise it falls back to whether challenge attempts remain.
        /// </summary>
        public bool CheckCanShowHeroUpRouteRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int) ActivityType.ActivityHeroUpRoute, false) != ErrCodeCommon.ErrCodeSuccess)
                return false;
            
            var activityData = GetActivityData(activityId);            
            var cfg = CActvHeroUpRoute.I(GetActivityCfg(activityId).ContentID);
            var chapterContent = cfg.ChapterContent;            
            if (!CDialogueContentInfo.Instance.Group2Ids.TryGetValue(chapterContent, out var dialogGroupInfo))
                return false;
                        
            foreach (var item in dialogGroupInfo.Vals)
            {
                var cfgItem = CDialogueContentInfo.I(item);
                if (cfgItem == null)
                    continue;
                var unlockFuncId = cfgItem.UnlockCondition;
                // Dialogues for which `CheckClaimReward` reports true are skipped and cannot raise
                // the red point.
                if (G.Player.GetMeta<GuideMeta>().CheckClaimReward(cfgItem.DialogueID, false))
                    continue;
                
                if (unlockFuncId <= 0 || G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(unlockFuncId))
                {
                    return true;
                }
            }
            return GetHeroUpChallengeTime(activityId) > 0;
        }

        public bool CheckHeroUpMaxLevelFinish(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return false;
            }
            var cfg = CActvHeroUpRoute.I(GetActivityCfg(activityId)?.ContentID ?? 0);
            if (cfg == null)
            {
                return false;
            }
            
            if (!CChapterInfo.Instance.Group2Ids.TryGetValue(cfg.ChapterContent, out var chapterInfoIds))
            {
                return false;
            }

            // The threshold is ten times the chapter entry count. Example: 4 chapter entries need
            // `routeLevel` 40; missing route data counts as level 0.
            return (activityData.heroUpRouteData?.routeLevel ?? 0) >= chapterInfoIds.Vals.Count * 10;
        }
        
        public int GetHeroUpChallengeTime(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return 0;
            }
            if (CheckHeroUpMaxLevelFinish(activityId))
            {
                return 0;
            }
            var cfg = CActvHeroUpRoute.I(GetActivityCfg(activityId)?.ContentID ?? 0);
            if (cfg == null)
            {
                return 0;
            }
            
            // Remaining attempts are the config limit minus the attempts used. Example:
            // `ChallengeTime` 5 and used 2 give 3. It returns 0 when the route is maxed or the
            // config is missing.
            return cfg.ChallengeTime - (activityData.heroUpRouteData?.challengeTime ?? 0);
        }
        
        public ErrorCode ReqSetActivityHeroUpRouteTroopReq(long activityId, IReadOnlyList<long> heroIDs, IDictionary<int, int> soldiers)
        {
            // 客户端校验
            var errorCode = CheckCanSetActivityHeroUpRouteTroopReq(activityId, heroIDs, soldiers);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            
            var msg = new alteria.SetActivityHeroUpRouteTroopReq()
            {
                activityId = activityId,
            };
            // Heroes are copied as given, but soldier entries with a count of 0 or less are left
            // out of the message, after validation has already capped each count and required a
            // positive total.
            msg.heroIDs.AddRange(heroIDs);

            foreach (var kv in soldiers)
            {
                if (kv.Value > 0)
                {
                    msg.soldiers[kv.Key] = kv.Value;
                }
            }
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqHeroUpRouteChallengeReq(long activityId, int level)
        {
            var errorCode = CheckCanHeroUpRouteChallenge(activityId, level);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var msg = new alteria.HeroUpRouteChallengeReq()
            {
                activityId = activityId,
                level = level,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public bool HeroUpRouteCheckShowGiftButton(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return false;
            }
            var cfgId = GetActivityCfg(activityId).ContentID;
            // The button shows while `giftIdForIndex` is below the number of `UnlockPack` entries,
            // for example index 1 of 3. Past that, it shows only when a current gift id exists and
            // `GiftMeta` allows buying it.
            if ((activityData.heroUpRouteData?.giftIdForIndex ?? 0) < CActvHeroUpRoute.I(cfgId).UnlockPack.Count)
            {
                return true;
            }
            var giftId = activityData.heroUpRouteData?.giftId ?? 0;
            if (giftId > 0 && G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftId) == ErrCodeCommon.ErrCodeSuccess)
            {
                return true;
            }

            return false;
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnHeroUpRouteUpdateGiftInfoNtf(alteria.HeroUpRouteUpdateGiftInfoNtf ntf)
        {
            var activityData = GetActivityData(ntf.activityId);
            if (activityData == null)
            {
                return;
            }
            // Gift notifications can arrive before any route data exists, so the container is
            // created before both fields are overwritten.
            activityData.heroUpRouteData ??= new alteria.ActivityHeroUpRouteData();
            activityData.heroUpRouteData.giftId = ntf.giftId;
            activityData.heroUpRouteData.giftIdForIndex = ntf.giftIdForIndex;
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnSetActivityHeroUpRouteTroopAck(alteria.SetActivityHeroUpRouteTroopAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // After a successful troop setup the troop window closes, and the challenge for the
            // next level, `routeLevel + 1`, is requested at once. A failed or unknown activity
            // stops the chain here.
            WndMgr.Hide<UIMapCreateTroop>();

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            activityData.heroUpRouteData ??= new alteria.ActivityHeroUpRouteData();
            ReqHeroUpRouteChallengeReq(ack.activityId, activityData.heroUpRouteData.routeLevel + 1);
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnHeroUpRouteChallengeAck(alteria.HeroUpRouteChallengeAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            activityData.heroUpRouteData ??= new alteria.ActivityHeroUpRouteData();
            // Each field fires its own events only when its value changed, so a repeated ack does
            // not refresh the UI or red points again.
            if (activityData.heroUpRouteData.challengeTime != ack.challengeTime)
            {
                activityData.heroUpRouteData.challengeTime = ack.challengeTime;
                EventMgr.I.FireEvent<long>(TEventType.OnActivityHeroUpRouteChangeTimeUpdate, activityData.activityId);
                EventMgr.I.FireEvent<Red.RedPointType>(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
            }
            if (activityData.heroUpRouteData.routeLevel != ack.routeLevel)
            {
                activityData.heroUpRouteData.routeLevel = ack.routeLevel;
                EventMgr.I.FireEvent<long, int>(TEventType.OnRefreshSubActivityUI, activityData.activityId, 0);
            }
            // A loss gift id of 0 leaves the previous `loseGiftId` in place rather than clearing
            // it.
            if (ack.loseGiftId > 0)
            {
                activityData.heroUpRouteData.loseGiftId = ack.loseGiftId;
            }

            // The replay opens only when the ack carries at least one fight; the ack's reward
            // items are appended to the replay data's reward list for display.
            if (ack.replayInfos != null && ack.replayInfos.fightInfos.Count > 0)
            {
                var data = new UIBattleReplayData
                {
                    replayInfos = ack.replayInfos,
                    routeCfgId = ack.routeCfgId,
                    routeLevel = ack.level,
                    activityId = ack.activityId,
                    showBackBtn = true,
                    showSkip = true,
                    replayType = UIBattleReplayData.ReplayType.Fighting
                };
                data.rewardList ??= new List<alteria.EndowItemData>();
                data.rewardList.AddRange(ack.endowItems);
                WndMgr.Show<UIBattleReplay>(data);
            }
        }

        /// <summary>
        /// Checks run in order: activity valid, route config present, hero count between 1 and
        /// `HeroNum`, each hero owned and not injured, each soldier count within the route's limit,
        /// and a positive total.
        /// </summary>
        private ErrorCode CheckCanSetActivityHeroUpRouteTroopReq(long activityId, IReadOnlyList<long> heroIDs, IDictionary<int, int> soldiers)
        {
            var errorCode = CheckActivityIsValid(activityId, (int) ActivityType.ActivityHeroUpRoute, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var cfg = CActvHeroUpRoute.I(GetActivityCfg(activityId)?.ContentID ?? 0);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            var routeCfg = CRoute.I(cfg.RouteID);
            if (routeCfg == null)
            {
                return ErrCode.ErrCodeRouteCfgNotExist;
            }
            var activityData = GetActivityData(activityId);
            activityData.heroUpRouteData ??= new alteria.ActivityHeroUpRouteData();
            
            // 设置英雄数量是否超出限制
            if (cfg.HeroNum < heroIDs.Count)
            {
                return ErrCode.ErrCodeRouteHeroNumLimit;
            }

            // An empty hero list is rejected here, after the upper-limit check.
            if (heroIDs.Count == 0)
            {
                return ErrCode.ErrCodeRouteHeroIsEmpty;
            }

            var heroMeta = GetMeta<HeroMeta>();
            foreach (var heroID in heroIDs)
            {
                if (!heroMeta.IsHaveHero(heroID))
                {
                    return ErrCode.ErrCodeHeroNotExist;
                }

                if (heroMeta.IsInjured(heroID))
                {
                    return ErrCode.ActivityHeroUpRouteIsInjured;
                }
            }
            
            // 设置士兵数量是否超出限制
            var troopNum = 0;
            foreach (var kv in soldiers)
            {
                // A soldier type missing from the route's `Soldiers` has a limit of 0, so any
                // positive count of it fails. Example: limits {101: 500} with request {101: 300,
                // 102: 0} passes with a total of 300.
                var maxSoldierNum = routeCfg.Soldiers.GetValueOrDefault(kv.Key);
                if (kv.Value > maxSoldierNum)
                {
                    return ErrCode.ErrCodeSoldierNumLimit;
                }
                troopNum += kv.Value;
            }

            // A request whose soldier counts are all zero, or that has no soldier entries, is
            // rejected.
            if (troopNum == 0)
            {
                return ErrCode.ErrCodeTroopSoldierIsEmpty;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
    }    
}
