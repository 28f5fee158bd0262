/*
 * Holds a player's gift-pack state: gifts keyed by gift ID, sets of triggered and bought pack
 * config IDs, purchase cooldown times, mall item counts, and assorted stall, soldier-pack and
 * weekly-card fields. The BsonIgnore dictionaries are lookup indexes (pack group to gift, gift to
 * activity, activity to gifts). Init rebuilds them from gifts after loading, and CreateNewGift,
 * RemoveGift and RemoveDailyGifts keep them in step as gifts come and go. ChangeGiftBuyInfo
 * records a purchase, and EnumerateGiftInfos filters gifts by time window, pack type and purchase
 * limit. A static table of client-recorded buy counts is added on top of server purchase counts
 * and is cleared when SetPlayerID sees a different player.
 */
using Bson;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;

using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;
using System;
using System.Linq;
using GARBEZO;

namespace DataModel
{
    /// <summary>
    /// [BsonModel]
    /// </summary>
    [BsonModel]
    public sealed class GiftData
    {
        /// <summary>
        /// Source of truth for gifts, keyed by gift ID; the group and activity indexes below are
        /// derived from it.
        /// </summary>
        public Dictionary<long, GiftInfo> gifts = new();
        /// <summary>
        /// Pack config IDs that CreateNewGift has created a gift for, added only when cfgID &gt; 0;
        /// nothing in this class removes them.
        /// </summary>
        public HashSet<int> triggerGiftCfgIDs = new();
        /// <summary>
        /// Config IDs the player bought for themselves; ChangeGiftBuyInfo does not add donated
        /// purchases here.
        /// </summary>
        public HashSet<int> buyGiftCfgIDs = new();
        public HashSet<int> freeGrowthFundCfgIds = new();

        public Dictionary<int, long> giftFirstTriggerTimes = new();

        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        // 礼包的安全Id为保证活动配置改变 礼包CfgID不变就会出现时间问题 所以需要将ID与序列号绑定
        public Dictionary<int, long> giftLastTriggerTimes = new();

        /// <summary>
        /// BsonIgnore keeps this field and the other ignored dictionaries out of BSON
        /// serialization, so they start empty after each load.
        /// </summary>
        [BsonIgnore]
        public Dictionary<int, long> startTimes = new();

        [BsonIgnore]
        public Dictionary<int, long> endTimes = new();

        [BsonIgnore]
        public Dictionary<int, long> finalEndTimes = new();

        /// <summary>
        /// Purchase counts per config ID for GemBuyItem packs, which ChangeGiftBuyInfo counts here
        /// instead of creating a gift record.
        /// </summary>
        public Dictionary<int, int> mallItemDatas = new();

        [BsonIgnore]
        public Dictionary<long, long> clientGiftId2ItemID = new();

        /// <summary>
        /// Pack group to the single gift currently holding that group; CreateNewGift evicts the
        /// previous holder, so each group maps to at most one gift.
        /// </summary>
        [BsonIgnore]
        public Dictionary<int, long> groupGiftIds = new();

        public List<int> weekGiftPackIds = new();

        /// <summary>
        /// Filled only for gifts with activityId &gt; 0 and rebuilt by Init after loading.
        /// </summary>
        [BsonIgnore]
        public Dictionary<long, long> giftId2ActivityId = new();

        /// <summary>
        /// Reverse of giftId2ActivityId; an activity's set stays in the dictionary even after its
        /// last gift is removed.
        /// </summary>
        [BsonIgnore]
        public Dictionary<long, HashSet<long>> activityId2GiftIds = new();

        // 礼包weekGiftCfgID
        public int weekGiftCfgID;

        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public long lastStallTime;  // 上次开启摊位时间

        public int stallId;  // 摊位Id
        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public int dailyCreateStallGiftCount;
        public bool receivedDailyReward;   //收到每日礼包奖励为true.用来跨天重置免费礼包参与人数

        /// <summary>
        /// Purchase time per config ID, written only for packs with ColdTime &gt; 0 and no group.
        /// </summary>
        public Dictionary<int, long> buyingTimes = new();  // 非atypCfgIDs无限时礼包冷却时间

        /// <summary>
        /// Purchase time per pack group, so one purchase starts the cooldown for every pack in that
        /// group.
        /// </summary>
        public Dictionary<int, long> groupBuyingTimes = new();  // 有组id的礼包冷却时间

        public bool stallCycle;

        public int dailyDeathSoldierCount;

        public long lastSoldierPackTime;

        public bool dailyPushFreeSoldierPack;

        public int dailyPackSelectedHeroID;

        public int shipPackCfgID;// 跨服船礼包的cfgID
        public long triggerShipGiftTime;// 触发跨服船的时间
        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public Dictionary<int, long> recommendGiftTriggerTimes = new();

        public int biPredPayPrice;
        public long lastUpdateBiPayPriceTs;
        

        #region 客户端计算相关字段

        /// <summary>
        /// 上周战局贡献的捐赠次数
        /// </summary>
        public int weekDonateCount;

        /// <summary>
        /// Static, so it is shared by every GiftData instance; it records which player
        /// sClientRecordBuyCounts belongs to.
        /// </summary>
        public static long sLastPlayerID;
        /// <summary>
        /// Keyed by gift ID, not config ID; GetGiftPurchaseNum adds these counts to the server's
        /// purchaseNum.
        /// </summary>
        public static Dictionary<long, int> sClientRecordBuyCounts = new();

        #endregion

        /// <summary>
        /// Must run after loading and before group or activity lookups, because the indexes are not
        /// persisted; if two gifts share a group, the one enumerated last wins.
        /// </summary>
        public void Init() 
        {
            foreach (var giftInfo in gifts.Values)
            {
                AddActivityInfo(giftInfo);
                var cfg = CPack.I(giftInfo.cfgID);
                if (cfg != null && cfg.Group > 0) 
                {
                    groupGiftIds[cfg.Group] = giftInfo.ID;
                }
            }
        }

        /// <summary>
        /// Creates the activity's set on first use; gifts with activityId of 0 or below are not
        /// indexed.
        /// </summary>
        void AddActivityInfo(GiftInfo giftInfo)
        {
            if (giftInfo.activityId > 0)
            {
                giftId2ActivityId[giftInfo.ID] = giftInfo.activityId;
                if (!activityId2GiftIds.TryGetValue(giftInfo.activityId, out var giftIds))
                {
                    giftIds = new();
                    activityId2GiftIds[giftInfo.activityId] = giftIds;
                }
                giftIds.Add(giftInfo.ID);
            }
        }

        /// <summary>
        /// Inverse of AddActivityInfo; gifts with no activity are ignored, and the activity's set
        /// is left in place even when empty.
        /// </summary>
        void RemoveActivityInfo(GiftInfo giftInfo)
        {
            if (giftInfo.activityId > 0)
            {
                giftId2ActivityId.Remove(giftInfo.ID);
                if (activityId2GiftIds.TryGetValue(giftInfo.activityId, out var giftIds))
                {
                    activityId2GiftIds[giftInfo.activityId].Remove(giftInfo.ID);
                }
            }
        }
        
        // 新增礼物
        public GiftInfo CreateNewGift(long id, int cfgID, long startTime, long endTime, long previewEndTime, out GiftInfo removeGiftInfo, long activityId = 0) 
        {
            // If the pack's group is already held, the old gift is dropped from gifts and handed
            // back through removeGiftInfo for the caller; e.g. group 5 held by gift 100, creating
            // gift 200 removes 100, sets groupGiftIds[5] = 200 and returns gift 100 (or null if
            // 100 is no longer in gifts).
            var info = new GiftInfo() { ID = id, startTime = startTime, endTime = endTime, cfgID = cfgID, previewEndTime = previewEndTime, activityId = activityId };

            removeGiftInfo = null;
            // A cfgID of 0 or below skips both the group handling and triggerGiftCfgIDs.
            if (cfgID > 0)
            {
                var cfg = CPack.I(cfgID);
                // A missing config gives group 0, so no eviction happens.
                var group = cfg?.Group ?? 0;
                if (group > 0)
                {
                    if (groupGiftIds.TryGetValue(group, out var oldID)) 
                    {
                        removeGiftInfo = gifts.GetValueOrDefault(oldID);
                        gifts.Remove(oldID);
                    }
                    groupGiftIds[group] = id;
                }
                triggerGiftCfgIDs.Add(cfgID);
            }

            AddActivityInfo(info);
            // Assigning by key replaces any existing gift with the same ID.
            gifts[info.ID] = info;
            return info;
        }

        public void RemoveDailyGifts() 
        {
            // Removal is deferred to a pooled set, because removing from gifts while enumerating
            // it would invalidate the enumerator; the using returns the set to the pool.
            using var temp = GameCommon.Pool.HashSetPool<long>.Get(out var outdatedList);
            foreach (var item in gifts)
            {
                // Goes through GetGiftCfgID, so a gift with cfgID 0 uses its own ID as the config
                // ID.
                CPackCfg packCfg = CPack.I(GetGiftCfgID(item.Key));
                if (packCfg != null && GiftConst.DailyTriggerPackTypes.Contains(packCfg.PackType))
                {
                    // Time-limited packs that are not bought with gems survive the daily reset.
                    if (packCfg.PackType == (int)alteria.PackType.TimeLimited && !packCfg.UseGem) continue;
                    outdatedList.Add(item.Key);
                }
            }
            foreach (var item in outdatedList)
            {
                RemoveGift(item);
            }
        }

        /// <summary>
        /// Returns false when the gift is absent; the group entry is cleared only if it still
        /// points at this gift, so a newer holder of the group is kept.
        /// </summary>
        public bool RemoveGift(long giftID) 
        {
            if (gifts.Remove(giftID, out var giftInfo))
            {
                RemoveActivityInfo(giftInfo);
                var group = CPack.I(giftInfo.cfgID)?.Group ?? 0;
                if (group > 0 && groupGiftIds.GetValueOrDefault(group) == giftID)
                {
                    groupGiftIds.Remove(group);
                }
                return true;
            }
            return false;
        }

        public IEnumerable<GiftInfo> EnumerateGiftInfos(int packType) 
        {
            // The method is a lazy iterator, so this time is read when enumeration starts, not
            // when the method is called; a packType of 0 matches every type.
            var now = GameTime.Time;
            foreach (var item in gifts.Values)
            {
                // A startTime or endTime of 0 or below means that side is open; the end is
                // exclusive, e.g. endTime 1000 at now 1000 is skipped.
                if (item.startTime > 0 && now < item.startTime) continue;
                if (item.endTime > 0 && now >= item.endTime) continue;
                GiftTaskExtraInfo taskInfo = item.extraInfo?.taskInfo;
                int cfgID = GetGiftCfgID(item.ID);
                // Gifts with task info are hidden once the received task count reaches the number
                // of PackFirstTask entries.
                if (taskInfo != null && taskInfo.receivedIds.Count() >= CConstCfg.Instance.PackFirstTask.Count) 
                {
                    continue;
                }
                if (cfgID != 0)
                {
                    var packCfg = CPack.I(cfgID);
                    if (packCfg == null || (packType != 0 && packCfg.PackType != packType)) continue;
                    // The purchase count includes client-recorded buys; the limit does not apply
                    // to exempt pack types or to gifts that carry task info.
                    if (packCfg.BuyCount > 0 && !GiftConst.IgnoreBuyLimitCountPackTypes.Contains(packCfg.PackType)
                        && GetGiftPurchaseNum(item.ID) >= packCfg.BuyCount && taskInfo == null)
                    {
                        continue;
                    }
                } 
                else 
                {
                    // Gifts without a config match only packType 0 or 10000, and their limit comes
                    // from the gift itself.
                    if (packType != 0 && packType != 10000) continue;
                    var buyCount = item.GetLimitBuyCount();
                    if (buyCount > 0 && GetGiftPurchaseNum(item.ID) >= buyCount && taskInfo == null) continue;
                }
                yield return item;
            }
        }

        /// <summary>
        /// 礼包购买生成礼包礼物结构
        /// 1.会存储购买的冷却时间
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cfgID"></param>
        /// <param name="beDonate"></param>
        public void ChangeGiftBuyInfo(long id, int cfgID, bool beDonate = false)
        {
            // A missing config is treated as pack type 10000, the same value the config-less
            // branch of EnumerateGiftInfos accepts.
            var packCfg = CPack.I(cfgID);
            var packType = packCfg?.PackType ?? 10000;
            // GemBuyItem purchases only bump mallItemDatas and return before cooldowns, purchase
            // sets or gift records are touched.
            if (packType == (int) alteria.PackType.GemBuyItem)
            {
                var mallItemCount = 1;
                AddMallItemNum(cfgID, mallItemCount);
                return;
            }
            // Donated purchases start no cooldown and, below, are not added to buyGiftCfgIDs.
            if (!beDonate && packCfg?.ColdTime > 0)
            {
                if (packCfg.Group > 0)
                {
                    groupBuyingTimes[packCfg.Group] = GameTime.Time;
                }
                else
                {
                    buyingTimes[cfgID] = GameTime.Time;
                }
            }
            
            if (!beDonate)
            {
                buyGiftCfgIDs.Add(cfgID);
            }

            // A repeat purchase increments the existing gift; otherwise a gift is created with
            // endTime -1, which EnumerateGiftInfos treats as no end.
            if (gifts.TryGetValue(id, out var giftInfo))
            {
                giftInfo.purchaseNum++;
            }
            else
            {
                giftInfo = new GiftInfo() { ID = id, purchaseNum = 1, cfgID = cfgID, startTime = GameTime.Time, endTime = -1 };
                gifts[id] = giftInfo;
            }

            switch (packType)
            {
                case (int)alteria.PackType.WeeklyCard:
                    {
                        // On a first purchase or after expiry, the end becomes UTC midnight of
                        // today plus Validity days minus 1 ms; e.g. Validity 7 bought on day D
                        // gives D 00:00 + 604,799,999 ms, the last millisecond of D+6.
                        var serverTime = GameTime.Time;
                        giftInfo.extraInfo ??= new GiftExtraInfo();
                        giftInfo.extraInfo.weeklyInfo ??= new GiftWeeklyCardExtraInfo();
                        var avg = CWeeklyCard.I(packCfg.ContentID)?.Validity ?? 0;
                        var avgTime = avg * 24 * 3600 * 1000L - 1;
                        if (serverTime >= giftInfo.extraInfo.weeklyInfo.endTime)
                        {
                            giftInfo.extraInfo.weeklyInfo.buyTime = serverTime;
                            // {this.mServerTime, x1 -> 当天开始时间, 加上 n * 3600 * 24 * 1000}
                            var utcNow = GameTime.GetUtcDateTime(serverTime);
                            utcNow = new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, 
                                0, 0, 0, DateTimeKind.Utc);
                            giftInfo.extraInfo.weeklyInfo.endTime = GameTime.GetUtcTimestamp(utcNow) + avgTime;
                            giftInfo.extraInfo.weeklyInfo.receivedDay = 0;
                            giftInfo.extraInfo.weeklyInfo.totalDay = avg;
                        }
                        else
                        {
                            // A renewal while the card is still active extends the end and the day
                            // total by the same amount, without resetting receivedDay.
                            giftInfo.extraInfo.weeklyInfo.endTime += avgTime;
                            giftInfo.extraInfo.weeklyInfo.totalDay += avg;
                        }
                    }
                    break;
                case (int)alteria.PackType.GrowthFund:
                    {
                        giftInfo.extraInfo ??= new GiftExtraInfo();
                        giftInfo.extraInfo.growthFoundInfo ??= new GiftGrowthFoundExtraInfo();
                    }
                    break;
                case (int)alteria.PackType.ChainGift:
                    {
                        // Counts purchases per config ID inside the gift's chain info; extraInfo
                        // and chainInfo must already exist, since they are not created here.
                        var purchaseNum = giftInfo.extraInfo.chainInfo.purchaseNums.GetValueOrDefault(cfgID, 0);
                        giftInfo.extraInfo.chainInfo.purchaseNums[cfgID] = purchaseNum + 1;
                    }
                    break;
            }
            // Own purchases of listed packs get empty task info, which EnumerateGiftInfos uses
            // both to hide finished task gifts and to skip the buy limit.
            if (!beDonate && CPack.Instance.NeedTriggerBuyTaskPackIds.Contains(cfgID)) 
            {
                giftInfo.extraInfo ??= new GiftExtraInfo();
                giftInfo.extraInfo.taskInfo ??= new GiftTaskExtraInfo();
            }
        }
        
        /// <summary>
        /// Stored cfgID wins when non-zero, or always for isArk gifts; otherwise, and for unknown
        /// gift IDs, the gift ID cast to int is used as the config ID.
        /// </summary>
        public int GetGiftCfgID(long giftID) 
        {
            if (gifts.TryGetValue(giftID, out var giftInfo))
            {
                if (giftInfo.cfgID != 0 || giftInfo.isArk) return giftInfo.cfgID;
            }
            return (int)giftID;
        }
        
        public int GetMallItemNum(int cfgID)
        {
            return mallItemDatas.GetValueOrDefault(cfgID, 0);
        }

        private void AddMallItemNum(int cfgID, int num = 1)
        {
            mallItemDatas[cfgID] = mallItemDatas.GetValueOrDefault(cfgID, 0) + num;
        }

        /// <summary>
        /// Server purchases plus client-recorded buys; e.g. purchaseNum 2 with 1 client record
        /// gives 3, and an unknown gift returns just the client record.
        /// </summary>
        public int GetGiftPurchaseNum(long giftID) 
        {
            int serverCount = sClientRecordBuyCounts.GetValueOrDefault(giftID, 0);
            if (gifts.TryGetValue(giftID, out var giftInfo))
            {
                return serverCount + giftInfo.purchaseNum;
            }
            return serverCount;
        }
        
        /// <summary>
        /// Clears the static counts only when the player changes, so repeated calls for the same
        /// player keep them.
        /// </summary>
        public static void SetPlayerID(long playerID) 
        {
            D.I?.InfoFormat("SetPlayerID: {0}, LastPlayerID: {1}", playerID, sLastPlayerID);
            if (sLastPlayerID == playerID) 
            {
                return;
            }
            sLastPlayerID = playerID;
            sClientRecordBuyCounts.Clear();
        }
        
        /// <summary>
        /// 1个giftID对应多个giftCfgID
        /// </summary>
        /// <param name="giftID">故意用giftID获取，而不是giftCfgID</param>
        /// <returns></returns>
        public static int GetClientRecordBuyCount(long giftID) 
        {
            return sClientRecordBuyCounts.GetValueOrDefault(giftID, 0);
        }

        public static void AddClientRecordBuyCount(long giftID, int count = 1) 
        {
            sClientRecordBuyCounts[giftID] = sClientRecordBuyCounts.GetValueOrDefault(giftID, 0) + count;
        }

        /// <summary>
        /// Decrements by one regardless of how many were added at once; the entry is removed at
        /// zero or below, and a missing entry is ignored.
        /// </summary>
        public static void RemoveClientRecordBuyCount(long giftID)
        {
            if (!sClientRecordBuyCounts.TryGetValue(giftID, out var recordCount))
            {
                return;
            }
            recordCount -= 1;
            if (recordCount <= 0)
            {
                sClientRecordBuyCounts.Remove(giftID);
            } 
            else
            {
                sClientRecordBuyCounts[giftID] = recordCount;
            }
        }
    }
}
