/*
 * Client-side model and request layer for the black market: identification counts, the item held
 * in each slot, a pending item awaiting a sell/replace decision, task progress, and the timed rank
 * schedule, all kept in the base class's Data. Request methods check local preconditions, return
 * an ErrorCode and send a message. Success means only that the message was sent. The matching
 * [MsgHandler] methods later write the server's results into Data and fire GameEvent events, most
 * also refreshing a red point. Price and addition helpers value a slot map using series and
 * minimum-star multipliers from config. A test region simulates rounds under three keep/replace
 * rules and exports them to CSV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Game.Extensions;
using Play;
using UI;
using GameCommon.Random;
using Red;
using UnityEngine;
using GARBEZO;

namespace Logic
{
    /// <summary>
    /// System_BlackMarket
    /// </summary>
    [Name("blackmarket")]
    public sealed class BlackMarketMeta : PlayerMetaBase<BlackMarketData>
    {
        /// <summary>
        /// Sentinel for "no configured item seen yet" when tracking the minimum star.
        /// GetTotalAdditionByInfos uses the literal -1 for the same purpose.
        /// </summary>
        private const int INVALID = -1;
        
        /// <summary>
        /// Held only in memory, not in Data. It changes through SetAutoIdentify, and
        /// CheckAutoIdentify can switch it off.
        /// </summary>
        private bool mIsAutoIdentify;
        public bool IsAutoIdentify => mIsAutoIdentify;
        
        /// <summary>
        /// Only stored and exposed here. SetDecisionType writes it without firing any event.
        /// </summary>
        private DecisionType mDecisionType;
        public DecisionType DecisionType => mDecisionType;

        public void SetAutoIdentify(bool isAutoIdentify)
        {
            mIsAutoIdentify = isAutoIdentify;
            // Fires StartAutoIdentify or StopAutoIdentify on every call, even when the value does
            // not change.
            GameEvent.EventMgr.I.FireEvent(isAutoIdentify
                ? GameEvent.TEventType.StartAutoIdentify
                : GameEvent.TEventType.StopAutoIdentify);
        }

        public void SetDecisionType(DecisionType decisionType)
        {
            mDecisionType = decisionType;
        }
        
        /// <summary>
        /// Without the FastReplaceGoods privilege, auto mode is switched off (firing
        /// StopAutoIdentify) and the expiry tip is shown. The tip shows whenever the privilege is
        /// missing, even if auto mode was already off. The return value is read after that, so it
        /// is always false without the privilege.
        /// </summary>
        public bool CheckAutoIdentify()
        {
            if (!GetMeta<PrivilegeMeta>().CheckPrivilege(PrivilegeType.FastReplaceGoods))
            {
                if (mIsAutoIdentify)
                {
                    SetAutoIdentify(false);
                }
                UI.UIHelper.PopTips("Text_BlackMarketAutoIdentifyTips_MonthCardOutOfDate");
            }
            
            return mIsAutoIdentify;
        }
        
        /// <summary>
        /// 是否开启黑市
        /// </summary>
        public bool IsBlackMarketOpen => Data.isBlackMarketOpen;
        
        /// <summary>
        /// 已鉴定的次数
        /// </summary>
        public int IdentifyCount => Data.identifyCount;
        
        /// <summary>
        /// 额外的鉴定次数
        /// </summary>
        public int ExtraCount => Data.extraCount;
        
        /// <summary>
        /// 黑市免费鉴定数量
        /// </summary>
        public int BlackMarketIdentificationNum => (int)GetMeta<NumericMeta>().NumericData.BlackMarketIdentificationNum;

        /// <summary>
        /// 剩余鉴定次数
        /// </summary>
        public int RemainIdentifyCount => BlackMarketIdentificationNum + ExtraCount + GiftPackExtraAuthenticateCount - IdentifyCount;

        /// <summary>
        /// 是否还可购买鉴定次数
        /// </summary>
        public bool HaveBuyIdentifyCount => ExtraCount < CConstCfg.Instance.BlackMarketIdentificationNumPrice.Count;
        
        /// <summary>
        /// 还未决策的藏品
        /// </summary>
        public BmItemInfo PendingBmItemInfo => Data.pendingBmItemInfo;
        
        /// <summary>
        /// 额外的鉴定次数（礼包的特权）
        /// </summary>
        public int GiftPackExtraAuthenticateCount => GetGiftPackExtraAuthenticateCount();
        
        /// <summary>
        /// 是否已领取周任务奖励
        /// </summary>
        public bool WeekRewardClaimed => Data.weekRewardClaimed;
        
        /// <summary>
        /// 完成的任务数量
        /// </summary>
        public int CompleteTaskCount => Data.taskDatas.Count(taskData =>
        {
            // A task counts as complete once it is claimable or already claimed. InProgress tasks
            // are not counted, so claiming a task does not lower this count.
            var state = taskData.state;
            return state == BmTaskState.CanClaim || state == BmTaskState.Claimed;
        });
        
        /// <summary>
        /// 任务组配置ID
        /// </summary>
        public int GroupCfgId => Data.groupCfgId;

        /// <summary>
        /// 任务组结束时间
        /// </summary>
        public long GroupEndTime => Data.groupEndTime;

        /// <summary>
        /// 限时排行配置ID
        /// </summary>
        public int RankCfgId => Data.rankCfgId;

        /// <summary>
        /// 限时排行结束时间
        /// </summary>
        public long RankEndTime => Data.rankEndTime;
        
        /// <summary>
        /// 上一个限时排行配置ID（用于计算下一个排行的开启时间）
        /// </summary>
        public int LastRankCfgId => Data.lastRankCfgId;

        /// <summary>
        /// The live slot map, keyed by the int value of BmItemType. Callers get a read-only view of
        /// the dictionary itself, not a snapshot.
        /// </summary>
        public IReadOnlyDictionary<int, BmItemInfo> BmItemInfos => Data.bmItemInfos;

        /// <summary>
        /// 额外的鉴定次数（礼包的特权）
        /// </summary>
        public int GetGiftPackExtraAuthenticateCount()
        {
            // The bonus applies only while a timed rank is running (the same test as
            // IsTimedRankOpen) and the rank's OpenPack gift has been bought. The amount is the
            // fixed BlackMarketTemporaryAuthenticate constant, so buying the pack three times
            // gives the same bonus as buying it once.
            if (Data.rankCfgId > 0 && GameTime.Time < Data.rankEndTime)
            {
                var giftMeta = GetMeta<GiftMeta>();
                var bmLeaderboardActCfg = CBlackMarketLeaderboardAct.I(Data.rankCfgId);
                if (giftMeta.GetGiftPurchaseNum(bmLeaderboardActCfg.OpenPack) <= 0)
                {
                    return 0;
                }
                return CConstCfg.Instance.BlackMarketTemporaryAuthenticate;
            }
            return 0;
        }

        /// <summary>
        /// 限时排行是否开启
        /// </summary>
        public bool IsTimedRankOpen()
        {
            // Open only when a rank config is assigned (id > 0) and the current game time is
            // before its end time.
            return Data.rankCfgId > 0 && GameTime.Time < Data.rankEndTime;
        }

        /// <summary>
        ///  获取下一个限时排行的开始时间
        /// </summary>
        public long GetNextRankStartTime()
        {
            var now = GameCommon.GameTime.Time;
            // Returns 0 while a rank is still running. The start time is only computed after the
            // current rank has ended.
            if (Data.rankEndTime > now)
            {
                return 0;
            }
            var sortedIds = CBlackMarketLeaderboardAct.Instance.SortedItemIds;
            CBlackMarketLeaderboardActCfg bmLeaderboardActCfg;
            // With no previous rank recorded, the schedule starts from the first config in sorted
            // order.
            if (Data.lastRankCfgId == 0)
            {
                bmLeaderboardActCfg = CBlackMarketLeaderboardAct.I(sortedIds[0]);
                return this.GetMeta<TimeCycleMeta>().GetNextFireStartTime(bmLeaderboardActCfg.RankOpenTime);
            }
            
            // A previous rank id missing from the sorted list gives 0. Otherwise the next id
            // follows it and wraps around: with ids [a, b, c] and last c, index 3 wraps to 0, so
            // a's RankOpenTime is passed to TimeCycleMeta.
            var curIndex = sortedIds.IndexOf(Data.lastRankCfgId);
            if (curIndex == -1)
            {
                return 0;
            }
            var nextIndex = curIndex + 1;
            if (nextIndex >= sortedIds.Count)
            {
                nextIndex = 0;
            }
            bmLeaderboardActCfg = CBlackMarketLeaderboardAct.I(sortedIds[nextIndex]);
            return this.GetMeta<TimeCycleMeta>().GetNextFireStartTime(bmLeaderboardActCfg.RankOpenTime);
        }

        /// <summary>
        /// 任务数据列表
        /// </summary>
        public IReadOnlyList<BmTaskData> TaskDatas => Data.taskDatas;

        /// <summary>
        /// The task list is sorted once after load so TaskDatas is in display order immediately.
        /// OnBmTaskUpdateDataNtf re-sorts after each update.
        /// </summary>
        public override void OnPostInit()
        {
            base.OnPostInit();
            Data.taskDatas.Sort(TaskDataComparer);
        }
        
        #region function

        /// <summary>
        /// 检查是否有足够的次数进行鉴定
        /// </summary>
        public bool CheckHaveRoundBoxCount()
        {
            // Compares the stock of item 14000 with the round's full allowance,
            // BlackMarketIdentificationNum + ExtraCount + GiftPackExtraAuthenticateCount. With 5
            // free, 2 bought and no gift bonus, 7 are required. IdentifyCount is not subtracted
            // here.
            return GetMeta<StorageMeta>().GetItemNum(14000) >= BlackMarketIdentificationNum + ExtraCount + GiftPackExtraAuthenticateCount;
        }

        /// <summary>
        /// 检测是否有未完成的任务
        /// </summary>
        public bool CheckHaveAnyNotFinishedTask()
        {
            // Only InProgress counts as unfinished. CanClaim and Claimed tasks both count as
            // finished.
            return Data.taskDatas.Any(taskData => taskData.state == BmTaskState.InProgress);
        }

        /// <summary>
        /// 检测是否有可领取的任务
        /// </summary>
        public bool CheckHaveAnyCanReceiveReward()
        {
            return Data.taskDatas.Any(taskData => taskData.state == BmTaskState.CanClaim);
        }

        /// <summary>
        /// 获取一个 BmTaskData，先试图获取本地已有的，不存在则试图创建，
        /// 但创建期间数据来源于配置表，isRefresh 也为 false, state 为 InProgress
        /// 创建的数据待服务器同步到本地会被自然替换掉
        /// </summary>
        public BmTaskData GetOrCreateTaskData(int taskCfgID)
        {
            // The lookup runs first, and AddTaskData runs only for an id with no local data.
            // Repeated calls for the same id therefore reuse the entry created by the first call.
            return Data.GetTaskData(taskCfgID) ?? Data.AddTaskData(taskCfgID);
        }
        
        /// <summary>
        /// 获取当前柜位藏品的信息
        /// </summary>
        public BmItemInfo GetBmItemInfo(BmItemType itemType)
        {
            // Casts the enum to its int value, so both overloads address the same key in
            // Data.bmItemInfos.
            return GetBmItemInfo((int) itemType);
        }

        /// <summary>
        /// 获取当前柜位藏品的信息
        /// </summary>
        public BmItemInfo GetBmItemInfo(int itemType)
        {
            return Data.GetBmItemInfo(itemType);
        }
        
        /// <summary>
        /// 是否当前柜位为空
        /// </summary>
        public bool IsEmptyBmItemInfo(BmItemType itemType)
        {
            // A slot is empty when its item id is 0. CheckSuitByInfos, CheckGroupEmpty and
            // CheckCanSell use the same test.
            return GetBmItemInfo(itemType).id == 0;
        }

        /// <summary>
        /// 是否当前柜位为空
        /// </summary>
        public bool IsEmptyBmItemInfo(int itemType)
        {
            return GetBmItemInfo(itemType).id == 0;
        }
        
        /// <summary>
        /// 设置当前柜位藏品的信息
        /// </summary>
        public void SetBmItemInfo(BmItemInfo info)
        {
            // Callers are the identify ack (when the slot is empty), the Replace operation and the
            // item-group notify. The slot is chosen inside Data.SetBmItemInfo.
            Data.SetBmItemInfo(info);
        }

        /// <summary>
        /// 重置单轮鉴定
        /// </summary>
        public void ResetRound()
        {
            // Clears the per-round counters, the pending item and every slot. Tasks, the week flag
            // and rank info are untouched. OnSellItemGroupAck reads the slots before calling this,
            // because afterwards they are gone.
            Data.identifyCount = 0;
            Data.extraCount = 0;
            Data.pendingBmItemInfo = null;
            Data.bmItemInfos.Clear();
        }
        
        /// <summary>
        /// 是否成套
        /// </summary>
        public bool CheckSuit()
        {
            return CheckSuitByInfos(Data.bmItemInfos);
        }

        /// <summary>
        /// 根据传入的藏品信息，是否成套
        /// </summary>
        public bool CheckSuitByInfos(Dictionary<int, BmItemInfo> bmItemInfos)
        {
            // A set is complete when every BmItemType value has an entry with a non-zero id. Keys
            // outside the enum are ignored, and an empty dictionary is never complete as long as
            // the enum has values.
            return Enum.GetValues(typeof(BmItemType)).Cast<int>().All(enumValue =>
            {
                return bmItemInfos.TryGetValue(enumValue, out var bmItemInfo) && bmItemInfo.id != 0;
            });
        }
        
        /// <summary>
        /// 是否当前组合为空
        /// </summary>
        public bool CheckGroupEmpty()
        {
            // True only when every slot type has id 0. CheckCanSell is the exact negation: true
            // when any slot is filled.
            return Enum.GetValues(typeof(BmItemType)).Cast<BmItemType>().All(enumValue => GetBmItemInfo(enumValue).id == 0);
        }
        
        /// <summary>
        /// 是否可以卖出
        /// </summary>
        public bool CheckCanSell()
        {
            return Enum.GetValues(typeof(BmItemType)).Cast<BmItemType>().Any(enumValue => GetBmItemInfo(enumValue).id != 0);
        }
        
        /// <summary>
        /// 多个藏品的总价
        /// </summary>
        public long GetTotalPrice()
        {
            return GetTotalPriceByInfos(Data.bmItemInfos);
        }

        /// <summary>
        /// 获得系列套装的表现
        /// </summary>
        public Dictionary<int, List<(int ItemId, int Star)>> GetSeriesDict(Dictionary<int, BmItemInfo> bmItemInfos)
        {
            // Groups items by their config's Series. Ids without config are skipped. Each list
            // keeps the dictionary's iteration order as (item id, star) pairs.
            var seriesDict = new Dictionary<int, List<(int ItemId, int Star)>>();
            foreach (var bmItemInfo in bmItemInfos.Values)
            {
                var cfg = CBlackMarketItem.I(bmItemInfo.id);
                if (cfg != null)
                {
                    if (!seriesDict.ContainsKey(cfg.Series))
                    {
                        seriesDict[cfg.Series] = new List<(int ItemId, int Star)>();
                    }
                    seriesDict[cfg.Series].Add((bmItemInfo.id, cfg.Star));
                }
            }
            return seriesDict;
        }
        
        
        /// <summary>
        /// 根据传入的藏品信息，多个藏品的总价
        /// </summary>
        public long GetTotalPriceByInfos(Dictionary<int, BmItemInfo> bmItemInfos)
        {
            long totalPrice = 0;
            // An incomplete set is worth 0. The multipliers below only apply to a full set.
            if (!CheckSuitByInfos(bmItemInfos))
            {
                return totalPrice;
            }
            int minStar = INVALID;
            var seriesDict = new Dictionary<int, List<(int ItemId, int Star)>>();
            foreach (var bmItemInfo in bmItemInfos.Values)
            {
                // Raw prices are summed for every entry, including ids without config. Those ids
                // are left out of the star and series tracking.
                totalPrice += bmItemInfo.price;
                var cfg = CBlackMarketItem.I(bmItemInfo.id);
                if (cfg != null)
                {
                    if (minStar == INVALID || cfg.Star < minStar)
                    {
                        minStar = cfg.Star;
                    }
                    if (!seriesDict.ContainsKey(cfg.Series))
                    {
                        seriesDict[cfg.Series] = new List<(int ItemId, int Star)>();
                    }
                    seriesDict[cfg.Series].Add((bmItemInfo.id, cfg.Star));
                }
            }

            // Each series applies its Gain at index count-1, so a series holding 3 items uses
            // Gain[2]. A count past the end of Gain, or a series without config, applies nothing.
            // Series multipliers are applied one after another, each with integer division.
            foreach (var seriesKv in seriesDict)
            {
                var seriesWelfareCfg = CBlackMarketSeriesWelfare.I(seriesKv.Key);
                if (seriesWelfareCfg != null)
                {
                    int seriesCount = seriesKv.Value.Count - 1;
                    if (seriesCount >= 0 && seriesCount < seriesWelfareCfg.Gain.Count)
                    {
                        var gain = seriesWelfareCfg.Gain[seriesCount];
                        // Gain is in ten-thousandths, with long arithmetic truncating each time.
                        // For example, prices summing to 1500, with three items in one series
                        // whose Gain[2] is 12000, give 1500 * 12000 / 10000 = 1800.
                        totalPrice = totalPrice * gain / 10000;
                    }
                }
            }

            if (minStar != INVALID)
            {
                // The lowest star among configured items indexes BlackMarketStarWelfare directly.
                // Continuing the example, minStar 2 with entry 11000 turns 1800 into 1800 * 11000
                // / 10000 = 1980. A star outside the list leaves the price unchanged.
                if (minStar >= 0 && minStar < CConstCfg.Instance.BlackMarketStarWelfare.Count)
                {
                    var gain = CConstCfg.Instance.BlackMarketStarWelfare[minStar];
                    totalPrice = totalPrice * gain / 10000;
                }
            }
            return totalPrice;
        }

        /// <summary>
        /// 多个藏品的总加成
        /// </summary>
        public List<(AdditionType Type, int AdditionKey, float AdditionVal)> GetTotalAddition()
        {
            return GetTotalAdditionByInfos(Data.bmItemInfos);
        }
        
        /// <summary>
        /// 根据传入的藏品信息，多个藏品的总加成
        /// </summary>
        public List<(AdditionType Type, int AdditionKey, float AdditionVal)> GetTotalAdditionByInfos(Dictionary<int, BmItemInfo> bmItemInfos)
        {
            // Uses the same grouping as GetTotalPriceByInfos, but it ignores prices and does not
            // require a complete set. The multipliers are reported as float ratios, so a gain of
            // 12000 becomes 1.2.
            List<(AdditionType Type, int AdditionKey, float AdditionVal)> result = new List<(AdditionType Type, int AdditionKey, float AdditionVal)>();
            int minStar = -1;
            var seriesDict = new Dictionary<int, List<(int ItemId, int Star)>>();
            foreach (var bmItemInfo in bmItemInfos.Values)
            {
                var cfg = CBlackMarketItem.I(bmItemInfo.id);
                if (cfg != null)
                {
                    if (minStar == -1 || cfg.Star < minStar)
                    {
                        minStar = cfg.Star;
                    }
                    if (!seriesDict.ContainsKey(cfg.Series))
                    {
                        seriesDict[cfg.Series] = new List<(int ItemId, int Star)>();
                    }
                    seriesDict[cfg.Series].Add((bmItemInfo.id, cfg.Star));
                }
            }

            foreach (var seriesKv in seriesDict)
            {
                float seriesAddition = 1;
                var seriesWelfareCfg = CBlackMarketSeriesWelfare.I(seriesKv.Key);
                if (seriesWelfareCfg != null)
                {
                    int seriesCount = seriesKv.Value.Count - 1;
                    if (seriesCount >= 0 && seriesCount < seriesWelfareCfg.Gain.Count)
                    {
                        var gain = seriesWelfareCfg.Gain[seriesCount];
                        seriesAddition = seriesAddition * gain / 10000;
                    }
                }

                // Only ratios above 1 are reported. A gain of exactly 10000, a count past the Gain
                // list, or a missing config adds nothing. The key packs series and count: series 7
                // holding 3 items gives 73.
                if (seriesAddition > 1)
                {
                    /* (AdditionType, (系列id * 10 + 数量), 百分比) */
                    result.Add((AdditionType.Series, seriesKv.Key * 10 + seriesKv.Value.Count, seriesAddition));
                }
            }

            if (minStar != -1)
            {
                float starAddition = 1;
                if (minStar >= 0 && minStar < CConstCfg.Instance.BlackMarketStarWelfare.Count)
                {
                    var gain = CConstCfg.Instance.BlackMarketStarWelfare[minStar];
                    starAddition = starAddition * gain / 10000;
                }

                // The star entry uses the raw minimum star as its key and appears only when that
                // star's welfare gain exceeds 10000.
                if (starAddition > 1)
                {
                    /* (AdditionType, 星数, 百分比) */
                    result.Add((AdditionType.MinStar, minStar, starAddition));
                }
            }
            return result;
        }

        #endregion function
        
        #region 协议代码

        /// <summary>
        /// 开启花鸟市场
        /// </summary>
        public ErrorCode OpenBlackMarket()
        {
            // Checks run in order: already open, then feature unlocked. The open flag is set only
            // when OnOpenBlackMarketAck reports success, not here.
            if (Data.isBlackMarketOpen)
            {
                return ErrCode.ErrCodeBlackMarketOpened;
            }
            
            var bSuccess = GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.BlackMarket);
            if (!bSuccess)
            {
                return ErrCode.ErrCodeBlackMarketNotUnlock;
            }
            
            var req = new OpenBlackMarketReq();
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 鉴定一次
        /// </summary>
        public ErrorCode IdentifyItem()
        {
            // Checks run in order: a remaining count above 0, enough of item 1001 to cover
            // BlackMarketIdentificationPrice, then at least one of item 14000. The first failing
            // ErrorCode (tested with !) is returned unchanged, and nothing is sent.
            if (RemainIdentifyCount <= 0)
            {
                return ErrCode.ErrCodeBlackMarketIdentifyCountNotEnough;
            }

            ItemObtainIgnoreData ignoreData = new ItemObtainIgnoreData()
            {
                functionType = FunctionType.BlackMarket
            };

            // 检查鉴定票是否足够
            ErrorCode errorCode = GetMeta<StorageMeta>().CheckItemEnough(1001, CConstCfg.Instance.BlackMarketIdentificationPrice, itemObtainIgnoreData: ignoreData);
            if (!errorCode)
            {
                return errorCode;
            }
            
            // 检查神秘符石数量是否足够
            errorCode = GetMeta<StorageMeta>().CheckItemEnough(14000, 1, itemObtainIgnoreData: ignoreData);
            if (!errorCode)
            {
                return errorCode;
            }
            
            // The request carries no fields. The identified item and the new count come back in
            // IdentifyItemAck.
            BlackMarketMeta self = this;
            IdentifyItemReq req = new IdentifyItemReq
            {
                
            };
            self.SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 购买/替换鉴定
        /// </summary>
        public ErrorCode OperateItem(OperateType operateType)
        {
            // No local validation. What happens to the pending item is decided in OnOperateItemAck
            // from the operateType echoed in the ack.
            var req = new OperateItemReq
            {
                operateType = operateType
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 计算购买鉴定次数的消费
        /// </summary>
        public int CalBuyIdentifyCountCost(int count)
        {
            var cost = 0;
            // Sums the price list from index ExtraCount for count entries, clamped to the list
            // length. With prices [10, 20, 40] and ExtraCount 1, count 2 costs 20 + 40 = 60, and
            // count 5 also costs 60. A count of 0 or less costs 0.
            for (int i = ExtraCount, max = Mathf.Min(ExtraCount + count, CConstCfg.Instance.BlackMarketIdentificationNumPrice.Count); i < max; i++)
            {
                cost += CConstCfg.Instance.BlackMarketIdentificationNumPrice[i];
            }

            return cost;
        }
        
        /// <summary>
        /// 实际购买鉴定次数
        /// </summary>
        public ErrorCode BuyIdentifyCount(int count)
        {
            // Two limits apply: no purchases left at all, then count exceeding what is left. With
            // 3 prices and ExtraCount 1, only 2 more can be bought, so count 3 returns Invalid.
            // The cost is then checked against item 1002.
            if (!HaveBuyIdentifyCount)
            {
                return ErrCode.ErrCodeBlackMarketBuyIdentifyCountMax;
            }
            if (CConstCfg.Instance.BlackMarketIdentificationNumPrice.Count - ExtraCount < count)
            {
                return ErrCode.ErrCodeBlackMarketBuyIdentifyCountInvalid;
            }

            var costCount = CalBuyIdentifyCountCost(count);

            ItemObtainIgnoreData ignoreData = new ItemObtainIgnoreData()
            {
                functionType = FunctionType.BlackMarket,
            };
            
            var errCode = GetMeta<StorageMeta>().CheckItemEnough(1002, costCount, itemObtainIgnoreData: ignoreData);
            if (!errCode)
            {
                return errCode;
            }

            var req = new BuyIdentifyCountReq()
            {
                count = count
            };
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 一键出售
        /// </summary>
        public ErrorCode SellItemGroup()
        {
            // Only an all-empty group is refused. A partial group may be sold, and the ack handles
            // full and partial groups differently.
            if (CheckGroupEmpty())
            {
                return ErrCode.ErrCodeBlackMarketGroupEmpty;
            }
            
            SendGameMsg(new SellItemGroupReq());
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 领取任务奖励
        /// </summary>
        public ErrorCode ClaimTaskReward(int taskCfgID)
        {
            // Requires both a config entry and local task data. Claimed and InProgress each return
            // their own error, so only other states, such as CanClaim, send the claim.
            if (CBlackMarketTask.I(taskCfgID) == null)
            {
                return ErrCode.ErrCodeBmTaskTaskDataNotFound;
            }

            var taskData = Data.GetTaskData(taskCfgID);
            if (taskData == null)
            {
                return ErrCode.ErrCodeBmTaskTaskDataNotFound;
            }

            if (taskData.state == BmTaskState.Claimed)
            {
                return ErrCode.ErrCodeBlackMarketTaskStateInvalid;
            }
            
            if (taskData.state == BmTaskState.InProgress)
            {
                return ErrCode.ErrCodeBmTaskTaskInProgress;
            }

            SendGameMsg(new BmTaskClaimReq()
            {
                taskCfgID = taskCfgID,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 检查是否可以领取周任务奖励
        /// </summary>
        public ErrorCode CheckCanClaimWeekTaskReward()
        {
            // The week config is looked up by the current group id. Checks run in order: config
            // present, not yet claimed, a required count above 0, then enough completed tasks. For
            // example, 4 completed out of 5 required returns NotFinished.
            var cfg = CBlackMarketWeekTask.I(Data.groupCfgId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeBmTaskWeekTaskCfgNotFound;
            }

            if (Data.weekRewardClaimed)
            {
                return ErrCode.ErrCodeBmTaskTaskAlreadyClaimed;
            }
            
            if (cfg.WeekTaskCount == 0)
            {
                return ErrCode.ErrCodeBmTaskWeekTaskRewardEmpty;
            }
            
            if (CompleteTaskCount < cfg.WeekTaskCount)
            {
                return ErrCode.ErrCodeBmTaskWeekTaskNotFinished;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 领取周任务奖励
        /// </summary>
        public ErrorCode ClaimWeekTaskReward()
        {
            // Reuses the check so that the UI query and the actual claim return the same codes.
            var err = CheckCanClaimWeekTaskReward();
            if (!err)
            {
                return err;
            }

            SendGameMsg(new BmTaskWeekClaimReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 已读当天限时任务红点，清掉当天限时任务红点
        /// </summary>
        public void ReadRedPoint()
        {
            // Marks both the day red point and the timed rank red point as read.
            RedPointManager.Instance.Read(RedPointType.BlackMarketDay);
            RedPointManager.Instance.Read(RedPointType.BlackMarketTimedRank);
        }
        #endregion
        
        #region message handler
        
        [MsgHandler(MsgScopeType.User)]
        private void OnOpenBlackMarketAck(OpenBlackMarketAck ack)
        {
            // A failed ack returns before any state change or event, so listeners see nothing on
            // failure. OnBmTaskClaimAck and OnBmTaskWeekClaimAck are different: they fire their
            // events either way.
            if ((ErrorCode) ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            Data.isBlackMarketOpen = true;
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OpenBlackMarket);
            
            /* 开启花鸟市场后，弹出开启的界面 */
            UIGetHeroData data = new UIGetHeroData()
            {
                HeroCfgID = CConstCfg.Instance.BlackMarketOpenRewardHero
            };
            WndMgr.Push<UIGetHeroShow>(data);
        }

        [MsgHandler(MsgScopeType.User)]
        private void OnIdentifyItemAck(IdentifyItemAck ack)
        {
            if ((ErrorCode) ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // A new item goes straight into its slot when that slot is empty. Otherwise it becomes
            // the pending item, replacing any earlier one, until OperateItem sells or swaps it.
            // The identify count always comes from the server's value.
            if (IsEmptyBmItemInfo(ack.itemInfo.bmItemType))
            {
                SetBmItemInfo(ack.itemInfo);
            }
            else
            {
                Data.pendingBmItemInfo = ack.itemInfo;
            }
            Data.identifyCount = ack.identifyCount;
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.IdentifyItem, ack.itemInfo);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarket);
        }

        [MsgHandler(MsgScopeType.User)]
        private void OnOperateItemAck(OperateItemAck ack)
        {
            if ((ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            switch (ack.operateType)
            {
                // Sell discards the pending item. The slot keeps its current item.
                case OperateType.Sell:
                    /* 卖出 */
                    Data.pendingBmItemInfo = null;
                    break;
                // Replace moves the pending item into its slot. With nothing pending, the slots
                // stay as they are, but the seal fly effect and OperateItem event below still
                // fire, as they do for any operate type.
                case OperateType.Replace:
                    /* 替换 */
                    if (Data.pendingBmItemInfo != null)
                    {
                        SetBmItemInfo(Data.pendingBmItemInfo);
                        Data.pendingBmItemInfo = null;
                    }

                    break;
            }

            UIResourceFly.FlyMysterySeal(1);

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OperateItem);
        }

        [MsgHandler(MsgScopeType.User)]
        private void OnBuyIdentifyCountAck(BuyIdentifyCountAck ack)
        {
            if ((ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // Takes the server's extra count as is, instead of adding the purchased count locally.
            Data.extraCount = ack.extraCount;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.BuyIdentifyCount);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarket);
        }
        
        [MsgHandler(MsgScopeType.User)]
        private void OnUpdateIdentifyCountNtf(UpdateIdentifyCountNtf ntf)
        {
            // This notify has no error code and is applied unconditionally.
            Data.identifyCount = ntf.identifyCount;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateIdentifyCount);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarket);
        }
        
        [MsgHandler(MsgScopeType.User)]
        private void OnSellItemGroupAck(SellItemGroupAck ack)
        {
            if ((ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // For a complete set, the slots are copied before ResetRound clears them, so the
            // SellItemGroup event receives what was sold. The copy is a new dictionary holding the
            // same BmItemInfo references.
            if (CheckSuit())
            {
                var bmItemInfosCopy = new Dictionary<int, BmItemInfo>(Data.bmItemInfos);
                ResetRound();
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.SellItemGroup, bmItemInfosCopy);
            }
            else
            {
                // For a partial set, filled slots are counted before the reset. Three filled slots
                // out of five give an exchange count of 3, which is passed to the event and the
                // fly effect.
                var exchangeNum = Data.bmItemInfos.Values.Count(bmItemInfo => bmItemInfo.id != 0);
                ResetRound();
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.BmItemExchange, exchangeNum);
                UIResourceFly.FlyMysterySeal(exchangeNum);
            }
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarket);
        }
        
        [MsgHandler(MsgScopeType.User)]
        private void OnBmTaskUpdateDataNtf(BmTaskUpdateDataNtf ntf)
        {
            // A refresh clears Data before the incoming tasks are applied. Incoming tasks are
            // added or replaced by id and then re-sorted. BmTaskUpdateTasks fires only for
            // incremental updates with tasks, while BmTaskRefresh fires for every refresh, even
            // one with an empty list.
            if (ntf.isRefresh)
            {
                Data.Clear();
            }
            
            if (ntf.taskDatas.Count > 0)
            {
                foreach (var newTaskData in ntf.taskDatas)
                {
                    Data.AddOrReplaceTaskData(newTaskData);
                }
                
                Data.taskDatas.Sort(TaskDataComparer);
                if (!ntf.isRefresh)
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.BmTaskUpdateTasks);
                }
            }

            if (ntf.isRefresh)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.BmTaskRefresh);
            }
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarket);
        }
        
        [MsgHandler(MsgScopeType.User)]
        private void OnBmTaskClaimAck(BmTaskClaimAck ack)
        {
            // No local state changes. Listeners receive the task id and the raw error code and
            // handle success or failure themselves.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.BmTaskClaim, ack.taskCfgID, ack.errCode);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarketTaskReward);
        }
        
        [MsgHandler(MsgScopeType.User)]
        private void OnBmTaskWeekClaimAck(BmTaskWeekClaimAck ack)
        {
            // The week flag is set only on success, but the event and the red point refresh fire
            // either way.
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.weekRewardClaimed = true;
            }
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.BmTaskWeekClaim);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarketTaskReward);
        }
        
        [MsgHandler(MsgScopeType.User)]
        private void OnUpdateBmGroupAndRankInfoNtf(UpdateBmGroupAndRankInfoNtf ntf)
        {
            // All five fields are overwritten together. They feed IsTimedRankOpen,
            // GetGiftPackExtraAuthenticateCount, GetNextRankStartTime and
            // CheckCanClaimWeekTaskReward.
            Data.groupCfgId = ntf.groupCfgId;
            Data.groupEndTime = ntf.groupEndTime;
            Data.rankCfgId = ntf.rankCfgId;
            Data.rankEndTime = ntf.rankEndTime;
            Data.lastRankCfgId = ntf.lastRankCfgId;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateBmGroupAndRankInfo);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.BlackMarketTimedRank);
        }

        [MsgHandler(MsgScopeType.User)]
        private void OnUpdateBmItemGroupNtf(UpdateBmItemGroupNtf ntf)
        {
            // Each listed item is written through SetBmItemInfo. Slots not in the list keep their
            // current contents.
            foreach (var bmItemInfo in ntf.itemInfos)
            {
                SetBmItemInfo(bmItemInfo);
            }
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateBmItemGroup);
        }
        #endregion

        #region local function

        /// <summary>
        /// 和策划保持一致的排序规则。特意让逻辑层使用，方便读取玩家的数据。可查看导出表中的“Order”列。
        /// </summary>
        private static int TaskDataComparer(BmTaskData t1, BmTaskData t2)
        {
            // Sorts by state (enum order) first, then by the config's Order, then by config ID. A
            // task without config is logged, and the comparer returns 1 when t1 lacks config and
            // -1 when only t2 does, so a task without config is placed after one with config.
            var stateCompare = t1.state.CompareTo(t2.state);
            if (stateCompare != 0)
            {
                return stateCompare;
            }

            var cfg1 = CBlackMarketTask.I(t1.taskCfgID);
            if (cfg1 == null)
            {
                D.I?.ErrorFormat("BmTask taskCfgID {0} not found", t1.taskCfgID);
                return 1;
            }

            var cfg2 = CBlackMarketTask.I(t2.taskCfgID);
            if (cfg2 == null)
            {
                D.I?.ErrorFormat("BmTask taskCfgID {0} not found", t2.taskCfgID);
                return -1;
            }

            var sequenceCompare = cfg1.Order.CompareTo(cfg2.Order);
            if (sequenceCompare != 0)
            {
                return sequenceCompare;
            }

            return cfg1.ID.CompareTo(cfg2.ID);
        }
        
        /// <summary>
        /// 和策划保持一致的排序规则。特意让界面层使用，方便显性化排序。可查看导出表中的“显示顺序”列，名称就叫“显示顺序”。
        /// </summary>
        public static int TaskIDComparer(int taskCfgID1, int taskCfgID2)
        {
            // Works on config ids through the player's meta. GetOrCreateTaskData gives any id
            // without local data an entry during sorting, and the ordering then follows
            // TaskDataComparer exactly.
            var bmMeta = G.Player.GetMeta<BlackMarketMeta>();
            var task1 = bmMeta.GetOrCreateTaskData(taskCfgID1);
            var task2 = bmMeta.GetOrCreateTaskData(taskCfgID2);
            
            var stateCompare = task1.state.CompareTo(task2.state);
            if (stateCompare != 0)
            {
                return stateCompare;
            }

            var cfg1 = CBlackMarketTask.I(task1.taskCfgID);
            if (cfg1 == null)
            {
                D.I?.ErrorFormat("BmTask taskCfgID {0} not found", task1.taskCfgID);
                return 1;
            }

            var cfg2 = CBlackMarketTask.I(task2.taskCfgID);
            if (cfg2 == null)
            {
                D.I?.ErrorFormat("BmTask taskCfgID {0} not found", task2.taskCfgID);
                return -1;
            }

            var sequenceCompare = cfg1.Order.CompareTo(cfg2.Order);
            if (sequenceCompare != 0)
            {
                return sequenceCompare;
            }

            return cfg1.ID.CompareTo(cfg2.ID);
        }
        #endregion
        
        #region 测试鉴定逻辑
        /// 调整鉴定逻辑的时候使用
        public void BlackMarketTestIdentify(int round, int count, int decision, int targetSeries = 0)
        {
            // Writes to Application.dataPath/BlackMarketTestData, naming the file from round,
            // count, decision and a timestamp. Each round is an independent random simulation that
            // never touches Data.
            string fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
            string dirPath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "BlackMarketTestData");
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            string csvFilePath = System.IO.Path.Combine(dirPath, $"BlackMarket_{round}_{count}_{decision}_{fileName}.csv");
            string[] headers =
            {
                "BmItem1", "BmItem2", "BmItem3", "BmItem4", "BmItem5", "Series", "SeriesNum", "MinStar", "TotalPrice",
            };
            System.IO.StreamWriter sw = new System.IO.StreamWriter(csvFilePath);
            try
            {
                sw.WriteLine(string.Join(",", headers));
                var resultList = new List<Dictionary<string, string>>();
                // Decision 1, 2 or 3 picks the keep/replace rule. Any other value leaves
                // resultList empty, so the file holds only the header row.
                switch (decision)
                {
                    case 1:
                        for (int i = 0; i < round; i++)
                        {
                            var result = TestIdentify1(count);
                            resultList.Add(result);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < round; i++)
                        {
                            var result = TestIdentify2(count);
                            resultList.Add(result);
                        }
                        break;
                    case 3:
                        for (int i = 0; i < round; i++)
                        {
                            var result = TestIdentify3(count, targetSeries);
                            resultList.Add(result);
                        }
                        break;
                }

                
                foreach (var result in resultList)
                {
                    var dataList = new List<string>();
                    foreach (string header in headers)
                    {
                        // Columns missing from a result are written as empty fields, keeping every
                        // row aligned with the header.
                        dataList.Add(result.TryGetValue(header, out var str) ? str : string.Empty);
                    }
                    sw.WriteLine(string.Join(",", dataList));
                }

                D.I?.Info("数据已导出到 CSV 文件：" + csvFilePath);
            }
            finally
            {
                // Disposing in finally closes the file even if a simulation throws partway
                // through.
                sw?.Dispose();
            }
        }

        /// <summary>
        /// 最小费用最大化
        /// </summary>
        private Dictionary<string, string> TestIdentify1(int count)
        {
            // Draws count random items. The first item per slot is always kept. For a duplicate
            // slot, the new item is tried in place, and the largest series group size is compared
            // before and after. A smaller size reverts to the old item, an equal size keeps the
            // old item if it is pricier, and a larger size keeps the new one.
            var result = new Dictionary<string, string>();

            Dictionary<int, BmItemInfo> bmItemInfos = new Dictionary<int, BmItemInfo>();
            for (int i = 0; i < count; i++)
            {
                TestIdentifyItem(out BmItemInfo info);
                if (!bmItemInfos.TryAdd(info.bmItemType, info))
                {
                    // 字典中已存在该藏品类型
                    var oldInfo = bmItemInfos[info.bmItemType];
                    int maxCount = GetSeriesDict(bmItemInfos).Max(kv => kv.Value.Count);
                    bmItemInfos[info.bmItemType] = info; /* 替换再去检查系列数量是否变小 */
                    int newMaxCount = GetSeriesDict(bmItemInfos).Max(kv => kv.Value.Count);
                    /* 如果替换后的系列数量变小了，就不进行替换 */
                    if (newMaxCount < maxCount)
                    {
                        bmItemInfos[info.bmItemType] = oldInfo;
                    }
                    /* 系列数量相同 */
                    else if (newMaxCount == maxCount)
                    {
                        /* 如果旧藏品的价格更高，则不进行替换 */
                        if (oldInfo.price > info.price)
                        {
                            bmItemInfos[info.bmItemType] = oldInfo; 
                            continue;
                        }
                    }
                }
            }
            
            DealResult(result, bmItemInfos);
            
            return result;
        }

        /// <summary>
        /// 最小费用&成套最大化
        /// </summary>
        private Dictionary<string, string>  TestIdentify2(int count)
        {
            // Price decides first: a pricier new item always replaces, and a cheaper one never
            // does. On equal prices, the new item is kept unless the swap shrinks the largest
            // series group.
            var result = new Dictionary<string, string>();

            Dictionary<int, BmItemInfo> bmItemInfos = new Dictionary<int, BmItemInfo>();
            for (int i = 0; i < count; i++)
            {
                TestIdentifyItem(out BmItemInfo info);
                if (!bmItemInfos.TryAdd(info.bmItemType, info))
                {
                    // 字典中已存在该藏品类型
                    var oldInfo = bmItemInfos[info.bmItemType];
                    // 如果新藏品的价格更高，则尝试替换
                    if (info.price > oldInfo.price)
                    {
                        bmItemInfos[info.bmItemType] = info;
                    }
                    // 新旧藏品价格相同
                    else if (info.price == oldInfo.price)
                    {
                        int maxCount = GetSeriesDict(bmItemInfos).Max(kv => kv.Value.Count);
                        bmItemInfos[info.bmItemType] = info; /* 替换再去检查系列数量是否变小 */
                        /* 如果替换后的系列数量变小了，就不进行替换 */
                        if (GetSeriesDict(bmItemInfos).Max(kv => kv.Value.Count) < maxCount)
                        {
                            bmItemInfos[info.bmItemType] = oldInfo; 
                        }
                    }
                }
            }
            
            DealResult(result, bmItemInfos);
            
            return result;
        }

        /// <summary>
        /// 目标套系
        /// </summary>
        private Dictionary<string, string>  TestIdentify3(int count, int targetSeries)
        {
            // Items of targetSeries win. A new target item replaces a non-target item, or a target
            // item with a lower price. A new non-target item only replaces a non-target item with
            // a lower price. Both item ids are expected to have config entries here.
            var result = new Dictionary<string, string>();

            Dictionary<int, BmItemInfo> bmItemInfos = new Dictionary<int, BmItemInfo>();
            for (int i = 0; i < count; i++)
            {
                TestIdentifyItem(out BmItemInfo info);
                if (!bmItemInfos.TryAdd(info.bmItemType, info))
                {
                    // 字典中已存在该藏品类型
                    var oldInfo = bmItemInfos[info.bmItemType];
                    var oldItemId = oldInfo.id;
                    
                    var oldCfg = CBlackMarketItem.I(oldItemId);
                    // 如果新藏品属于目标系列
                    if (CBlackMarketItem.I(info.id).Series == targetSeries)
                    {
                        // 旧藏品不属于目标系列
                        if (oldCfg.Series != targetSeries)
                        {
                            bmItemInfos[info.bmItemType] = info;
                        }
                        else if (info.price > oldInfo.price)
                        {
                            bmItemInfos[info.bmItemType] = info;
                        }
                    }
                    // 新藏品不属于目标系列
                    else
                    {
                        // 旧藏品不属于目标系列，尝试替换
                        if (oldCfg.Series != targetSeries && info.price > oldInfo.price)
                        {
                            bmItemInfos[info.bmItemType] = info;
                        }
                    }
                }
            }
            
            DealResult(result, bmItemInfos);
            
            return result;
        }

        private void DealResult(Dictionary<string, string> result, Dictionary<int, BmItemInfo> bmItemInfos)
        {
            foreach (var info in bmItemInfos)
            {
                // Columns are named from the slot's int key, so only keys matching the header's
                // BmItem1–BmItem5 appear in the CSV.
                result[$"BmItem{info.Key}"] = info.Value.id.ToString();
            }
            foreach (var seriesKv in GetSeriesDict(bmItemInfos))
            {
                float seriesAddition = 1;
                var seriesWelfareCfg = CBlackMarketSeriesWelfare.I(seriesKv.Key);
                if (seriesWelfareCfg != null)
                {
                    int seriesCount = seriesKv.Value.Count - 1;
                    if (seriesCount >= 0 && seriesCount < seriesWelfareCfg.Gain.Count)
                    {
                        var gain = seriesWelfareCfg.Gain[seriesCount];
                        seriesAddition = seriesAddition * gain / 10000;
                    }
                }

                // When several series have a multiplier above 1, the last one in iteration order
                // overwrites the Series and SeriesNum columns.
                if (seriesAddition > 1)
                {
                    result["Series"] = seriesKv.Key.ToString();
                    result["SeriesNum"] = seriesKv.Value.Count.ToString();
                }
            }
            
            int minStar = INVALID;
            // MinStar is filled only for a complete set and stays -1 otherwise. For an incomplete
            // set, TotalPrice is 0, following GetTotalPriceByInfos.
            if (CheckSuitByInfos(bmItemInfos))
            {
                foreach (var bmItemInfo in bmItemInfos.Values)
                {
                    var cfg = CBlackMarketItem.I(bmItemInfo.id);
                    if (cfg != null)
                    {
                        if (minStar == INVALID || cfg.Star < minStar)
                        {
                            minStar = cfg.Star;
                        }
                    }
                }
            }
            result["MinStar"] = minStar.ToString();
            
            var totalPrice = GetTotalPriceByInfos(bmItemInfos);
            result["TotalPrice"] = totalPrice.ToString();
        }

        public void TestIdentifyItem(out BmItemInfo bmItemInfo)
        {
            var weightInfos = CBlackMarketItem.Instance.WeightInfos;
            // Picks an item id by weight from the item table. The slot type and star come from
            // that item's config.
            int itemID = RandomUtils.GetWeightRandom(weightInfos.Keys.ToList(), weightInfos.Values.ToList());
            bmItemInfo = new BmItemInfo()
            {
                id = itemID,
            };

            var blackMarketItemCfg = CBlackMarketItem.I(itemID);
            if (blackMarketItemCfg != null)
            {
                bmItemInfo.bmItemType = blackMarketItemCfg.Type;

                // The star selects a weighted price row. A ratio is then drawn between
                // PriceMin/10000 and PriceMax/10000 and rounded to
                // BlackMarketIdentificationAccuracy decimal places. With 8000 and 12000, a draw of
                // 1.0437 at 2 places becomes 1.04.
                if (CBlackMarketPrice.Instance.StarInfos.TryGetValue(blackMarketItemCfg.Star, out var starInfos) )
                {
                    var blackMarketPriceCfg = CBlackMarketPrice.I(RandomUtils.GetWeightRandom(
                        starInfos.Weights.Keys.ToList(),
                        starInfos.Weights.Values.ToList()));
                    if (blackMarketPriceCfg != null)
                    {
                        var price = Math.Round(RandomUtils.Range(
                                blackMarketPriceCfg.PriceMin / 10000f,
                                blackMarketPriceCfg.PriceMax / 10000f),
                            CConstCfg.Instance.BlackMarketIdentificationAccuracy);
                        // The ratio scales BlackMarketItemPrice and is truncated to int: 1.04 ×
                        // 1000 gives 1040. If the item or price config is missing, the type or
                        // price keeps its default value.
                        bmItemInfo.price = (int)(CConstCfg.Instance.BlackMarketItemPrice * price);
                    }
                }
            }
        }

        #endregion
    }
}
