/*
 * Helpers for shop trading: pricing a buyer's deal and counting special-event customers against
 * per-group caps. GetSpecialEventEffectiveCapacity uses GetSpecialEventCustomerGroupCounts to
 * tally existing special-event customers by group. It then counts the queued special-event entries
 * that are still within their queue life and whose group has room.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;

namespace GameCommon.Trade
{
    public static class TradeUtils
    {
        /// <summary>
        /// Only a Buyer customer with buy data yields a price. Every other case returns false with
        /// gold left at 0.
        /// </summary>
        public static bool TryGetDealGold(CustomerData customerData, int basicGold, 
            long sellPriceRatio, out long gold)
        {
            gold = 0;
            if (customerData == null)
            {
                return false;
            }
            
            if (customerData.type == CustomerType.Buyer)
            {
                var buyData = customerData.buyData;
                if (buyData == null)
                {
                    return false;
                }
                
                switch (buyData.opState)
                {
                    case TradeCostOpState.Discount:
                        // Base price times item count times the ratio, scaled by the configured
                        // discount factor; the cast converts the scaled result to long. The
                        // surcharge case below does the same with the increase factor.
                        gold = (long)(basicGold * buyData.itemNum * CConstCfg.Instance.SellDiscountPrice * sellPriceRatio);
                        break;
                    case TradeCostOpState.Surcharge:
                        gold = (long)(basicGold * buyData.itemNum * CConstCfg.Instance.SellIncreasePrice * sellPriceRatio);
                        break;
                    default:
                        // With no cost adjustment, basicGold 10, itemNum 3 and sellPriceRatio 2
                        // give 60.
                        gold = basicGold * buyData.itemNum * sellPriceRatio;
                        break;
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 特殊事件客户 过滤客户人数上限后的有效个数
        /// </summary>
        public static int GetSpecialEventEffectiveCapacity(IReadOnlyList<ShopSpecialEventEntry> specialEventEntries, IEnumerable<CustomerData> customerDatas)
        {
            // No entries means no capacity, and the customer list is not read.
            if (specialEventEntries.Count == 0)
            {
                return 0;
            }
            
            // 构建客户分组计数表
            using var _ = DictionaryPool<int, int>.Get(out var groupCounts);
            // Customer counts are taken once, and accepting an entry does not raise its group's
            // count. Several live entries of one group therefore all count while that group is
            // under its cap.
            GetSpecialEventCustomerGroupCounts(customerDatas, groupCounts);
            
            // 筛选出时间内的特殊事件数量，并且过滤掉人数限制的
            long timeNow = GameTime.Time;
            long specialEventQueueLife = CConstCfg.Instance.SpecialEventQueueLife;
            int result = 0;
            foreach (ShopSpecialEventEntry entry in specialEventEntries)
            {
                // An entry expires only after createTime plus the queue life; at exactly that
                // moment it still counts.
                if (timeNow > entry.createTime + specialEventQueueLife)
                {
                    continue;
                }
                
                CSpecialEventRefreshCfg cfg = CSpecialEventRefresh.I(entry.eventCfgID);
                if (cfg == null)
                {
                    continue;
                }
            
                int groupCount = groupCounts.GetValueOrDefault(cfg.GroupID, 0);
                int groupNumMax = CSpecialEventRefresh.Instance.GroupNumMaxLookup.GetValueOrDefault(cfg.GroupID, 0); // 获取分组允许出现上限
                // A group missing from the cap lookup gets 0, so its entries never count. Example:
                // with a cap of 2, two customers already in the group cause the entry to be
                // skipped, while one customer lets it count.
                if (groupCount >= groupNumMax)
                {
                    continue;
                }
                result += 1;
            }
            
            return result;
        }
        
        /// <summary>
        /// Adds to whatever groupCounts already holds and does not clear it first. Only customers
        /// created by a special event with a known config are counted.
        /// </summary>
        public static void GetSpecialEventCustomerGroupCounts(IEnumerable<CustomerData> customerDatas, Dictionary<int, int> groupCounts)
        {
            foreach (var customer in customerDatas)
            {
                if (customer.createSource != CustomerCreateSource.SpecialEvent)
                {
                    continue;
                }

                CSpecialEventRefreshCfg cfg = CSpecialEventRefresh.I(customer.specialEventCfgID);
                if (cfg == null)
                {
                    continue;
                }
                
                // 计数
                groupCounts[cfg.GroupID] = groupCounts.TryGetValue(cfg.GroupID, out var count) ? count + 1 : 1;
            }
        }
        
        /// <summary>
        /// Uses the same filter as above but counts a single group and needs no dictionary.
        /// </summary>
        public static int GetSpecialEventCustomerGroupCount(IEnumerable<CustomerData> customerDatas, int groupID)
        {
            int count = 0;
            foreach (var customer in customerDatas)
            {
                if (customer.createSource != CustomerCreateSource.SpecialEvent)
                {
                    continue;
                }

                CSpecialEventRefreshCfg cfg = CSpecialEventRefresh.I(customer.specialEventCfgID);
                if (cfg == null)
                {
                    continue;
                }
                
                if (cfg.GroupID == groupID)
                {
                    count++;
                }
            }
            
            return count;
        }
    }
}
