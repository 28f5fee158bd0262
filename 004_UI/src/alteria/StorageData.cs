/*
 * Keeps one storage's items keyed by instance id, plus three derived indexes that are not saved to
 * BSON: config id to sorted instance ids, config id to summed count, and the set of instance ids
 * above int.MaxValue. UpdateData rebuilds those indexes and the capacity total from items and
 * drops expired entries, so it has to run after items and maxCapacity are filled, as after Decode.
 * AddItem and ReduceItem then keep the indexes and capacity in step one change at a time, and the
 * queries read them. Limits differ by storageID, and storages in
 * StorageConst.HAVE_QUALITY_STORAGE_TYPES count per-quality instance ids.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;
using GameCommon.Const;

namespace alteria
{
public sealed class StorageData : IMessage
{
    /// <summary>
    /// Config id to the instance ids that hold it, kept sorted ascending; filled by UpdateData and
    /// AddItem and pruned by ReduceItem.
    /// </summary>
    [BsonIgnore]
    private Dictionary<int, List<long>> mCfgID2ItemIDs = new Dictionary<int, List<long>>();
    /// <summary>
    /// Config id to the summed itemNum of its instances; non-quality storages answer GetItemNum
    /// from it.
    /// </summary>
    [BsonIgnore]
    private Dictionary<int, int> mCfgIDCounts = new Dictionary<int, int>();
    /// <summary>
    /// Filled only by UpdateData; AddItem and ReduceItem do not touch it.
    /// </summary>
    [BsonIgnore]
    private HashSet<long> mUniqueIds = new HashSet<long>();

    [BsonIgnore]
    public Dictionary<int, int> CfgIDCounts => mCfgIDCounts;

    public long storageID { get; set; }
    /// <summary>
    /// Sum of itemNum over all items. It is BSON-ignored and recomputed by UpdateData, though it is
    /// also encoded and decoded as field 2.
    /// </summary>
    [BsonIgnore]
    public int capacity { get; set; }
    public int cfgID { get; set; }
    public int maxCapacity { get; set; }
    public Dictionary<long, ItemData> items { get; private set; } = new Dictionary<long, ItemData>();
        
    /// <summary>
    ///     这是一个警告：更新是有时序要求的，需要在一些数据更新完后（Capacity、boosters、items这些），在来调用该方法，否则引起bug
    ///     仓库数据初始化后调用,需要在收到数据之后才调用，用于清除过期道具
    /// </summary>
    public void UpdateData(long now , ref Dictionary<int,int> removeItems)
    {
        mCfgID2ItemIDs.Clear();
        mCfgIDCounts.Clear();
        mUniqueIds.Clear();
        capacity = 0;
        var needRemove = new HashSet<long>();
        // Ids above this limit count as unique: an id of 2147483648 goes into mUniqueIds, while
        // 100 does not.
        var uniquePointID = int.MaxValue;
        foreach (var item in items.Values)
        {
            // 如果已经临期了
            if (item.expireTime > 0 && item.expireTime < now)
            {
                // An expireTime of 0 or below means no expiry. Expired ids are only collected
                // here, because removing from items while enumerating its Values would throw.
                needRemove.Add(item.ID);
                continue;
            }

            // 如果是独特道具
            if(item.ID > uniquePointID)
            {
                mUniqueIds.Add(item.ID);
            }

            var itemID = item.cfgID;
            var itemNum = item.itemNum;
            // Expired items never reach the indexes or capacity, so the totals already match what
            // remains after the removal below.
            AddCfgIDItemID(itemID , item.ID);
            mCfgIDCounts[itemID] = mCfgIDCounts.GetValueOrDefault(itemID) + itemNum;
            capacity += itemNum; 
        }
        
        //执行临期道具移除
        foreach (var removeID in needRemove)
        {
            // removeItems accumulates per config id on top of what the caller passed in. For
            // example, two expired stacks of config 5 holding 3 and 4 add 7 to removeItems[5].
            if (items.Remove(removeID, out var item))
            {
                removeItems[item.cfgID] = removeItems.GetValueOrDefault(item.cfgID) + item.itemNum;
            }
        }
    }
    
    /// <summary>
    /// 校验是否能添加道具
    /// </summary>
    /// <param name="needOverflow">是否允许溢出</param>
    /// <returns></returns>
    public bool CheckCanAddItem(int itemCfgID, int num,bool needOverflow)
    {
        if (num <= 0) return false;
        if (needOverflow) return true;
        // A maxCapacity of -1 means no limit; GetLeftCapacity and IsFull use the same sentinel.
        // Zero or negative amounts were already rejected above, whatever needOverflow says.
        if (maxCapacity == -1) return true;
        bool checkResult;
        switch (storageID)
        {
            case 2:
                checkResult = true;
                break;
            case 3:
                checkResult = true;
                break;
            case 4:
                checkResult = true;
                break;
            case 6:
                checkResult = true;
                break;
            case 7:
                checkResult = true;
                break;
            default:
                // Only the total is checked and itemCfgID is ignored: with capacity 95 and
                // maxCapacity 100, adding 5 passes and adding 6 fails.
                checkResult = (capacity + num) <= maxCapacity;
                break;
        }
        return checkResult;
    }

    /// <summary>
    /// 获取剩余装载量
    /// </summary>
    /// <param name="itemCfgID">对应的配置道具ID</param>
    /// <returns></returns>
    public int GetLeftCapacity(int itemCfgID = 0)
    {
        // 未解锁 不显示 容量
        if (maxCapacity == -1)
        {
            return int.MaxValue;
        }
        
        switch (storageID)
        {
            //承载量 ： 道具所对应的默认品质三个共用一个承载量，这里也汇总了不同品质的道具基础数据
            case 2:
                // Storage 2 limits space per config id, not by the total. The result is
                // maxCapacity minus GetItemNum's count from White quality upward, floored at 0, so
                // 50 minus 20 held gives 30. With the default itemCfgID of 0, config 0 is the one
                // counted.
                var (itemLeftNum,_) = GetItemNum(itemCfgID, ItemQualityType.White);
                return System.Math.Max(maxCapacity - itemLeftNum, 0);
            //承载量 ： 一律为无限，不判断
            case 3:
                return int.MaxValue;
            case 4:
                return int.MaxValue;
            case 6:
                return int.MaxValue;
            // Storage 7 is not listed in this switch, so it takes this total-based formula;
            // maxCapacity 100 with capacity 120 gives 0, not -20.
            default:
                return System.Math.Max(maxCapacity - capacity, 0);
        }
    }

    public bool ChangeMaxCapacity(int maxNum)
    {
        // Always returns true and does not check current contents, so capacity may end above the
        // new maximum.
        maxCapacity = maxNum;
        return true;
    }

    public ItemData GetItemData(long itemID)
    {
        return items.GetValueOrDefault(itemID);
    }

    public ItemData GetItemDataByCfgID(int itemCfgID)
    {
        // 该接口数据不精确，应该使用GetItemNum
        if(!mCfgID2ItemIDs.TryGetValue(itemCfgID , out var ids) || ids == null || ids.Count <= 0)
        {
            return null;
        }
        // Returns the instance with the smallest id, because AddCfgIDItemID keeps each list
        // sorted, and carries only that one instance's count.
        return items.GetValueOrDefault(ids[0]);
    }

    public List<ItemData> GetItemDatasByCfgID(int itemCfgID)
    {
        // Returns null rather than an empty list. An entry in the result is null when an indexed
        // id is missing from items, as after Decode or Reset and before UpdateData runs.
        if(!mCfgID2ItemIDs.TryGetValue(itemCfgID , out var ids) || ids == null || ids.Count <= 0)
        {
            return null;
        }

        var results = new List<ItemData>();
        foreach (var id in ids)
        {
            results.Add(items.GetValueOrDefault(id));
        }

        return results;
    }

    public bool IsFull()
    {
        if (maxCapacity == -1) return false;
        // Full once capacity reaches the limit, whatever the storageID, unlike CheckCanAddItem,
        // which lets some storages through.
        return capacity >= maxCapacity;
    }

    public int AddItem(ItemData item)
    {
        var cfgID = item.cfgID;
        var itemID = item.ID;
        var addCount = item.itemNum;
        // Replaces any instance with the same ID and applies only the difference. If the old stack
        // held 10 and the new one holds 15, counts and capacity rise by 5 and 5 is returned, while
        // a smaller new count gives a negative return. No capacity limit is checked.
        if (items.TryGetValue(itemID, out var oldItem))
        {
            addCount -= oldItem.itemNum;
        }

        AddCfgIDItemID(cfgID, itemID);
        mCfgIDCounts[cfgID] = mCfgIDCounts.GetValueOrDefault(cfgID) + addCount;
        items[itemID] = item;
        capacity += addCount;
        return addCount;
    }

    /// <summary>
    /// item carries the new remaining count, not the amount to remove; an id not in items is
    /// ignored.
    /// </summary>
    public void ReduceItem(ItemData item)
    {
        var cfgID = item.cfgID;
        var itemID = item.ID;
        if (!items.TryGetValue(itemID, out var oldItem))
        {
            return;
        }

        var removeCount = oldItem.itemNum;
        // At zero or below, the whole old count is taken out and the entry is dropped, so old 10
        // and new 0 subtract 10. Otherwise old 10 and new 4 subtract 6, and the new object
        // replaces the old one.
        if (item.CanRemove())
        {
            items.Remove(itemID);
            if (mCfgID2ItemIDs.TryGetValue(cfgID, out var instIds))
            {
                instIds.Remove(itemID);
            }

            capacity -= removeCount;
            // The indexer throws KeyNotFoundException if cfgID was never counted, as when
            // UpdateData has not run since Decode.
            mCfgIDCounts[cfgID] -= removeCount;
        }
        else
        {
            var removeNum = removeCount - item.itemNum;
            capacity -= removeNum;
            items[itemID] = item;
            mCfgIDCounts[cfgID] -= removeNum;
        }
    }

    /// <summary>
    /// 获取指定逻辑值对应的道具总数量，以及存在的道具ID(不要和lowQuality互换,传0更安全)
    /// </summary>
    /// <param name="itemCfgID">要检索的指定逻辑值</param>
    /// <param name="lowQuality">所需品质最低值</param>
    /// <param name="useLockedItem">是否计算锁定道具</param>
    /// <returns></returns>
    public (int itemNum, long itemId) GetItemNum(int itemCfgID, ItemQualityType lowQuality = ItemQualityType.White, bool useLockedItem = true)
    {
        // Non-quality storages answer from mCfgIDCounts and always return instance id 0. The lock
        // test looks only at the lowest-id instance, so with useLockedItem false a locked first
        // instance makes the result (0, 0).
        if (!StorageConst.HAVE_QUALITY_STORAGE_TYPES.Contains(storageID))
        {
            var item = GetItemDataByCfgID(itemCfgID);
            if (item != null && !useLockedItem && item.locked)
            {
                return (0, 0);
            }
            return (mCfgIDCounts.GetValueOrDefault(itemCfgID) , 0);
        }
        
        var calculateNum = 0;
        //当大于最低品质时才返回新的itemId
        long retvalItemId = 0;
        //第二优先级itemId
        long retvalLockeItemId = 0;
        // Quality storages probe one instance id per quality, from lowQuality through
        // HighestOneRLevel, built by ItemUtils.NewItemID, instead of using the config index.
        for (var i = (int)lowQuality; i <= (int)ItemQualityType.HighestOneRLevel; i++)
        {
            var itemId = ItemUtils.NewItemID(itemCfgID, i);
            var num = GetItemNumByID(itemId);
            if (num <= 0)
            {
                continue;
            }

            // A positive count means the key is present, so this lookup cannot throw.
            var item = items[itemId];
            if (!useLockedItem && items[itemId].locked)
            {
                if (retvalLockeItemId == 0)
                {
                    retvalLockeItemId = itemId;
                }
                continue;
            }
            //累加所需品质的道具
            calculateNum += num;
            //只要有大于最低品质的道具，就把最优品质的ItemID返回
            if (retvalItemId == 0 && i > (int)lowQuality)
            {
                retvalItemId = itemId;
            }

            if (retvalLockeItemId == 0 && item.locked)
            {
                retvalLockeItemId = itemId;
            }
        }

        // For example, with lowQuality White, a White stack of 3 and an unlocked stack of 2 one
        // quality up, the result is (5, id of the second stack), because the lowQuality id is
        // never taken as the primary id. If only the White stack exists, the id is 0 unless that
        // stack is locked.
        return (calculateNum, retvalItemId > 0 ? retvalItemId : retvalLockeItemId);
    }

    /// <summary>
    /// 获取指定实例ID对应的道具库存，
    /// <para>注意：可能会存在实例ID相同，但道具实际品质不同的情况，不要传LowQuality</para>
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public int GetItemNumByID(long itemID, bool useLockedItem = true)
    {
        // Looks at a single instance: a missing id counts 0, and so does a locked one when
        // useLockedItem is false.
        if (!items.TryGetValue(itemID, out var item))
        {
            return 0;
        }

        if (!useLockedItem && item.locked)
        {
            return 0;
        }

        return item.itemNum;
    }

    private void AddCfgIDItemID(int itemCfgID, long itemID)
    {
        if (!mCfgID2ItemIDs.TryGetValue(itemCfgID, out var list))
        {
            list = new List<long>();
            mCfgID2ItemIDs[itemCfgID] = list;
        }
        // Duplicate ids are ignored, and the list is re-sorted ascending after each insert so that
        // index 0 always holds the smallest id.
        if (list.Contains(itemID))
        {
            return;
        }
        list.Add(itemID);
        // 按照品质排序
        list.Sort();
    }

    public void Encode(CodedOutputStream writer)
    {
        if (storageID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(storageID);
        }
        if (capacity != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt32(capacity);
        }
        if (cfgID != 0)
        {
            writer.WriteTag(24);
            writer.WriteInt32(cfgID);
        }
        if (maxCapacity != 0)
        {
            writer.WriteTag(32);
            writer.WriteInt32(maxCapacity);
        }
        // Each map entry is written under field 5 (42 = (5 << 3) | 2) as a nested message, with
        // the key as field 1 and the ItemData as field 2 (tag 18). Keys of 0 and null values are
        // left out of the entry.
        foreach (var pair in items)
        {
            writer.WriteTag(42);
            writer.WriteMessageStart();
            if (pair.Key != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(pair.Key);
            }
            if (pair.Value != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                pair.Value.Encode(writer);
                writer.WriteMessageEnd();
            }
            writer.WriteMessageEnd();
        }
    }

    public void Decode(CodedInputStream reader)
    {
        // Reset clears items but not the derived indexes, so UpdateData must run after Decode
        // before any count query.
        Reset();
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    storageID = reader.ReadInt64();
                    break;
                case 16:
                    capacity = reader.ReadInt32();
                    break;
                case 24:
                    cfgID = reader.ReadInt32();
                    break;
                case 32:
                    maxCapacity = reader.ReadInt32();
                    break;
                case 42:
                    if (reader.ReadMessageStart())
                    {
                        long key = 0;
                        ItemData value = null;
                        uint entryTag;
                        while ((entryTag = reader.ReadTag()) != 0)
                        {
                            switch (entryTag)
                            {
                                case 8:
                                    key = reader.ReadInt64();
                                    break;
                                case 18:
                                    value = new ItemData();
                                    if (reader.ReadMessageStart())
                                    {
                                        value.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws on a key repeated within one stream. An entry
                        // without field 2 is stored as null, and one without field 1 gets key 0.
                        items.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    /// <summary>
    /// Clears only the serialized fields. mCfgID2ItemIDs, mCfgIDCounts and mUniqueIds keep their
    /// contents until UpdateData runs.
    /// </summary>
    public void Reset()
    {
        storageID = 0;
        capacity = 0;
        cfgID = 0;
        maxCapacity = 0;
        items.Clear();
    }

}

}
