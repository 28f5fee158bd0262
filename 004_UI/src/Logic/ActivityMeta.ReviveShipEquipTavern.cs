/*
 * Client-side logic for three activity kinds: revive, ship-equip exercise, and tavern adventure
 * glasses. Each action follows the same path: a public Req or command method validates against
 * local activity data, config tables and storage, then sends a game request. A matching ack or
 * notify handler writes the server's values back into the activity data and fires UI events. No
 * local state changes before the server answers, except the revive-help flag and data objects
 * created on demand. Red-point checks read the same data to decide whether an activity needs
 * attention.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using UI;
using UnityEngine;
using alteria;
using GameCommon.Activity;
using Cysharp.Threading.Tasks;

namespace Logic
{

    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// Shows the revive help red point only when the revive activity passes validation, the
        /// help notice has not been read, and revive data exists with isRequestHelp false.
        /// mReadReviveHelp is one flag for the whole object, not one per activity, so reading it
        /// hides the point for every revive activity.
        /// </summary>
        public bool CheckCanShowReviveHelpRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int)ActvType.ActvTypeRevive) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            
            if (mReadReviveHelp)
            {
                return false;
            }
            
            var data = GetActivityData(activityId);
            var reviveData = data?.reviveData;
            return reviveData != null && !reviveData.isRequestHelp;
        }
        
        /// <summary>
        /// Sets the read flag once; calling again is a no-op with no events. Setting the flag
        /// before firing the events matters: the red-point refresh then re-runs
        /// CheckCanShowReviveHelpRedPoint and sees it as read.
        /// </summary>
        public void ReadReviveHelp()
        {
            if (mReadReviveHelp)
                return;

            mReadReviveHelp = true;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
            EventMgr.I.FireEvent(TEventType.RefreshActivityRevive);
        }

        /// <summary>
        /// Adds helpCount to the stored count, then clamps it to the config's CodexCount, the same
        /// ceiling CheckCanSupportActivityRevive enforces. Example: CodexCount 10, stored 8, add 5
        /// gives 13, clamped to 10. Returns silently when data is missing or the activity is not a
        /// revive type.
        /// </summary>
        public void OnAddSupportHelpCount(long activityID, int helpCount)
        {
            var activityData = GetActivityData(activityID);
            if (activityData == null)
            {
                return;
            }

            var activityCfg = GetActivityCfg(activityID);
            if (activityCfg?.ActvType != (int)ActvType.ActvTypeRevive)
            {
                return;
            }

            activityData.reviveData.helpCount += helpCount;
            activityData.reviveData.helpCount =
                Math.Min(activityData.reviveData.helpCount, CActvRevive.I(activityCfg.ContentID).CodexCount);
        }

        /// <summary>
        /// 协助次数更新过来的
        /// </summary>
        /// <param name="activityID"></param>
        /// <param name="totalHelpCount"></param>
        public void OnAddActivityReviveRate(long activityID, int totalHelpCount)
        {
            // Returns without change for missing data, a non-revive activity, missing revive
            // config or missing revive data.
            var activityData = GetActivityData(activityID);
            if (activityData == null)
            {
                return;
            }

            var activityCfg = GetActivityCfg(activityID);
            if (activityCfg?.ActvType != (int)ActvType.ActvTypeRevive)
            {
                return;
            }

            var activityReviveCfg = CActvRevive.I(activityCfg.ContentID);
            if (activityReviveCfg == null)
            {
                return;
            }

            var reviveData = activityData.reviveData;
            if (reviveData == null)
            {
                return;
            }

            // New helps are the gap between the reported total and helpedTimes, capped by the
            // helps still allowed under AssistanceCount. Example: helpedTimes 2, total 4,
            // AssistanceCount 5 gives min(2, 3) = 2. A total at or below helpedTimes gives zero or
            // less and returns early.
            var cul = Math.Min(totalHelpCount - reviveData.helpedTimes,
                activityReviveCfg.AssistanceCount - reviveData.helpedTimes);
            if (cul <= 0)
            {
                return;
            }

            // Headroom is what remains below MaxReviveRate after the already-applied and current
            // rates. Example: max 5000, already 1000, current 3000 leaves 1000. AdditionalRate 100
            // times 2 helps is 200, so curReviveRate becomes 3200.
            var maxUpRate = activityReviveCfg.MaxReviveRate - reviveData.alreadyReviveRate - reviveData.curReviveRate;
            var upRate = Math.Min(activityReviveCfg.AdditionalRate * cul, maxUpRate);
            reviveData.curReviveRate += upRate;
            // Stores the server's total, not the capped count, so the next notify only counts
            // helps beyond this total.
            reviveData.helpedTimes = totalHelpCount;
        }

        /// <summary>
        /// Local pre-check before a support request. Both a missing activity and a non-revive type
        /// report ActivityDataNotFound. The last check rejects when stored plus requested helps
        /// would pass CodexCount: with CodexCount 10 and 8 stored, asking for 3 fails and asking
        /// for 2 passes.
        /// </summary>
        public ErrorCode CheckCanSupportActivityRevive(long activityId, int helpCount)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return ErrCode.ActivityDataNotFound;
            }

            var activityCfg = GetActivityCfg(activityId);
            if (activityCfg?.ActvType != (int)ActvType.ActvTypeRevive)
            {
                return ErrCode.ActivityDataNotFound;
            }

            var reviveCfg = CActvRevive.I(activityCfg.ContentID);
            if (reviveCfg == null)
            {
                return ErrCode.ActvReviveNotFound;
            }

            var reviveData = activityData.reviveData;
            if (reviveData == null)
            {
                return ErrCode.ActvReviveNotFound;
            }

            if (reviveData.helpCount + helpCount > reviveCfg.CodexCount)
            {
                return ErrCode.ActvReviveLimitHelpCount;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Potion prices form a per-purchase list, indexed by how many have been bought. The cost
        /// sums the entries from startCount for count purchases, clipped at the list end. Example:
        /// PotionValue [10, 20, 30, 40], startCount 1, count 2 gives 20 + 30 = 50. A missing
        /// config, or a startCount at or past the end, gives 0.
        /// </summary>
        public int CalBuyRevivePotionCountCost(int cfgID, int count, int startCount)
        {
            var totolCount = 0;
            var reviveCfg = CActvRevive.I(cfgID);
            if (reviveCfg != null)
            {
                var end = Math.Min(startCount + count, reviveCfg.PotionValue.Count);
                for (var i = startCount; i < end; i++)
                {
                    totolCount += reviveCfg.PotionValue[i];
                }
            }

            return totolCount;
        }

        /// <summary>
        /// usedCount is the number of potions already bought. It is both the starting price index
        /// and part of the cap: usedCount plus buyNum may not exceed the length of PotionValue.
        /// </summary>
        public ErrorCode BuyRevivePotion(long activityId, int buyNum)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return ErrCode.ActivityDataNotFound;
            }

            var reviveData = activityData.reviveData;
            if (reviveData == null)
            {
                return ErrCode.ActivityDataReviveDataNotFound;
            }

            var cfgID = GetContentId(activityId);
            var reviveCfg = CActvRevive.I(cfgID);
            if (reviveCfg == null)
            {
                return ErrCode.ActvReviveNotFound;
            }
            
            
            if (reviveData.usedCount + buyNum > reviveCfg.PotionValue.Count)
            {
                return ErrCode.ActivityReviveUseCountExceed;
            }

            var cost = CalBuyRevivePotionCountCost(cfgID, buyNum, reviveData.usedCount);
            var storageMeta = GetMeta<StorageMeta>();
            // The summed cost is checked against the storage item with id 1002. A shortage returns
            // the storage error code and sends nothing.
            var err = storageMeta.CheckItemEnough(1002, cost);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            // The request sets use = true. OnBuyRevivePotionAck later takes usedCount and
            // curReviveRate from the server, so nothing changes locally here.
            SendGameMsg(new BuyRevivePotionReq()
            {
                activityId = activityId,
                buyNum = buyNum,
                use = true,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Requires useNum of the config's ItemID in storage, defaulting to one. The new rate
        /// arrives in OnUseRevivePotionAck.
        /// </summary>
        public ErrorCode UseRevivePotion(long activityId, int useNum = 1)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return ErrCode.ActivityDataNotFound;
            }
            
            if (activityData.reviveData == null)
            {
                return ErrCode.ActivityDataReviveDataNotFound;
            }
            
            var reviveCfg = CActvRevive.I(GetContentId(activityId));
            if (reviveCfg == null)
            {
                return ErrCode.ActvReviveNotFound;
            }
            
            var storageMeta = GetMeta<StorageMeta>();
            var err = storageMeta.CheckItemEnough(reviveCfg.ItemID, useNum);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            SendGameMsg(new UseRevivePotionReq()
            {
                activityId = activityId,
                useNum = useNum,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode Revive(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return ErrCode.ActivityDataNotFound;
            }

            var reviveData = activityData.reviveData;
            if (reviveData == null)
            {
                return ErrCode.ActivityDataReviveDataNotFound;
            }
            
            // Totals deaths and cures across all entries of the two dictionaries, whatever their
            // keys.
            int deaths = reviveData.deathSoldiers.Values.Sum();
            int cure = reviveData.cureSoldiers.Values.Sum();
            // curReviveRate is scaled by 0.0001 and rounded up. Example: 1000 deaths at rate 2500
            // gives ceil(250.0) = 250. With 100 already cured, min(250, 900) = 250, so the request
            // is sent. A zero rate or no deaths gives 0 and returns
            // ActivityReviveNoRevivalSoldiers.
            int possibleRevive = (int)Math.Ceiling(0.0001 * deaths * reviveData.curReviveRate);
            if (Math.Min(possibleRevive, deaths-cure) <= 0)
            {
                return ErrCode.ActivityReviveNoRevivalSoldiers;
            }
            
            SendGameMsg(new ReviveReq()
            {
                activityId = activityId,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnUpdateReviveActivityInfoNtf(UpdateReviveActivityInfoNtf ntf)
        {
            // The notify's helpedTimes is the running total that OnAddActivityReviveRate compares
            // with its stored helpedTimes.
            OnAddActivityReviveRate(ntf.activityId, ntf.helpedTimes);
        }
        
        [MsgHandler(MsgScopeType.Game)]
        private void OnBuyRevivePotionAck(BuyRevivePotionAck ack)
        {
            // Failed acks are ignored, leaving local data as it was before the request.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData?.reviveData == null)
            {
                return;
            }

            // Takes both counters from the server rather than adding locally, so repeated or
            // reordered acks cannot drift from server state.
            activityData.reviveData.usedCount = ack.usedCount;
            activityData.reviveData.curReviveRate = ack.curReviveRate;
            
            EventMgr.I.FireEvent(TEventType.ActivityBuyRevivePotion, ack.activityId);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnUseRevivePotionAck(UseRevivePotionAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData?.reviveData == null)
            {
                return;
            }

            // Only the rate changes on use; usedCount is the purchase counter and stays as it is.
            activityData.reviveData.curReviveRate = ack.curReviveRate;
            
            EventMgr.I.FireEvent(TEventType.ActivityUseRevivePotion, ack.activityId);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnReviveAck(ReviveAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }

            // Replaces the whole revive data object with the server's copy. Death and cure totals,
            // rates and flags all refresh together, and the red point is then re-evaluated.
            activityData.reviveData = ack.reviveData;
            
            EventMgr.I.FireEvent(TEventType.ActivityRevive, ack.activityId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }
        
        /// <summary>
        /// Shows the point only for reward entries in the activity's server reward group. A sub
        /// item recorded as finished shows the point until it is received. A sub item with no
        /// record, or an unfinished one, shows it once progressScore reaches ScoreCondition.
        /// </summary>
        public bool CheckCanShowScoreGuildInternalRedPoint(long activityId, int subActivityId)
        {
            if (CheckActivityIsValid(activityId, (int)ActvType.ActvTypeScoreGuildInternal) !=
                ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var activityData = GetActivityData(activityId);
            var activityCfg = GetActivityCfg(activityId);
            var serverCfg = CActvScoreGuidInternal.I(activityCfg.ContentID);
            var rewardCfg = CActvScoreGuidInternalReward.I(subActivityId);
            if (rewardCfg == null || rewardCfg.RewardGroup != serverCfg.ServerReward)
            {
                return false;
            }

            if (activityData.finishSubItems.TryGetValue(subActivityId, out var hisData))
            {
                if (hisData.finished)
                {
                    return !hisData.received;
                }
            }

            return activityData.progressScore >= rewardCfg.ScoreCondition;
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnUpdateActivityScoreGuildInternalNtf(UpdateActivityScoreGuildInternalNtf ntf)
        {
            var activityData = GetActivityData(ntf.activityId);
            if (activityData == null)
            {
                return;
            }

            // Creates the sub-data on first notify so the score can always be stored. Only score
            // is written here; progressScore, which the red point reads, is left unchanged.
            activityData.scoreGuildInternalData ??= new ActivityScoreGuildInternalData();
            activityData.scoreGuildInternalData.score = ntf.score;
            EventMgr.I.FireEvent(TEventType.OnUpdateActivityActvScoreGuidInternalUI, ntf.activityId);
        }

        /// <summary>
        /// 获取舰船出售关卡怪物，如果都打过，返回最后一个
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="curStage">进度，一共有多少个</param>
        /// <returns></returns>
        public int GetShipEquipSellMonsterCfgId(long activityId, out int curStage)
        {
            // Missing activity data returns 0 with curStage 0. Callers treat a non-positive id as
            // "no stage".
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                curStage = 0;
                return 0;
            }

            int ret;
            var allMonsters = ActivityUtils.GetShipEquipSellMonsterIds(activityData.cfgID);
            // Without exercise data no stage has been played, so the first monster config and
            // stage 0 are returned.
            if (activityData.shipEquipData == null)
            {
                curStage = 0;
                ret = allMonsters.First();
            }
            else
            {
                // The defaults assume every stage is finished: curStage equals the list length and
                // the last id is returned. The loop replaces them with the first id that has no
                // sub-data or has finishNum of zero or less. Example: ids [11, 12, 13] with only
                // 11 finished returns 12 with curStage 1.
                curStage = allMonsters.Count;
                ret = allMonsters.Last();
                for (int i = 0; i < allMonsters.Count; i++)
                {
                    var id = allMonsters[i];
                    if (!activityData.shipEquipData.subDatas.TryGetValue(id, out var subData) || subData.finishNum <= 0)
                    {
                        curStage = i;
                        ret = id;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取舰船出售关卡怪物ID，如果都打过，返回最后一个的怪物ID
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="curStage">进度，一共有多少个</param>
        /// <returns></returns>
        public int GetShipEquipMonsterId(long activityId, out int curStage)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                curStage = 0;
                return 0;
            }

            // Reuses the stage search and passes its curStage through. It then maps the config id
            // to MonsterId, returning 0 when the id is not positive or the config row is missing.
            var cfgId = GetShipEquipSellMonsterCfgId(activityId, out curStage);
            if (cfgId > 0)
            {
                return CActvShipEquipSellMonster.I(cfgId)?.MonsterId ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// Reports whether a troop has been set, which CheckCanCalcActivityShipEquipExerciseResult
        /// requires. The flag is set in OnSetActivityShipEquipExerciseTroopAck.
        /// </summary>
        public bool ShipEquipExerciseHasTroop(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.shipEquipData == null)
            {
                return false;
            }

            return activityData.shipEquipData.hasTroop;
        }

        /// <summary>
        /// Returns the remaining challenge count and puts the current score in curScore. Both are 0
        /// when data is missing.
        /// </summary>
        public long GetShipEquipExerciseChallengeCount(long activityId, out long curScore)
        {
            curScore = 0;
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.shipEquipData == null)
            {
                return 0;
            }

            curScore = activityData.shipEquipData.score;
            return activityData.shipEquipData.challengeCount;
        }

        public long GetShipEquipExerciseGiftId(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.shipEquipData == null)
            {
                return 0;
            }

            // A zero giftId falls back to the activity id itself; 0 is returned only when data is
            // missing.
            var giftId = activityData.shipEquipData.giftId;

            if (giftId != 0)
                return giftId;

            return activityId;
        }

        public SubShipEquipExerciseData GetShipEquipExerciseSubData(long activityId, int sellMonsterCfgId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.shipEquipData == null)
            {
                return null;
            }

            // Returns null when the stage has no entry yet, which is also the case for stages
            // never challenged.
            return activityData.shipEquipData.subDatas.GetValueOrDefault(sellMonsterCfgId);
        }

        public ErrorCode ReqExchangeActivityShipEquipExercise(long activityId, Dictionary<int, long> exchangeNum)
        {
            // Validation runs over every entry in the dictionary, including ones the loop below
            // drops.
            var err = CheckCanExchangeActivityShipEquipExercise(activityId, exchangeNum);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new ExchangeActivityShipEquipExerciseReq()
            {
                activityId = activityId,
            };
            // Only positive amounts go into the request, so zero or negative entries are never
            // sent.
            foreach (var pair in exchangeNum)
            {
                if(pair.Value > 0)
                    req.exchangeNum[pair.Key] = pair.Value;
            }

            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqCalcActivityShipEquipExerciseResult(long activityId, int challengeCount, int sellMonsterCfgId)
        {
            var err = CheckCanCalcActivityShipEquipExerciseResult(activityId, challengeCount, sellMonsterCfgId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new CalcActivityShipEquipExerciseResultReq()
            {
                activityId = activityId,
                challengeCount = challengeCount,
                sellMonsterCfgId = sellMonsterCfgId
            };
            
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Hero ids are copied as given, while soldier types with a count of zero or less are left
        /// out. Results come back in OnSetActivityShipEquipExerciseTroopAck.
        /// </summary>
        public ErrorCode ReqSetActivityShipEquipExerciseTroop(long activityId, int shipID, 
            IReadOnlyList<long> heroIDs, IDictionary<int, int> soldiers)
        {
            var err = CheckCanSetActivityShipEquipExerciseTroop(activityId, shipID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new SetActivityShipEquipExerciseTroopReq()
            {
                activityId = activityId,
                shipID = shipID,
            };
            req.heroIDs.AddRange(heroIDs);
            foreach (var pair in soldiers)
            {
                if (pair.Value > 0)
                {
                    req.soldiers.Add(pair.Key, pair.Value);
                }
            }
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanExchangeActivityShipEquipExercise(long activityId, Dictionary<int, long> exchangeNum)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeShipEquipSell);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            // The allowed exchange items come from the activity config ID. An item outside that
            // set fails with a parameter error before any storage check runs.
            var itemIds = ActivityUtils.GetShipEquipSellItemIds(GetActivityCfg(activityId).ID);
            var storageMeta = GetMeta<StorageMeta>();
            
            foreach (var pair in exchangeNum)
            {
                if (!itemIds.ContainsKey(pair.Key))
                {
                    return ErrCodeCommon.ErrCodeParamError;
                }

                // Each item is checked on its own against its requested amount. The first shortage
                // stops the loop and returns that error.
                err = storageMeta.CheckItemEnough(pair.Key, pair.Value);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    return err;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// The checks run in order: activity valid, positive count, count not above challengeCount,
        /// troop set, monster in this activity's list, and stage not already finished. The first
        /// failure is returned.
        /// </summary>
        private ErrorCode CheckCanCalcActivityShipEquipExerciseResult(long activityId, int challengeCount, int sellMonsterCfgId)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeShipEquipSell);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            if (challengeCount <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            // Activity data and shipEquipData are dereferenced without a null check, so this
            // relies on the activity having exercise data once it is valid.
            var activityData = GetActivityData(activityId);
            var activityShipEquipData = activityData.shipEquipData;
            var leftCount = activityShipEquipData.challengeCount;
            if (challengeCount > leftCount)
            {
                return ErrCode.ErrCodeResNotEnough;
            }

            if (!activityShipEquipData.hasTroop)
            {
                return ErrCode.ErrCodeActivityHaveNotTroop;
            }

            var allow = ActivityUtils.GetShipEquipSellMonsterIds(activityData.cfgID).Contains(sellMonsterCfgId);
            if (!allow)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            // A stage whose sub-data has finishNum above zero cannot be challenged again. Stages
            // with no sub-data give null, and the comparison is then false.
            if (activityShipEquipData.subDatas.GetValueOrDefault(sellMonsterCfgId)?.finishNum > 0)
            {
                return ErrCode.ErrCodeActivityShipEquipExerciseFinished;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanSetActivityShipEquipExerciseTroop(long activityId, int shipID)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeShipEquipSell);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            if (shipID <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            // The ship must include the term tied to this activity's config, which is the same
            // term the result ack levels up.
            var termId = ActivityUtils.GetShipEquipSellTermId(GetActivityCfg(activityId).ID);
            var shipMeta = GetMeta<ShipMeta>();
            if (!shipMeta.CheckShipIncludeTerm(shipID, termId))
            {
                return ErrCode.ErrCodeShipNotIncludeTerm;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnExchangeActivityShipEquipExerciseAck(ExchangeActivityShipEquipExerciseAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }

            // Overwrites challenge count and score with the server's post-exchange values.
            activityData.shipEquipData.challengeCount = ack.challengeCount;
            activityData.shipEquipData.score = ack.score;
            EventMgr.I.FireEvent(TEventType.ActivityShipEquipExChangeResult, ack.activityId);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnCalcActivityShipEquipExerciseResultAck(CalcActivityShipEquipExerciseResultAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            
            var activityShipEquipData = activityData.shipEquipData;
            activityShipEquipData.challengeCount = ack.leftChallengeCount;

            // The old totalNum is read before the sub-data is replaced, so the delta reflects only
            // this request. Example: old 30 and new 45 give 15 for both the battle window and the
            // event. A stage with no earlier entry counts from 0.
            var oldCount = 0;
            if (activityShipEquipData.subDatas.TryGetValue(ack.sellMonsterCfgId, out var oldSubData))
            {
                oldCount = oldSubData.totalNum;
            }
            
            activityShipEquipData.subDatas[ack.sellMonsterCfgId] = ack.subData;

            // When the stage is now finished, the ship's equip skill for this activity's term
            // gains one level locally.
            if (ack.subData.finishNum > 0)
            {
                var termId = ActivityUtils.GetShipEquipSellTermId(activityData.cfgID);
                var sm = GetMeta<ShipMeta>();
                sm.AddShipEquipSkillLevel(ack.shipID, termId, 1);
            }

            UIActvWoodpileBattle.Open(ack.activityId, ack.subData.totalNum - oldCount, ack.subData.finishNum > 0,
                ack.shipID, ack.subData.replayInfos);
            
            EventMgr.I.FireEvent(TEventType.ActivityShipEquipExerciseResult, 
                ack.activityId, ack.sellMonsterCfgId, ack.subData.totalNum - oldCount, ack.subData.finishNum > 0);
        }
        
        [MsgHandler(MsgScopeType.Game)]
        private void OnSetActivityShipEquipExerciseTroopAck(SetActivityShipEquipExerciseTroopAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // The troop window is hidden on any successful ack, before the data lookup, so it
            // closes even if the activity data is gone.
            WndMgr.Hide<UIMapCreateTroop>();

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            
            // Creates exercise data on first troop set, so hasTroop can be recorded before any
            // other exercise data exists.
            activityData.shipEquipData ??= new();
            activityData.shipEquipData.hasTroop = true;
        }
        
        
        /// <summary>
        /// 获取酒馆探险没有打开的数量
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public int GetActivityTavernAdventureUnOpenGlassNum(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.tavernAdventureData == null)
            {
                return 0;
            }

            // A reward slot counts as unopened while its endowItemData is null. Missing data gives
            // 0.
            var unOpenGlasses = 0;
            foreach (var rewardInfo in activityData.tavernAdventureData.rewardInfos)
            {
                if (rewardInfo.endowItemData == null)
                {
                    unOpenGlasses++;
                }
            }
            
            return unOpenGlasses;
        }
        
        /// <summary>
        /// Sends an open request for one slot after CheckCanTavernAdventureOpenGlass passes.
        /// </summary>
        public ErrorCode ReqActivityTavernAdventureOpenGlassReq(long activityId, int index)
        {
            var err = CheckCanTavernAdventureOpenGlass(activityId, index);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new ActivityTavernAdventureOpenGlassReq()
            {
                activityId = activityId,
                index = index,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Sends an open request for all slots after CheckCanTavernAdventureOpenAllGlass passes.
        /// </summary>
        public ErrorCode ReqActivityTavernAdventureOpenAllGlassReq(long activityId)
        {
            var err = CheckCanTavernAdventureOpenAllGlass(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new ActivityTavernAdventureOpenAllGlassReq()
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// CheckCanTavernAdventureRefresh decides whether a token is needed before the refresh
        /// request is sent.
        /// </summary>
        public ErrorCode ReqActivityTavernAdventureRefreshReq(long activityId)
        {
            var err = CheckCanTavernAdventureRefresh(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var req = new ActivityTavernAdventureRefreshReq()
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqPullServerActivityTavernAdventureBestRecordsReq(long activityId)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeTavernAdventure);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            // Once the records have been pulled, the event is fired locally instead of sending the
            // request again. The cached list is read through GetTavernAdventureServerBestRecords.
            var pulled = GetActivityData(activityId).tavernAdventureData?.pulled ?? false;
            if (pulled)
            {
                EventMgr.I.FireEvent(TEventType.OnPullServerTavernAdventureBestRecords, activityId);
                return ErrCodeCommon.ErrCodeSuccess;
            }

            var req = new PullServerActivityTavernAdventureBestRecordsReq()
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns null when activity data or tavern data is missing, so callers must handle null
        /// as well as an empty list.
        /// </summary>
        public IReadOnlyList<ServerActivityTavernAdventureBestRecordItem> GetTavernAdventureServerBestRecords(long activityId)
        {
            return GetActivityData(activityId)?.tavernAdventureData?.serverBestRecords;
        }
        
        public bool CheckCanShowTavernAdventureRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int)ActvType.ActvTypeTavernAdventure) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            // A missing activity config turns into content id 0, and a missing main config hides
            // the point.
            var tavernAdventureMainCfg = CTavernAdventureMain.I(GetActivityCfg(activityId)?.ContentID ?? 0);
            if (tavernAdventureMainCfg == null)
            {
                return false;
            }
            var dayRefreshCount = GetActivityData(activityId).tavernAdventureData?.dayRefreshCount ?? 0;
            // The red point shows while the day's refresh count is below RefreshTimes. Missing
            // data counts as zero refreshes.
            return dayRefreshCount < tavernAdventureMainCfg.RefreshTimes;
        }
        
        private ErrorCode CheckCanTavernAdventureRefresh(long activityId)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeTavernAdventure);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var tavernAdventureMainCfg = CTavernAdventureMain.I(GetActivityCfg(activityId).ContentID);
            if (tavernAdventureMainCfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            var activityData = GetActivityData(activityId);
            // A token is needed only when refreshCount is above zero and today's refreshes have
            // reached RefreshTimes. Example: RefreshTimes 3, three refreshes today and
            // refreshCount 1 require RefreshNum of RefreshTokens. With refreshCount 0, success is
            // returned without any storage check.
            bool useToken = (activityData.tavernAdventureData?.refreshCount ?? 0) > 0 &&
                            activityData.tavernAdventureData.dayRefreshCount >= tavernAdventureMainCfg.RefreshTimes;
            if (!useToken)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            
            return GetMeta<StorageMeta>().CheckItemEnough(tavernAdventureMainCfg.RefreshTokens,
                tavernAdventureMainCfg.RefreshNum);
            
        }

        private ErrorCode CheckCanTavernAdventureOpenGlass(long activityId, int index)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeTavernAdventure);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var activityData = GetActivityData(activityId);
            // Creates empty tavern data if absent. The reward list is then empty, so every index
            // fails the range check.
            activityData.tavernAdventureData ??= new ActivityTavernAdventureData();
            if (index < 0 || index >= activityData.tavernAdventureData.rewardInfos.Count)
            {
                return ErrCode.ActivityTavernAdventureOpenGlassErrorIndex;
            }

            var tavernAdventureMainCfg = CTavernAdventureMain.I(GetActivityCfg(activityId).ContentID);
            if (tavernAdventureMainCfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            var rewardInfo = activityData.tavernAdventureData.rewardInfos[index];
            if (rewardInfo.endowItemData != null)
            {
                return ErrCode.ActivityTavernAdventureGlassOpened;
            }

            // The reward group key is GroupId times 100 plus the slot type. For example, GroupId 3
            // and type 2 look up 302. If no reward group is configured, the open is rejected as a
            // missing config.
            if (!CGlassRewards.Instance.GroupRewardIds.TryGetValue((int)(tavernAdventureMainCfg.GroupId) *
                100 + (int)rewardInfo.type, out _))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // Opening one slot costs OpenNum of OpenBoxTokens.
            return GetMeta<StorageMeta>().CheckItemEnough(tavernAdventureMainCfg.OpenBoxTokens,
                tavernAdventureMainCfg.OpenNum);
        }
        
        private ErrorCode CheckCanTavernAdventureOpenAllGlass(long activityId)
        {
            var err = CheckActivityIsValid(activityId, (int)ActvType.ActvTypeTavernAdventure);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            var activityData = GetActivityData(activityId);
            activityData.tavernAdventureData ??= new ActivityTavernAdventureData();
            // Open-all requires exactly nine reward slots and reports any other count as an index
            // error.
            if (activityData.tavernAdventureData.rewardInfos.Count != 9)
            {
                return ErrCode.ActivityTavernAdventureOpenGlassErrorIndex;
            }

            var tavernAdventureMainCfg = CTavernAdventureMain.I(GetActivityCfg(activityId).ContentID);
            if (tavernAdventureMainCfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // Counts unopened slots and checks that each has a reward group; opened slots are
            // skipped. Zero unopened slots return ActivityTavernAdventureAllGlassOpened.
            var count = 0;
            foreach (var rewardInfo in activityData.tavernAdventureData.rewardInfos)
            {
                if (rewardInfo.endowItemData == null)
                {
                    count++;
                    if (!CGlassRewards.Instance.GroupRewardIds.TryGetValue((int)(tavernAdventureMainCfg.GroupId) *
                        100 + (int)rewardInfo.type, out _))
                    {
                        return ErrCode.ErrCodeActivityCfgNotFound;
                    }
                }
            }

            if (count <= 0)
            {
                return ErrCode.ActivityTavernAdventureAllGlassOpened;
            }

            // The cost scales with the unopened count. Example: 4 unopened slots with OpenNum 2
            // need 8 tokens.
            return GetMeta<StorageMeta>().CheckItemEnough(tavernAdventureMainCfg.OpenBoxTokens,
                count * tavernAdventureMainCfg.OpenNum);
        }
    }
}
