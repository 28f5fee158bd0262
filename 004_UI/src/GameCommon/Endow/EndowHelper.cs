/*
 * Builds and caches the item lists that preview what a reward pool from the CReward config
 * contains, and works out display chances for a pool's random rewards. CalcPreviewEndowItems fills
 * two static caches keyed by pool ID on first use. One is a summary cache. The other is a detail
 * cache, used only for pools that configure a preview item, and it holds their real entries.
 * Sub-gift entries recurse into their own pool and splice in that pool's summary list. The public
 * getters read these caches, and one of them merges duplicates by a combined type-and-ID key and
 * sorts by item Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;
using GameCommon.Random;
using GARBEZO;

namespace GameCommon.Endow
{
    public static class EndowHelper
    {
        public const int REWARD_ITEM_TYPE_ITEM = 1;
        public const int REWARD_ITEM_TYPE_BLUEPRINT = 2;
        private const int REWARD_ITEM_TYPE_SUB_GIFT = 3;
        /// <summary>
        /// Spacing between item types in GenNewID keys; keys stay distinct while item IDs lie in
        /// 0..9,999,999.
        /// </summary>
        public const int MAGIC_NUM = 10000000;
        
        /// <summary>
        /// A missing gid is logged by CheckGIDAvaliable and yields false.
        /// </summary>
        public static bool HavePreviewItem(int gid)
        {
            if (!CheckGIDAvaliable(gid))
            {
                return false;
            }

            return CReward.Instance.RewardInfos[gid].PreviewItem > 0;
        }
        
        /// <summary>
        /// 得到奖励的预览道具数据列表，已经合并了，其中包括直接配的道具奖励，和道具奖池里的道具奖励，加起来的多个道具会相加
        /// </summary>
        /// <param name="gids">奖池ID的列表</param>
        /// <param name="itemIDs">强制增加的道具ID列表</param>
        /// <param name="needMergeNum">重复项是否要合并num</param>
        public static IReadOnlyList<alteria.EndowItemData> GetPreviewEndowItemsAndMerge(IReadOnlyList<int> gids, IReadOnlyList<int> itemIDs, bool needMergeNum = false)
        {
            List<alteria.EndowItemData> itemList = new List<alteria.EndowItemData>();

            foreach (int gid in gids)
            {
                // Fills the cache on first use. An unknown gid stores nothing, so the lookup below
                // returns null and is skipped.
                if (!sPreviewEndowItems.ContainsKey(gid))
                {
                    CalcPreviewEndowItems(gid);
                }

                List<alteria.EndowItemData> list = sPreviewEndowItems.GetValueOrDefault(gid);
                if (list != null)
                {
                    itemList.AddRange(list);
                }
            }

            foreach (int itemID in itemIDs)
            {
                // Forced items are always treated as plain items with a count of 1.
                itemList.Add(new alteria.EndowItemData(){itemType = REWARD_ITEM_TYPE_ITEM, itemID = itemID, num = 1, previewNumStr = "x1"});
            }
            
            //进行道具的相同物品合并
            List<alteria.EndowItemData> combine = new List<alteria.EndowItemData>(itemList.Count);
            // Keyed by GenNewID: itemIdOrders holds the sort Order, and itemPathMap holds the
            // index of the first occurrence in combine.
            Dictionary<int, int> itemIdOrders = new Dictionary<int, int>();
            Dictionary<int, int> itemPathMap = new Dictionary<int, int>();
            foreach (alteria.EndowItemData eid in itemList)
            {
                //后面我们用整形 就不用字符串，这样方便很多，方法同后面几行
                int newID = GenNewID(eid.itemType, eid.itemID);
                if (!itemIdOrders.ContainsKey(newID))
                {
                    // Items with no config sort as Order 0.
                    int order = CItem.I(ItemUtils.GetItemCfgID(eid.itemID))?.Order ?? 0;
                    itemIdOrders[newID] = order;
                    itemPathMap[newID] = combine.Count;
                    if (needMergeNum)
                    {
                        var item = eid.clone();
                        // When merging, showNum starts at the first occurrence's num and later
                        // duplicates add theirs. For example, nums 2 and 3 end as showNum 5.
                        item.showNum = eid.num;
                        combine.Add(item);
                    }
                    else
                    {
                        // Without merging, later duplicates are dropped and the first entry object
                        // is kept as is.
                        combine.Add(eid);
                    }
                }
                else if (needMergeNum && combine[itemPathMap[newID]] != null)
                {
                    combine[itemPathMap[newID]].showNum += eid.num;
                }
            }

            // Sorts by descending Order. List.Sort is not stable, so items with equal Order may
            // change relative position.
            combine.Sort((a, b) =>
            {
                int aa = GenNewID(a.itemType, a.itemID), bb = GenNewID(b.itemType, b.itemID);
                return -itemIdOrders[aa].CompareTo(itemIdOrders[bb]);
            });
            
            return combine;
        }
        
        /// <summary>
        /// 得到图标列表
        /// </summary>
        public static IReadOnlyList<alteria.EndowItemData> GetPreviewEndowItems(this IReadOnlyList<int> gids)
        {
            // Plain concatenation, with no merging or sorting, unlike
            // GetPreviewEndowItemsAndMerge.
            List<alteria.EndowItemData> list = new List<alteria.EndowItemData>();

            foreach (int gid in gids)
            {
                if (!sPreviewEndowItems.ContainsKey(gid))
                {
                    CalcPreviewEndowItems(gid);
                }

                List<alteria.EndowItemData> idatas = sPreviewEndowItems.GetValueOrDefault(gid);
                if (idatas != null)
                {
                    list.AddRange(idatas);
                }
            }
            
            return list;
        }
        
        /// <summary>
        /// 得到单个奖池的预览信息列表
        /// </summary>
        /// <param name="showDetail">显示具体信息，里面含了随机奖池</param>
        public static IReadOnlyList<alteria.EndowItemData> GetPreviewEndowItems(int gid, bool showDetail = false)
        {
            // Pools with no preview item keep all their entries in the summary cache, so they take
            // the summary path even when showDetail is set.
            if (showDetail && HavePreviewItem(gid))
            {
                if (sPreviewDetailEndowItems.TryGetValue(gid, out var list))
                {
                    // An empty cached list falls through to CalcPreviewEndowItems. That method
                    // returns at once because the key exists, so the same empty list is returned.
                    if (list.Count > 0)
                    {
                        return list;
                    }
                }
            
                CalcPreviewEndowItems(gid, showDetail);

                return sPreviewDetailEndowItems.GetValueOrDefault(gid);
            }
            else
            {
                if (sPreviewEndowItems.TryGetValue(gid, out var list))
                {
                    if (list.Count > 0)
                    {
                        return list;
                    }
                }
            
                CalcPreviewEndowItems(gid, showDetail);

                return sPreviewEndowItems.GetValueOrDefault(gid);
            }
        }

        private static void CalcPreviewEndowItems(int gid, bool showDetail = false)
        {
            if (!CheckGIDAvaliable(gid))
            {
                return;
            }
            var info = CReward.Instance.RewardInfos[gid];
            int previewItem = info.PreviewItem;
            // The early-return check uses the detail cache only in the detail case. Otherwise a
            // filled summary cache counts as done.
            if (previewItem > 0 && showDetail)
            {
                if (sPreviewDetailEndowItems.ContainsKey(gid))
                {
                    return;
                }
            }
            else
            {
                if (sPreviewEndowItems.ContainsKey(gid))
                {
                    return;
                }
            }

            List<alteria.EndowItemData> list = new List<alteria.EndowItemData>();
            // Stored before the children are walked, so a sub-gift chain that leads back to this
            // gid finds the key and does not recurse again.
            sPreviewEndowItems[gid] = list;
            // With a preview item, the summary list holds only that item. The real entries go into
            // the detail list, whichever showDetail value was passed.
            if (previewItem > 0)
            {
                //带优先级的直接配置的略缩图
                var defaultedEndID = new alteria.EndowItemData()
                {
                    itemType = REWARD_ITEM_TYPE_ITEM,
                    itemID = previewItem,
                    num = 1,
                    previewNumStr = "x1",
                    previewRewardID = gid,
                };
                list.Add(defaultedEndID);
                sPreviewEndowItems[gid] = list;

                List<alteria.EndowItemData> detaillist = new List<alteria.EndowItemData>();
                sPreviewDetailEndowItems[gid] = detaillist;
                list = detaillist;
            }
            // Fixed IDs come first, then random IDs, and the preview keeps that order.
            List<int> randomIDlist = new List<int>(info.IDs);
            randomIDlist.AddRange(info.RandomIDs);
            foreach (int id in randomIDlist)
            {
                //随机奖池里的道具，一般是两档，显示最低和最高档
                CRewardCfg cr = CReward.I(id);
                if (cr.ItemType == REWARD_ITEM_TYPE_SUB_GIFT)
                {
                    if (!sPreviewEndowItems.ContainsKey(cr.ItemID))
                    {
                        // Sub-gifts splice in the child pool's summary list. If the child has its
                        // own preview item, only that single item is added here.
                        CalcPreviewEndowItems(cr.ItemID, showDetail);
                    }

                    List<alteria.EndowItemData> idatas = sPreviewEndowItems.GetValueOrDefault(cr.ItemID);
                    if (idatas != null)
                    {
                        list.AddRange(idatas);
                    }
                }
                else
                {
                    var itemData = new alteria.EndowItemData()
                    {
                        itemType = cr.ItemType,
                        itemID = cr.ItemID,
                        num = cr.NumList[0],
                    };
                    if (cr.ShowPreviewChance)
                    {
                        itemData.previewNumStr = "Text_Reward_Preview_Chance";
                    }
                    else
                    {
                        var nums = cr.NumList;
                        // N0 adds group separators under the current culture. For example, NumList
                        // [1000] gives "x1,000" and [5, 10] gives "x5~10". Entries past the second
                        // are ignored.
                        itemData.previewNumStr = nums.Count == 1 ? $"x{nums[0]:N0}" : $"x{nums[0]:N0}~{nums[1]:N0}";
                    }
                    list.Add(itemData);
                }
            }
        }

        /// <summary>
        /// Summary previews per pool ID. For pools with a preview item, the list contains just that
        /// item.
        /// </summary>
        private static Dictionary<int, List<alteria.EndowItemData>> sPreviewEndowItems = new Dictionary<int, List<alteria.EndowItemData>>();
        /// <summary>
        /// Full entry lists, only for pools that configure a preview item.
        /// </summary>
        private static Dictionary<int, List<alteria.EndowItemData>> sPreviewDetailEndowItems = new Dictionary<int, List<alteria.EndowItemData>>();

        /// <summary>
        /// Entries are (item ID, first count, percent text).
        /// </summary>
        private static Dictionary<int, List<(int, int, string)>> sRewardProbs = new Dictionary<int, List<(int, int, string)>>();
        /// <summary>
        /// 一个奖池表里随机奖励的概率
        /// </summary>
        public static IReadOnlyList<(int, int, string)> GetEndowRewardProbs(int gid)
        {
            if (!CheckGIDAvaliable(gid))
            {
                return null;
            }

            if (!sRewardProbs.TryGetValue(gid, out var list))
            {
                // Assumes Weights has at least as many entries as RandomIDs, since weights[i] is
                // indexed by the RandomIDs position.
                var rIDs = CReward.Instance.RewardInfos[gid].RandomIDs;
                var weights = CReward.Instance.RewardInfos[gid].Weights;

                if (rIDs.Count == 0)
                {
                    D.I?.ErrorFormat("GetEndowRewardProbs gid {0} randomIDs is empty!", gid);
                    return null;
                }

                // Example: weights 1 and 3 sum to 4, giving 1*100/4 = 25 and "25.00%", then
                // "75.00%". Rounding to two places means the texts may not add up to exactly 100%.
                int allWeight = weights.Sum();
                list = new List<(int, int, string)>(weights.Count);
                for (int i = 0, length = rIDs.Count; i < length; i++)
                {
                    var cr = CReward.I(rIDs[i]);
                    double p = Math.Round(1f * weights[i] * 100 / allWeight, 2);
                    list.Add((cr.ItemID, cr.NumList[0], $"{p:N2}%"));
                }
            }

            return list;
        }
        #region Common

        /// <summary>
        /// Type 1 maps to the bare item ID. Each higher type adds another 10,000,000.
        /// </summary>
        public static int GenNewID(int itemType, int itemID)
        {
            return (itemType - 1) * MAGIC_NUM + itemID;
        }
        
        public static bool CheckGIDAvaliable(int gid)
        {
            // Logs and returns false for unknown pools. Callers then return false or null, or skip
            // the pool.
            if (!CReward.Instance.RewardInfos.ContainsKey(gid))
            {
                D.I?.ErrorFormat("gid {0} is not existed", gid);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Passes max + 1 as the upper argument of RandomUtils.Range. For example, min 3 and max 5
        /// call Range(3, 6).
        /// </summary>
        public static int CalcRandomValue(int min, int max)
        {
            return RandomUtils.Range(min, max + 1);
        }
        #endregion
    }
}
