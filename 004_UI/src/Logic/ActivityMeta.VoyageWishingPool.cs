/*
 * Client-side logic for several activity kinds: a daily visit pack, a voyage lottery, staged
 * wishing, a wishing pool and a wonder winner with a server rename. Public request methods
 * validate locally, usually through a Check method that returns an ErrorCode, and send a message
 * to the server only when that result is success. Server replies arrive in MsgHandler methods that
 * mostly ignore non-success error codes, create the per-activity sub-data on first use, update it
 * and fire events so views and red points refresh. All state is shared through the activity data
 * from GetActivityData, whose visitPackData, voyageData, wishingPoolData and wonderData can be
 * null until a server message creates them. The voyage best-record list is served from cache only
 * after one full pull has set its pulled flag; before that, incremental notices are dropped.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<DataModel.ActivityData>
    {
        /// <summary>
        /// Appends to cfgIds the cfgID of each open visit-day-pack activity that has a pack entry,
        /// a gift record and at least one purchase of that gift. With a null list it returns at
        /// once and collects nothing. Entries are only appended, so clearing the list beforehand is
        /// up to the caller.
        /// </summary>
        public void GetAllActivityVisitCfgIds(System.Collections.Generic.List<int> cfgIds = null)
        {
            if (cfgIds == null)
            {
                return;
            }
            var giftMeta = GetMeta<Logic.GiftMeta>();
            // Only activities of the visit-day-pack type are scanned; closed ones are passed over
            // by the open check below.
            var activityIds = this.GetActivityIdsByType(GameCommon.ActivityTypeLm.ActivityVisitDayPack);
            foreach (var activityId in activityIds)
            {
                if (this.CheckIsActivityOpen(activityId))
                {
                    var contentId = this.GetContentId(activityId);
                    var packCfg = GameCommon.Cfg.CActvVisitPack.I(contentId);
                    if (packCfg == null)
                    {
                        continue;
                    }
                    // The gift record is found by the activity id, while the purchase count below
                    // is read by the gift's own cfgID.
                    var giftInfo = giftMeta.GetGiftInfoByID(activityId);
                    if (giftInfo == null)
                    {
                        continue;
                    }
                    var counts = giftMeta.GetGiftPurchaseNum(giftInfo.cfgID);
                    // A purchase count below 1 excludes the activity, so only packs bought at
                    // least once are reported.
                    if (counts < 1)
                    {
                        continue;
                    }
                    var activityData = this.GetActivityData(activityId);
                    cfgIds.Add(activityData.cfgID);
                }
            }
        }

        /// <summary>
        /// Reply to a daily-reward claim. On success it sets dailyReceived, creating visit pack
        /// data if the activity had none, then fires the reward event and an activity red point
        /// refresh. A failed reply leaves all data unchanged.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnActivityVisitPackReceiveDailyRewardAck(alteria.ActivityVisitPackReceiveDailyRewardAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = this.GetActivityData(ack.activityId);
            if (activityData.visitPackData == null)
            {
                activityData.visitPackData = new alteria.ActivityVisitPackData();
            }
            activityData.visitPackData.dailyReceived = true;
            // The reward event carries the activity id so listeners can tell which pack changed;
            // the red point refresh follows because the claim state changed.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.VisitPackReceiveDailyReward, ack.activityId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }
        /// <summary>
        /// Local check for a daily claim. The activity must pass the visit-day-pack validity check
        /// and must not already be flagged as received. Missing visit pack data counts as not
        /// received.
        /// </summary>
        GameCommon.ErrorCode CheckVisitPackReceiveDailyRewardReq(long activityId)
        {
            var err = this.CheckActivityIsValid(activityId, GameCommon.ActivityTypeLm.ActivityVisitDayPack);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var activityData = this.GetActivityData(activityId);
            var visitPackData = activityData.visitPackData;
            if (visitPackData != null && visitPackData.dailyReceived)
            {
                return GameCommon.ErrCode.ErrCodeActivityVisitPackRewardAlreadyReceived;
            }
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Server push that copies dailyReceived exactly as sent, so it can also reset the flag to
        /// false. Unlike the ack it has no error-code check and fires no red point refresh.
        /// </summary>
        [MsgHandler(GameCommon.MsgScopeType.SceneServer)]
        void OnActivityVisitPackReceiveDailyNtf(alteria.ActivityVisitPackReceiveDailyNtf ntf)
        {
            var activityData = this.GetActivityData(ntf.activityId);
            if (activityData.visitPackData == null)
            {
                activityData.visitPackData = new alteria.ActivityVisitPackData();
            }
            activityData.visitPackData.dailyReceived = ntf.dailyReceived;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.VisitPackReceiveDailyReward, ntf.activityId);
        }
        /// <summary>
        /// True when the activity exists, is not finished, has a voyage entry for its content id
        /// and at least one of the two lottery items is in stock. The second item is checked only
        /// when the first is short. A missing activity cfg falls back to content id 0.
        /// </summary>
        public bool CheckCanActivityVoyage(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.actvFinish)
            {
                return false;
            }
            var actvCfgId = this.GetActivityCfg(activityId)?.ContentID ?? 0;
            var cfg = CActvVoyage.I(actvCfgId);
            if (cfg == null)
            {
                return false;
            }
            var itemMeta = GetMeta<ResMeta>();
            // Passes false in the third argument, the same slot that CheckCanActivityWish fills
            // with its showObtain flag, so this check runs with that flag off.
            if (!itemMeta.IsResEnough(cfg.LotteryItemID1, 1, false))
            {
                if (!itemMeta.IsResEnough(cfg.LotteryItemID2, 1, false))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Sends a voyage roll after CheckCanStartActivityVoyage passes. The outcome arrives later
        /// in OnStartActivityVoyageAck. num matters for stock only with the first lottery item, and
        /// step only with the second, but all four values are sent.
        /// </summary>
        public GameCommon.ErrorCode ReqStartActivityVoyage(long activityId, int num, int itemId, int step = 0, bool showObtain = true)
        {
            var err = CheckCanStartActivityVoyage(activityId, num, itemId, step, showObtain);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.StartActivityVoyageReq
            {
                activityId = activityId,
                num = num,
                itemId = itemId,
                step = step
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Pulls the server-wide best records at most once per activity with a successful reply.
        /// Once pulled is set, later calls skip the network and fire OnPullServerVoyageBestRecords
        /// at once, so listeners read the cached list through GetVoyageServerBestRecords.
        /// </summary>
        public GameCommon.ErrorCode ReqPullServerActivityVoyageBestRecords(long activityId)
        {
            var err = CheckCanPullServerActivityVoyageBestRecords(activityId);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var activityData = GetActivityData(activityId);
            if (activityData.voyageData?.pulled ?? false)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnPullServerVoyageBestRecords, activityId);
                return GameCommon.ErrCodeCommon.ErrCodeSuccess;
            }
            SendGameMsg(new alteria.PullServerActivityVoyageBestRecordsReq
            {
                activityId = activityId
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Returns the cached list, or null when the activity or its voyage data is missing, so
        /// callers must handle null.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<alteria.ServerActivityVoyageBestRecordItem> GetVoyageServerBestRecords(long activityId)
        {
            return GetActivityData(activityId)?.voyageData?.serverBestRecords;
        }
        /// <summary>
        /// Uses the same either-item rule as CheckCanActivityVoyage, but goes through
        /// StorageMeta.CheckItemEnough with showObtain off and does not look at actvFinish.
        /// </summary>
        public bool CheckCanShowVoyageRedPoint(long activityId)
        {
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }
            var actvCfg = CActvVoyage.I(cfg.ContentID);
            if (actvCfg == null)
            {
                return false;
            }
            var err1 = GetMeta<StorageMeta>().CheckItemEnough(actvCfg.LotteryItemID1, 1, showObtain: false);
            var err2 = GetMeta<StorageMeta>().CheckItemEnough(actvCfg.LotteryItemID2, 1, showObtain: false);
            return err1 == GameCommon.ErrCodeCommon.ErrCodeSuccess || err2 == GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Routes by itemId. The first lottery item needs num units, using the caller's showObtain.
        /// The second needs only one unit whatever num is, and requires step in 0..6 inclusive. Any
        /// other item id returns ErrCodeActivityVoyageItemIdError. Example: itemId =
        /// LotteryItemID2, num = 10, step = 7 gives ErrCodeActivityVoyageStepError; with step = 3
        /// only one item is checked.
        /// </summary>
        GameCommon.ErrorCode CheckCanStartActivityVoyage(long activityId, int num, int itemId, int step = 0, bool showObtain = true)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityVoyage);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var cfg = GameCommon.Cfg.CActvVoyage.I(GetActivityCfg(activityId).ContentID);
            if (itemId == cfg.LotteryItemID1)
            {
                return GetMeta<StorageMeta>().CheckItemEnough(itemId, num, showObtain: showObtain);
            }
            else if (itemId == cfg.LotteryItemID2)
            {
                if (step < 0 || step > 6)
                {
                    return GameCommon.ErrCode.ErrCodeActivityVoyageStepError;
                }
                return GetMeta<StorageMeta>().CheckItemEnough(itemId, 1, showObtain: showObtain);
            }
            else
            {
                return GameCommon.ErrCode.ErrCodeActivityVoyageItemIdError;
            }
        }
        GameCommon.ErrorCode CheckCanPullServerActivityVoyageBestRecords(long activityId)
        {
            return CheckActivityIsValid(activityId, ActivityTypeLm.ActivityVoyage);
        }
        /// <summary>
        /// Applies a voyage roll result. On a failed reply or an unknown activity it still fires
        /// OnVoyagePlayStep, with an empty step list, so listeners of that event get a reply in
        /// every case.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnStartActivityVoyageAck(alteria.StartActivityVoyageAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                GameEvent.EventMgr.I.FireEvent<long, System.Collections.Generic.IReadOnlyList<alteria.ServerActivityVoyageStepInfo>>(GameEvent.TEventType.OnVoyagePlayStep, ack.activityId, new System.Collections.Generic.List<alteria.ServerActivityVoyageStepInfo>());
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                GameEvent.EventMgr.I.FireEvent<long, System.Collections.Generic.IReadOnlyList<alteria.ServerActivityVoyageStepInfo>>(GameEvent.TEventType.OnVoyagePlayStep, ack.activityId, new System.Collections.Generic.List<alteria.ServerActivityVoyageStepInfo>());
                return;
            }
            if (activityData.voyageData == null)
            {
                activityData.voyageData = new alteria.ActivityVoyageData();
            }
            // Total count, land index and treasure index are replaced with the server's values,
            // not accumulated.
            activityData.voyageData.totalCount = ack.totalCount;
            activityData.voyageData.landIndex = ack.isLandIndex;
            activityData.voyageData.treasureIndex = ack.treasureIndex;
            var records = activityData.voyageData.records;
            // Each reward in extarCfgInfo is appended to records, a rolling log capped at
            // ActvRandomRewardLogCount, and the oldest entry at index 0 is dropped first when the
            // log is full. Example: cap 3, records A,B,C and new rewards D,E: A is dropped and D
            // added, then B is dropped and E added, leaving C,D,E.
            foreach (var kv in ack.extarCfgInfo)
            {
                if (records.Count >= CConstCfg.Instance.ActvRandomRewardLogCount)
                {
                    records.RemoveAt(0);
                }

                records.Add(new alteria.ActivityVoyageRecordItem { itemCfgId = kv.Key, num = kv.Value });
            }
            // landExp is merged by key: keys in the ack overwrite stored values, and keys absent
            // from the ack keep their previous values.
            foreach (var kv in ack.landExp)
            {
                activityData.voyageData.landExp[kv.Key] = kv.Value;
            }
            // Both events fire only after all voyage data is updated; the step event carries the
            // server's step list.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnRefreshActivityVoyageUI, ack.activityId);
            GameEvent.EventMgr.I.FireEvent<long, System.Collections.Generic.IReadOnlyList<alteria.ServerActivityVoyageStepInfo>>(GameEvent.TEventType.OnVoyagePlayStep, ack.activityId, ack.stepInfos);
        }
        /// <summary>
        /// Stores a full pull of server best records. The list is cleared and refilled from the ack
        /// and pulled is set. From then on ReqPullServerActivityVoyageBestRecords serves from cache
        /// and OnUpdateServerActivityVoyageBestRecordNtf starts appending.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnPullServerActivityVoyageBestRecordsAck(alteria.PullServerActivityVoyageBestRecordsAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }

            if (activityData.voyageData == null)
            {
                // Voyage data created here starts with landIndex 1, whereas
                // OnStartActivityVoyageAck creates it with defaults and then overwrites landIndex
                // from its ack.
                activityData.voyageData = new alteria.ActivityVoyageData
                {
                    landIndex = 1
                };
            }

            activityData.voyageData.pulled = true;
            activityData.voyageData.serverBestRecords.Clear();
            activityData.voyageData.serverBestRecords.AddRange(ack.records);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnPullServerVoyageBestRecords, ack.activityId);
        }

        /// <summary>
        /// Appends one best record pushed by the server, but only once a full pull has happened.
        /// Anything appended earlier would be wiped by the Clear in the pull handler anyway.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnUpdateServerActivityVoyageBestRecordNtf(alteria.UpdateServerActivityVoyageBestRecordNtf ntf)
        {
            var actvData = GetActivityData(ntf.activityId);
            if (actvData == null || actvData.voyageData == null)
            {
                return;
            }

            if (!actvData.voyageData.pulled)
            {
                return;
            }

            // The list is capped at ActvSuperRewardLogCount by dropping the oldest entry. Only one
            // entry is removed per notice, so a list that already exceeds the cap after a pull
            // keeps its length instead of shrinking to the cap.
            if (actvData.voyageData.serverBestRecords.Count >= CConstCfg.Instance.ActvSuperRewardLogCount)
            {
                actvData.voyageData.serverBestRecords.RemoveAt(0);
            }
            actvData.voyageData.serverBestRecords.Add(ntf.record);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnPullServerVoyageBestRecords, ntf.activityId);
        }

        /// <summary>
        /// Wishing is staged: the content id maps to an ordered list of wishing ids, and
        /// activityData.stage indexes it to choose whose cost to check. Example: three ids and
        /// stage 2 check the third entry's Cost and CostNum, while stage 3 returns
        /// ActvWishingNoTime because every stage is used. The stock check's result is returned
        /// unchanged.
        /// </summary>
        public GameCommon.ErrorCode CheckCanActivityWish(long activityId, bool showObtain = false)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.actvFinish)
            {
                return GameCommon.ErrCode.ErrCodeActivityIsNotOpened;
            }
            // A missing activity cfg falls back to content id 0, which then goes through the same
            // lookup as any other id.
            var contentId = this.GetActivityCfg(activityId)?.ContentID ?? 0;
            if (!CActvWishing.Instance.Content2Ids.TryGetValue(contentId, out var ids))
            {
                return GameCommon.ErrCode.ActvWishingNotFound;
            }
            if (ids.Vals.Count <= activityData.stage)
            {
                return GameCommon.ErrCode.ActvWishingNoTime;
            }
            var cfgId = ids.Vals[activityData.stage];
            var itemId = CActvWishing.I(cfgId).Cost;
            var needNum = CActvWishing.I(cfgId).CostNum;
            return GetMeta<ResMeta>().IsResEnough(itemId, needNum, showObtain);
        }
        /// <summary>
        /// stageId must equal the client's current stage. On a mismatch the current stage is
        /// broadcast again through OnUpdateActivityStage so listeners resync, and
        /// ActvWishingStageError is returned without sending anything.
        /// </summary>
        public GameCommon.ErrorCode ActivityWish(long activityId, int stageId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.actvFinish)
            {
                return GameCommon.ErrCode.ErrCodeActivityIsNotOpened;
            }
            if (activityData.stage != stageId)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnUpdateActivityStage, activityData.activityId, activityData.stage);
                return GameCommon.ErrCode.ActvWishingStageError;
            }
            // The cost check runs with showObtain true here, while CheckCanActivityWish defaults
            // to false.
            var err = CheckCanActivityWish(activityId, true);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.ActivityWishReq { activityId = activityId, stageId = stageId });
            // err is success at this point, so returning it is the same as returning
            // ErrCodeSuccess.
            return err;
        }
        /// <summary>
        /// Stores the stage the server returns, reading Data.activityDict directly. The reply's
        /// error code is not checked, and unknown activity ids are ignored.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnActivityWishAck(alteria.ActivityWishAck req)
        {
            if (!Data.activityDict.TryGetValue(req.activityId, out var activityData))
            {
                return;
            }
            activityData.stage = req.stageId;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnUpdateActivityStage, req.activityId, req.stageId);
        }
        /// <summary>
        /// True only when cfgId is in receiveCfgIds. A missing activity or missing pool data counts
        /// as not received.
        /// </summary>
        public bool WishingPoolStageIsReceive(long activityId, int cfgId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.wishingPoolData == null)
            {
                return false;
            }
            return activityData.wishingPoolData.receiveCfgIds.Contains(cfgId);
        }
        /// <summary>
        /// Resolves the stage reward at position index by walking from the activity cfgID to its
        /// CActvOnline entry, then ContentID, the wishing pool entry, RewardGroup2, the ordered
        /// group list and finally the entry at index. Returns null when pool data is missing, the
        /// pool entry is missing, RewardGroup2 is 0 or less, the group is unknown, or index is
        /// outside 0..Count-1.
        /// </summary>
        public CActvWishingPoolStageRewardCfg GetWishingPoolStageReward(long activityId, int index)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.wishingPoolData == null)
            {
                return null;
            }
            var cfg = CActvOnline.I(activityData.cfgID);
            var wishingCfg = CActvWishingPool.I(cfg.ContentID);
            if (wishingCfg == null || wishingCfg.RewardGroup2 <= 0)
            {
                return null;
            }
            if (!GameCommon.Cfg.CActvWishingPoolStageReward.Instance.GroupIDs.TryGetValue(wishingCfg.RewardGroup2, out var stageConfigSets))
            {
                return null;
            }
            if (index < 0 || index >= stageConfigSets.Vals.Count)
            {
                return null;
            }
            return GameCommon.Cfg.CActvWishingPoolStageReward.I(stageConfigSets.Vals[index]);
        }
        /// <summary>
        /// Returns the first stage reward id, in group order, that is not yet in receiveCfgIds.
        /// Without pool data it returns the first id, and when all are received it returns the
        /// last. Example: group [11,12,13] with {11} received gives 12, and with all three received
        /// gives 13. Returns -1 when the activity, pool entry or group lookup fails.
        /// </summary>
        public int GetCurrentWishingPoolStageCfgId(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData == null)
            {
                return -1;
            }
            var cfg = CActvOnline.I(activityData.cfgID);
            var wishingCfg = CActvWishingPool.I(cfg.ContentID);
            if (wishingCfg == null || wishingCfg.RewardGroup2 <= 0)
            {
                return -1;
            }
            if (!GameCommon.Cfg.CActvWishingPoolStageReward.Instance.GroupIDs.TryGetValue(wishingCfg.RewardGroup2, out var stageConfigSets))
            {
                return -1;
            }
            if (activityData.wishingPoolData == null)
            {
                return stageConfigSets.Vals[0];
            }
            foreach (var stageConfigId in stageConfigSets.Vals)
            {
                if (!activityData.wishingPoolData.receiveCfgIds.Contains(stageConfigId))
                {
                    return stageConfigId;
                }
            }
            return stageConfigSets.Vals[stageConfigSets.Vals.Count - 1];
        }
        /// <summary>
        /// The red point shows only for a valid wishing-pool activity whose pool holds at least one
        /// reward. For missing data the null-conditional chain yields null, and null &gt; 0 is
        /// false. Rewards are added in OnActivityWishingPoolRewardAck and cleared in
        /// OnPullActivityWishingPoolWishQueueAck.
        /// </summary>
        public bool CheckCanShowWishingPoolRedPoint(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityWishingPool);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            var activityData = GetActivityData(activityId);
            return activityData.wishingPoolData?.rewards?.Count > 0;
        }
        /// <summary>
        /// Only validates the activity type before sending; the reply is handled in
        /// OnPullActivityWishingPoolWishQueueAck.
        /// </summary>
        public GameCommon.ErrorCode ReqPullActivityWishingPoolWishQueueReq(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityWishingPool);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.PullActivityWishingPoolWishQueueReq
            {
                activityId = activityId,
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// The reply goes to OnPullActivityWishingPoolDrawRecordsAck, which passes the records on
        /// through an event without storing them.
        /// </summary>
        public GameCommon.ErrorCode ReqPullActivityWishingPoolDrawRecordsReq(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityWishingPool);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.PullActivityWishingPoolDrawRecordsReq
            {
                activityId = activityId,
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// The reply goes to OnPullActivityWishingPoolRewardRecordsAck, which passes rewardRecords
        /// on through an event without storing them.
        /// </summary>
        public GameCommon.ErrorCode ReqPullActivityWishingPoolRewardRecordsReq(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityWishingPool);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.PullActivityWishingPoolRewardRecordsReq
            {
                activityId = activityId,
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Claims a count reward. On success OnReceiveWishingPoolCountRewardAck adds cfgId to
        /// receiveCfgIds, which moves GetCurrentWishingPoolStageCfgId on to the next stage.
        /// </summary>
        public GameCommon.ErrorCode ReceiveWishingPoolCountRewardReq(long activityId, int cfgId)
        {
            var err = CheckCanReceiveWishingPoolCountReward(activityId, cfgId);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.ReceiveWishingPoolCountRewardReq
            {
                activityId = activityId,
                cfgId = cfgId,
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Requires pool data, a stage reward entry for cfgId, and a wishCount of at least that
        /// entry's NeedTime. Example: NeedTime 10 with wishCount 9 gives
        /// ErrCodeActivityWishingNotEnoughTimes; wishCount 10 passes.
        /// </summary>
        GameCommon.ErrorCode CheckCanReceiveWishingPoolCountReward(long activityId, int cfgId)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityWishingPool);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.wishingPoolData == null)
            {
                return GameCommon.ErrCode.ActvWishingNotFound;
            }
            var cfg = CActvWishingPoolStageReward.I(cfgId);
            if (cfg == null)
            {
                return GameCommon.ErrCode.ErrCodeActivityWishingCfgNotFound;
            }
            if (cfg.NeedTime > activityData.wishingPoolData.wishCount)
            {
                return GameCommon.ErrCode.ErrCodeActivityWishingNotEnoughTimes;
            }
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Reply to the wish-queue pull. inQueue is set from whether the ack's playerIds include
        /// G.PlayerID. Pending rewards are cleared, which turns off the wishing pool red point
        /// before the refresh fires. The whole ack is forwarded to listeners.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnPullActivityWishingPoolWishQueueAck(alteria.PullActivityWishingPoolWishQueueAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }

            if (activityData.wishingPoolData == null)
            {
                activityData.wishingPoolData = new alteria.ActivityWishingPoolData();
            }
            activityData.wishingPoolData.inQueue = ack.playerIds.Contains(G.PlayerID);
            activityData.wishingPoolData.rewards.Clear();
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.PullActivityWishingPoolWishQueue, ack);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }
        /// <summary>
        /// Draw update. inQueue is recomputed the same way as in the wish-queue reply. wishCount is
        /// overwritten only by a positive value, so an ack with 0 keeps the stored count, which
        /// CheckCanReceiveWishingPoolCountReward compares against NeedTime.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnActivityWishingPoolDrawAck(alteria.ActivityWishingPoolDrawAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            if (activityData.wishingPoolData == null)
            {
                activityData.wishingPoolData = new alteria.ActivityWishingPoolData();
            }
            activityData.wishingPoolData.inQueue = ack.playerIds.Contains(G.PlayerID);
            if (ack.wishCount > 0)
            {
                activityData.wishingPoolData.wishCount = ack.wishCount;
            }
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityWishingPoolDrawUpdate, ack);
        }
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnPullActivityWishingPoolDrawRecordsAck(alteria.PullActivityWishingPoolDrawRecordsAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.PullActivityWishingPoolDrawRecords, ack.records);
        }
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnPullActivityWishingPoolRewardRecordsAck(alteria.PullActivityWishingPoolRewardRecordsAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.PullActivityWishingPoolRewardRecords, ack.rewardRecords);
        }
        /// <summary>
        /// Each reward pushed here is queued in rewards, turning the wishing pool red point on
        /// until the next wish-queue reply clears the list.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnActivityWishingPoolRewardAck(alteria.ActivityWishingPoolRewardAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            if (activityData.wishingPoolData == null)
            {
                activityData.wishingPoolData = new alteria.ActivityWishingPoolData();
            }
            activityData.wishingPoolData.rewards.Add(ack.reward);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }
        /// <summary>
        /// Records the claimed stage id, so WishingPoolStageIsReceive returns true for it and
        /// GetCurrentWishingPoolStageCfgId moves past it.
        /// </summary>
        [MsgHandler(MsgScopeType.SceneServer)]
        void OnReceiveWishingPoolCountRewardAck(alteria.ReceiveWishingPoolCountRewardAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                return;
            }
            if (activityData.wishingPoolData == null)
            {
                activityData.wishingPoolData = new alteria.ActivityWishingPoolData();
            }
            activityData.wishingPoolData.receiveCfgIds.Add(ack.cfgId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnReceiveWishingPoolCountReward, ack.activityId, ack.cfgId);
        }
        /// <summary>
        /// Sends the winner reward claim after CheckCanReceiveWonderWinnerPlayerReward passes.
        /// </summary>
        public GameCommon.ErrorCode ReqReceiveWonderWinnerPlayerReward(long activityId)
        {
            var err = CheckCanReceiveWonderWinnerPlayerReward(activityId);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.ReceiveWonderWinnerPlayerRewardReq
            {
                activityId = activityId
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// The name check is awaited because it fetches the server's record and runs name filtering
        /// before the request can be sent.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTask<GameCommon.ErrorCode> ReqChangeServerName(long activityId, string name)
        {
            var err = await CheckCanChangeName(activityId, name);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            SendGameMsg(new alteria.ChangeServerNameReq
            {
                activityId = activityId,
                name = name
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Returns the first nonzero winner id over all wonder activities, in the order
        /// GetActivityIdsByType yields them, or 0 when none has a current winner.
        /// </summary>
        public long GetSeaOfKingPlayerId()
        {
            var activityWonderIds = this.GetActivityIdsByType(GameCommon.ActivityTypeLm.ActivityWonder);
            foreach (var activityId in activityWonderIds)
            {
                var playerId = GetSeaOfKingPlayerId(activityId);
                if (playerId != 0)
                {
                    return playerId;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns 0 when there is no wonder data, winnerPlayerId is 0, or GameTime.Time is past
        /// winnerEndTime. A time exactly equal to winnerEndTime still counts as current.
        /// </summary>
        public long GetSeaOfKingPlayerId(long activityId)
        {
            var activityData = GetActivityData(activityId);
            if (activityData?.wonderData == null)
            {
                return 0;
            }
            var data = activityData.wonderData;
            if (data.winnerPlayerId == 0 || GameCommon.GameTime.Time > data.winnerEndTime)
            {
                return 0;
            }
            return data.winnerPlayerId;
        }
        /// <summary>
        /// Checks run in order: activity validity, wonder data present, reward not already
        /// received, then a current winner. An already-received claim therefore reports
        /// ErrCodeActivityAlreadyGetReward even after the term has expired.
        /// </summary>
        public GameCommon.ErrorCode CheckCanReceiveWonderWinnerPlayerReward(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActivityTypeLm.ActivityWonder);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var activityData = GetActivityData(activityId).wonderData;
            if (activityData == null)
            {
                return GameCommon.ErrCode.ErrCodeActivityKvkWinnerPlayerNotFound;
            }
            if (activityData.received)
            {
                return GameCommon.ErrCode.ErrCodeActivityAlreadyGetReward;
            }
            if (activityData.winnerPlayerId == 0 || GameCommon.GameTime.Time > activityData.winnerEndTime)
            {
                return GameCommon.ErrCode.ErrCodeActivityKvkWinnerPlayerNotFound;
            }
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Spaces are stripped before any check, so a name of only spaces is rejected as empty, and
        /// the stripped form is what gets compared and filtered.
        /// </summary>
        async Cysharp.Threading.Tasks.UniTask<GameCommon.ErrorCode> CheckCanChangeName(long activityId, string name)
        {
            name = name.Replace(" ", "");
            if (string.IsNullOrEmpty(name))
            {
                return GameCommon.ErrCode.ErrCodeInvalidServerName;
            }
            var err = CheckIsActivityOpen(activityId);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var activityData = GetActivityData(activityId);
            if (activityData == null || activityData.wonderData == null)
            {
                return GameCommon.ErrCode.ErrCodeActivityKvkWinnerPlayerNotFound;
            }
            // The current name comes from the cached basic record of this player's own server, and
            // reusing it returns ErrCodeUnChangeServerName.
            var info = await GetMeta<SceneMeta>().GetServerBasicRecordCacheAsync(this.GetMeta<BasicMeta>().ServerID);
            if (name == info.serverMapName)
            {
                return GameCommon.ErrCode.ErrCodeUnChangeServerName;
            }
            // Cooldown rule: the time since lastChangeNameTs must reach GiveServerNameCoolingTime.
            // Example: cooldown 3600 and last change at 1000 give ErrCodeChangeServerNameTooOften
            // at 4000 (3000 elapsed) and pass at 4600.
            if (GameCommon.GameTime.Time - activityData.wonderData.lastChangeNameTs < CConstCfg.Instance.GiveServerNameCoolingTime)
            {
                return GameCommon.ErrCode.ErrCodeChangeServerNameTooOften;
            }
            // The cost check applies only when changeNameCount is above 0, so the first rename
            // needs no resource. Later ones need GiveServerNameCost of resource 1002, with the
            // obtain flag on.
            if (activityData.wonderData.changeNameCount > 0)
            {
                err = GetMeta<ResMeta>().IsResEnough(1002, CConstCfg.Instance.GiveServerNameCost, true);
                if (!err)
                {
                    return err;
                }
            }
            // The final result is whatever the nickname filter returns for the stripped name.
            return await Singleton<GARBEZO.TgsHelper>.Instance.FilterNickName(name);
        }
        /// <summary>
        /// Applies a winner notice to each wonder activity whose stored end time differs from the
        /// notice's. An equal end time is taken as the same term and skipped, which leaves received
        /// untouched. UpdateKingOfSeas fires once per updated activity, so it can fire several
        /// times or not at all.
        /// </summary>
        [MsgHandler(GameCommon.MsgScopeType.SceneServer)]
        void OnUpdateSeaOfKingNtf(alteria.UpdateSeaOfKingNtf ntf)
        {
            var hiePlayerId = ntf.winnerPlayerId; // 王者玩家id
            var endTime = ntf.endTime;            // 王者称号结束时间
            var winTitleTime = ntf.winTime;       // 获得称号时间

            var activityWonderIds = this.GetActivityIdsByType(GameCommon.ActivityTypeLm.ActivityWonder);
            foreach (var id in activityWonderIds)
            {
                var activityData = GetActivityData(id);
                if (activityData == null)
                {
                    continue;
                }
                // Missing wonder data gives 0 here, so a notice with endTime 0 is skipped for
                // activities that have no data yet.
                var preEndTime = activityData.wonderData?.winnerEndTime ?? 0;
                if (preEndTime == endTime)
                {
                    continue;
                }
                if (preEndTime != endTime && activityData.wonderData != null)
                {
                    activityData.wonderData.received = false;
                }
                if (activityData.wonderData == null)
                {
                    activityData.wonderData = new alteria.ActivityWonderData
                    {
                        winnerPlayerId = hiePlayerId,
                        winnerEndTime = endTime,
                    };
                }
                // These assignments also run after creation above, so new and existing data both
                // end with all three values from the notice.
                activityData.wonderData.winnerEndTime = endTime;
                activityData.wonderData.winnerPlayerId = hiePlayerId;
                activityData.wonderData.winTime = winTitleTime;
                Event.FireEvent(GameEvent.TEventType.UpdateKingOfSeas, hiePlayerId, endTime, winTitleTime);
            }
        }
    }
}
