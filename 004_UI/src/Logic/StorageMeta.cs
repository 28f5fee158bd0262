/*
 * Keeps the client's view of the player's storages in Data.storageDatas: it answers count,
 * capacity and price queries, validates use, delete, lock and quick-buy requests before sending
 * them, and applies server notifications back to local data. Each item config routes a query:
 * resource types go to ResMeta, and every other type maps through
 * StorageConst.ItemType2StorageType to a single storage. The request methods only send messages;
 * local item data changes in the message handlers, which then fire events for the UI. Item IDs
 * come in two forms that GetItemCfgIDByID and GetItemDataByID split at int.MaxValue.
 */
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GameEvent;
using System.Linq;
using Map;
using UI;
using System;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using GameCommon.Pool;
using static GameCommon.ErrCodeCommon;

namespace Logic
{
    [Order(-140), Name("storage")]
    public sealed partial class StorageMeta : PlayerMetaBase<StorageDatas>
    {
        public override void OnInit()
        {
            // Base initialisation runs first, so Data is set before the storages are walked.
            base.OnInit();

            long now = GameTime.Time;
            // One pooled dictionary is shared by every storage's UpdateData call, passed by ref;
            // the using declaration returns it to the pool when OnInit ends.
            using var pooledObject = DictionaryPool<int, int>.Get(out var maxCapacityReduceItemDict);
            foreach (var storageData in Data.storageDatas.Values)
            {
                storageData.UpdateData(now, ref maxCapacityReduceItemDict);
            }
        }

        /// <summary>
        /// Returns the storage's own items dictionary, not a copy, so changes made by callers touch
        /// live storage data; an unknown storage ID gives null.
        /// </summary>
        public Dictionary<long, ItemData> GetStorageItems(long storageID)
        {
            if (Data.storageDatas.TryGetValue(storageID, out var data))
            {
                return data.items;
            }

            return null;
        }

        /// <summary>
        /// itemCfgID is the config ID of the cost item, which selects the quality-up config; an
        /// unknown config or storage yields an empty dictionary rather than null.
        /// </summary>
        public Dictionary<long, ItemData> GetCanQualityUpItems(long storageID,int itemCfgID)
        {
            Dictionary<long, ItemData> data = new Dictionary<long, ItemData>();
            CQualityUpdateItemCfg qualityUpdateConfig =  CQualityUpdateItem.I(itemCfgID);
            if(qualityUpdateConfig == null)
            {
                return data;
            }
            if(Data.storageDatas.TryGetValue(storageID,out var storageData))
            {
                foreach (var kv in storageData.items)
                {
                    CItemCfg itemCfg =    CItem.I(GetItemCfgIDByID(kv.Key));
                    if(itemCfg == null)
                    {
                        continue;
                    }
                    // Same two filters as UpgradeItemQuality: tier at most ItemLevel and quality
                    // strictly below ItemQuality, so every returned item would pass those checks.
                    if (itemCfg.Tier > qualityUpdateConfig.ItemLevel)
                    {
                        continue;
                    }
                    if((int)kv.Value.itemQuality < qualityUpdateConfig.ItemQuality)
                    {
                        data[kv.Key] = kv.Value;
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// 根据道具ID获取道具配置ID
        /// </summary>
        public int GetItemCfgIDByID(long itemID)
        {
            // IDs above int.MaxValue are looked up in storage data and answer with the stored
            // cfgID, or 0 when no item is found; smaller IDs are decoded by ItemUtils without
            // touching storage.
            if (itemID > int.MaxValue)
            {
                var itemData = GetItemDataByID(itemID);
                return itemData?.cfgID??0;
            }
            else
            {
                return ItemUtils.GetItemCfgID((int)itemID);
            }
        }

        /// <summary>
        /// 根据ID获取道具
        /// </summary>
        public ItemData GetItemDataByID(long itemID)
        {
            // IDs that are not below int.MaxValue are always looked up in storage 3; smaller IDs
            // pick their storage from the config's item type.
            int storageType = 3;
            if (itemID < int.MaxValue)
            {
                var itemCfg = CItem.I(GetItemCfgIDByID(itemID));
                // An ID whose config does not exist yields null before any storage is consulted.
                if (itemCfg == null)
                    return null;
                storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
            }
            
            if (!Data.storageDatas.TryGetValue(storageType, out var storageData))
            {
                return null;
            }
            return storageData.GetItemData(itemID);
        }

        /// <summary>
        /// 只包含道具
        /// 根据道具配置表ID，获取仓库中的道具数据
        /// </summary>
        public ItemData GetItemDataByConfigID(int itemCfgID)
        {
            // Returns one item from the type's storage, while GetItemDatasByConfigID returns the
            // list of all matching entries; both give null for an unknown config or a missing
            // storage.
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return null;
            int storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
            if (!Data.storageDatas.TryGetValue(storageType, out var storageData))
            {
                return null;
            }
            return storageData.GetItemDataByCfgID(itemCfgID);
        }

        public List<ItemData> GetItemDatasByConfigID(int itemCfgID)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return null;
            int storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
            if (!Data.storageDatas.TryGetValue(storageType, out var storageData))
            {
                return null;
            }

            return storageData.GetItemDatasByCfgID(itemCfgID);
        }

        /// <summary>
        /// 获取道具 从低品质到高品质 取满数量
        /// </summary>
        public long GetItemNum(int itemCfgID, ItemQualityType lowQuality = ItemQualityType.White, bool useLockedItem = true)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return 0;
            int itemType = itemCfg.Type;
            // Resources are counted by ResMeta, so lowQuality and useLockedItem have no effect for
            // them.
            if (StorageConst.IsResType(itemType))
            {
                return GetMeta<ResMeta>().GetRes(itemCfgID);
            }

            int storageType = StorageConst.ItemType2StorageType(itemType);
            // The storage's count starts at lowQuality and includes higher qualities, as the
            // summary says; only the number is kept, and the item ID in the returned stat is
            // dropped.
            return Data.storageDatas[storageType].GetItemNum(itemCfgID, lowQuality, useLockedItem).itemNum;
        }

        /// <summary>
        /// For resources, itemId is always 0. When locked items are excluded, withLockItem is
        /// recounted including them, so the caller sees both figures.
        /// </summary>
        public (long total, long itemId, long withLockItem) GetItemNumWithCheck(int itemCfgID,
            ItemQualityType lowQuality = ItemQualityType.White, bool useLockedItem = true)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return (0, 0, 0);
            int itemType = itemCfg.Type;
            if (StorageConst.IsResType(itemType))
            {
                var res = GetMeta<ResMeta>().GetRes(itemCfgID);
                return (res, 0, res);
            }

            var storageType = StorageConst.ItemType2StorageType(itemType);
            var statInfo = Data.storageDatas[storageType].GetItemNum(itemCfgID, lowQuality, useLockedItem);
            if (useLockedItem)
            {
                return (statInfo.itemNum, statInfo.itemId, statInfo.itemNum);
            }
            // With locked items excluded, the third value comes from a second count that includes
            // them; the total and item ID still describe the count without locked items.
            return (statInfo.itemNum, statInfo.itemId, GetItemNum(itemCfgID, lowQuality));
        }

        public long GetItemNumByID(long itemID, bool useLockedItem = true)
        {
            // Config lookup goes through GetItemCfgIDByID, so both forms of item ID work; a
            // missing config gives 0.
            int cfgID = GetItemCfgIDByID(itemID);
            var itemCfg = CItem.I(cfgID);
            if (itemCfg == null) return 0;
            int itemType = itemCfg.Type;
            if (StorageConst.IsResType(itemType))
            {
                return GetMeta<ResMeta>().GetRes(cfgID);
            }

            int storageType = StorageConst.ItemType2StorageType(itemType);
            // Counts this exact item ID only, unlike GetItemNum, which adds up qualities from a
            // floor upward.
            return Data.storageDatas[storageType].GetItemNumByID(itemID, useLockedItem);
        }

        /// <summary>
        /// 检测道具是否足够
        /// </summary>
        public ErrorCode CheckItemEnough(int itemCfgID, long num, ReduceItemDetailInfo detailInfo = null, bool showObtain = true,
            ItemObtainIgnoreData itemObtainIgnoreData = default)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return ErrCode.ErrCodeItemCfgIDNotExisted;
            int itemType = itemCfg.Type;
            if (StorageConst.IsResType(itemType))
            {
                return GetMeta<ResMeta>().IsResEnough(itemCfgID, num, showObtain, itemObtainIgnoreData);
            }

            int storageType = StorageConst.ItemType2StorageType(itemType);
            var storageData = Data.storageDatas[storageType];
            // Without detailInfo the check starts from White quality, includes locked items and
            // accepts higher qualities.
            var lowQuality = detailInfo?.lowItemQuality ?? ItemQualityType.White;
            // Despite its name, this variable is true when locked items may be counted, and it is
            // passed in that sense to the storage calls below.
            var notUseLockedItem = detailInfo?.notUseLockedItem != true;
            bool useHighQuality = detailInfo?.notUseHighQuality != true;
            int currentNum = 0;
            long newItemCfgID = itemCfgID;
            // When higher qualities are refused, the config ID and lowQuality are combined into
            // the ID of that single quality and only that exact item is counted.
            if (!useHighQuality)
            {
                newItemCfgID = ItemUtils.NewItemID(itemCfgID, (int)lowQuality);
                currentNum = storageData.GetItemNumByID(newItemCfgID, notUseLockedItem);
            }
            else
            {
                currentNum = storageData.GetItemNum(itemCfgID, lowQuality, notUseLockedItem).itemNum;
            }
            if (currentNum >= num)
            {
                return ErrCodeSuccess;
            }
            // With showObtain set, the obtain panel opens for the ID that was counted, and a
            // separate code reports the shortage.
            if (showObtain)
            {
                UIHelper.ShowItemObtain(newItemCfgID, num, ignoreData: itemObtainIgnoreData);
                return ErrCode.ErrCodeStorageNotEnoughNoShow;
            }
            return ErrCode.ErrCodeStorageNotEnough;
        }

        public ErrorCode CheckItemEnoughByID(long itemID, long num, bool useLockedItem = true, bool showObtain = true,
            ItemObtainIgnoreData itemObtainIgnoreData = default)
        {
            int cfgID = GetItemCfgIDByID(itemID);
            var itemCfg = CItem.I(cfgID);
            if (itemCfg == null)
                return ErrCode.ErrCodeItemCfgIDNotExisted;
            int itemType = itemCfg.Type;
            if (StorageConst.IsResType(itemType))
            {
                return GetMeta<ResMeta>().IsResEnough(cfgID, num, showObtain, itemObtainIgnoreData);
            }
            int storageType = StorageConst.ItemType2StorageType(itemType);
            if (Data.storageDatas[storageType].GetItemNumByID(itemID, useLockedItem) >= num)
            {
                return ErrCodeSuccess;
            }
            if (showObtain)
            {
                UIHelper.ShowItemObtain(itemID, num, ignoreData: itemObtainIgnoreData);
                return ErrCode.ErrCodeStorageNotEnoughNoShow;
            }
            return ErrCode.ErrCodeStorageNotEnough;
        }

        /// <summary>
        /// key - cfgID value -num
        /// </summary>
        public ErrorCode CheckItemEnoughForDict<T>(IReadOnlyDictionary<int, T> items, ReduceItemDetailInfo detailInfo = null, bool showObtain = true,
            ItemObtainIgnoreData itemObtainIgnoreData = default) where T: struct, IConvertible
        {
            // Stops at the first item that falls short, so at most one obtain panel is shown; an
            // empty dictionary succeeds.
            foreach (var kv in items)
            {
                // Values of any struct IConvertible type, such as int or long, are widened to long
                // before the check.
                var num = kv.Value.ToInt64(null);
                var errorCode = CheckItemEnough(kv.Key, num, detailInfo, showObtain, itemObtainIgnoreData);
                if (errorCode != ErrCodeSuccess)
                {
                    return errorCode;
                }
            }
            return ErrCodeSuccess;
        }

        /// <summary>
        /// 检查道具是否足够
        /// </summary>
        /// <param name="reduceItems">ItemID(int) num reduce info</param>
        public ErrorCode CheckItemEnoughForList<T>(List<(int,T, ReduceItemDetailInfo)> reduceItems, bool showObtain = true,
            ItemObtainIgnoreData itemObtainIgnoreData = default) where T: struct, IConvertible
        {
            Dictionary<int, long> numDict = new Dictionary<int, long>();
            Dictionary<long, long> itemIDToRmDict = null;
            Dictionary<int, SortedDictionary<int, long>> itemProtectMinQualityNumDict = null;
            // Both flags start true and turn false for good once any entry's detailInfo sets the
            // matching option, so one restrictive entry applies to the whole list; despite its
            // name, notUseLockedItem ends up meaning "locked items may be counted".
            var notUseLockedItem = true;
            var notUseHighQuality = true;
            foreach (var (itemID, reduceNum, detailInfo) in reduceItems)
            {
                long num = reduceNum.ToInt64(null);
                // A zero or negative amount in any entry fails the whole list immediately.
                if (num <= 0)
                {
                    return ErrCode.ErrCodeStorageInvalidItemNum;
                }
                // Amounts are summed per config ID, so two entries of 3 and 4 for the same config
                // are checked as 7.
                numDict[itemID] = numDict.GetValueOrDefault(itemID) + num;
                if (detailInfo != null)
                {
                    if (notUseLockedItem)
                    {
                        notUseLockedItem = !detailInfo.notUseLockedItem;
                    }
                    if (notUseHighQuality)
                    {
                        notUseHighQuality = !detailInfo.notUseHighQuality;
                    }
                    // An entry naming a concrete item ID is tallied per ID; otherwise an entry
                    // with a quality floor above White is tallied per config and floor.
                    if (detailInfo.itemID > 0)
                    {
                        itemIDToRmDict??= new Dictionary<long, long>();
                        itemIDToRmDict[detailInfo.itemID] = itemIDToRmDict.GetValueOrDefault(detailInfo.itemID) + num;
                    }
                    else if(detailInfo.lowItemQuality != ItemQualityType.White)
                    {
                        itemProtectMinQualityNumDict ??=
                            new Dictionary<int, SortedDictionary<int, long>>();
                        if (!itemProtectMinQualityNumDict.ContainsKey(itemID))
                        {
                            itemProtectMinQualityNumDict[itemID] =
                                new SortedDictionary<int, long>();
                        }
                        itemProtectMinQualityNumDict[itemID][(int)detailInfo.lowItemQuality] =
                            itemProtectMinQualityNumDict[itemID].GetValueOrDefault((int)detailInfo.lowItemQuality) +
                            num;
                    }
                }
            }

            // A list cannot mix entries for concrete item IDs with entries that protect a minimum
            // quality.
            if (itemIDToRmDict != null && itemProtectMinQualityNumDict != null)
            {
                return ErrCode.ErrCodeStorageReduceInvalidParam;
            }
            // The per-config totals are checked first with default rules, covering every quality
            // and locked items, before the stricter checks below.
            var errCode = CheckItemEnoughForDict(numDict, null, showObtain, itemObtainIgnoreData);
            if (errCode != ErrCodeSuccess)
            {
                return errCode;
            }
            if (itemIDToRmDict != null)
            {
                foreach (var kv in itemIDToRmDict)
                {
                    long itemID = kv.Key;
                    long num = kv.Value;
                    // ErrorCode converts to false on failure; this check's own code is dropped and
                    // replaced with ErrCodeStorageNotEnough.
                    if (!CheckItemEnoughByID(itemID, num, notUseLockedItem, showObtain, itemObtainIgnoreData))
                    {
                        return ErrCode.ErrCodeStorageNotEnough;
                    }
                }

            }
            //品质类型道具检查 数量好品质由高到低归集检查是否满足总和
            if (itemProtectMinQualityNumDict != null)
            {
                foreach (var kv in itemProtectMinQualityNumDict)
                {
                    int itemCfgID = kv.Key;
                    var qualityDict = kv.Value;
                    long sum = 0;
                    //保护的品质从高到低
                    foreach (var qualityKey in qualityDict.Keys.Reverse())
                    {
                        long num = qualityDict[qualityKey];
                        // With higher qualities allowed, the stock is everything at or above this
                        // floor; otherwise only the exact quality is counted.
                        long itemHas = notUseHighQuality
                            ? GetItemNum(itemCfgID, (ItemQualityType)qualityKey, notUseLockedItem)
                            : GetItemNumByID(ItemUtils.NewItemID(itemCfgID, qualityKey), notUseLockedItem);
                        //此道具总和如果大于拥有就是不满足
                        if (num + sum > itemHas)
                        {
                            return ErrCode.ErrCodeStorageNotEnough;
                        }
                        // In exact-quality mode each floor is checked on its own, so sum stays 0.
                        if (notUseHighQuality) sum += num;
                    }
                }
            }
            
            return ErrCodeSuccess;
        }

        /// <summary>
        /// 检查仓库是否容纳得下
        /// 策划需求，不跨仓库
        /// </summary>
        /// <param name="needOverflow">资源溢出</param>
        public ErrorCode CheckStorageContainEnough(int itemCfgID, long num, bool needOverflow = false,
            AddItemDetailInfo detailInfo = null)
        {
            if (num <= 0)
            {
                return ErrCode.ErrCodeStorageInvalidItemNum;
            }
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return ErrCode.ErrCodeItemCfgIDNotExisted;

            // With needOverflow set, any positive amount of an existing config is accepted without
            // checking space.
            if (needOverflow)
            {
                return ErrCodeSuccess;
            }

            int itemType = itemCfg.Type;
            // Resources never take storage space, so they always fit.
            if (StorageConst.IsResType(itemType))
            {
                return ErrCodeSuccess;
            }

            int storageType = StorageConst.ItemType2StorageType(itemType);
            // Only the item type's own storage is asked; space in another storage is never used.
            if (!Data.storageDatas[storageType].CheckCanAddItem(itemCfgID, (int)num, needOverflow))
            {
                return ErrCode.ErrCodeStorageNotSpace;
            }
            return ErrCodeSuccess;
        }

        public (int maxCapacity, int curCapacity) GetStorageCapacityInfo(int storageID)
        {
            // An unknown storage reports (0, 0) rather than throwing.
            if (!Data.storageDatas.TryGetValue(storageID, out var storageData))
            {
                return (0, 0);
            }
            return (storageData.maxCapacity, storageData.capacity);
        }

        public (int maxCapacity, int curCapacity) GetStorageCapacityInfoByTypeID(int itemCfgID)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return (0, 0);
            int storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
            return GetStorageCapacityInfo(storageType);
        }

        /// <summary>
        /// Works with both forms of item ID, because the config ID comes from GetItemCfgIDByID.
        /// </summary>
        public (int maxCapacity, int curCapacity) GetStorageCapacityInfoByItemID(long itemID)
        {
            int cfgID = GetItemCfgIDByID(itemID);
            return GetStorageCapacityInfoByTypeID(cfgID);
        }

        /// <summary>
        /// 检查仓库是否容纳得下
        /// 策划需求，不跨仓库
        /// </summary>
        /// <param name="needOverflow">资源溢出</param>
        public ErrorCode CheckStorageContainEnoughForList(List<int> itemCfgIDs, List<long> nums, List<AddItemDetailInfo> detailInfos,
            bool needOverflow = false)
        {
            // The three lists must be the same length; the logged message shows only the first two
            // counts.
            if (itemCfgIDs.Count != nums.Count || detailInfos.Count != itemCfgIDs.Count)
            {
                GARBEZO.D.I?.Error($"CheckContainEnoughForList: param error {itemCfgIDs.Count} != {nums.Count}");
                return ErrCodeParamError;
            }
            if (needOverflow)
            {
                return ErrCodeSuccess;
            }
            Dictionary<int, int> itemTypeCountMap = new Dictionary<int, int>();
            // Amounts are summed per target storage, because several items may land in the same
            // storage and must fit together.
            for (int i = 0, iCount = itemCfgIDs.Count; i < iCount; i++)
            {
                int itemCfgID = itemCfgIDs[i];
                long num = nums[i];
                var itemCfg = CItem.I(itemCfgID);
                // Unknown configs are skipped rather than failing the list.
                if (itemCfg == null)
                    continue;
                int itemType = itemCfg.Type;
                // Resources and configs with UseType 1 are left out of the space total.
                if (StorageConst.IsResType(itemType) || itemCfg.UseType == 1)
                {
                    continue;
                }
                var storageType = StorageConst.ItemType2StorageType(itemType);
                itemTypeCountMap[storageType] = itemTypeCountMap.GetValueOrDefault(storageType) + (int)num;
            }

            foreach (var kv in itemTypeCountMap)
            {
                int storageType = kv.Key;
                int num = kv.Value;
                // The storage is asked with config ID 0 and the combined amount, so the check is
                // about total space, not any one item.
                if (!Data.storageDatas[storageType].CheckCanAddItem(0, num, needOverflow))
                {
                    return ErrCode.ErrCodeStorageNotSpace;
                }
            }

            return ErrCodeSuccess;
        }

        /// <summary>
        /// Splits the tuples into three parallel lists of equal length and delegates, so the length
        /// check in the other overload always passes here.
        /// </summary>
        public ErrorCode CheckStorageContainEnoughForList(List<(int cfgID, long num, AddItemDetailInfo detailInfo)> addItemInfos,
            bool needOverflow = false)
        {
            if (needOverflow)
            {
                return ErrCodeSuccess;
            }
            List<int> itemCfgIDs = new List<int>();
            List<long> nums = new List<long>();
            List<AddItemDetailInfo> detailInfos = new List<AddItemDetailInfo>();
            foreach (var (cfgID, num, detailInfo) in addItemInfos)
            {
                itemCfgIDs.Add(cfgID);
                nums.Add(num);
                detailInfos.Add(detailInfo);
            }
            return CheckStorageContainEnoughForList(itemCfgIDs, nums, detailInfos, needOverflow);
        }

        /// <summary>
        /// 计算道具价值
        /// </summary>
        public int GetItemPriceByID(long itemID)
        {
            // The quality is read from the item ID itself, so the ID must carry it.
            int itemCfgID = GetItemCfgIDByID(itemID);
            var itemQuality = ItemUtils.GetItemQualityType(itemID);
            return GetItemPrice(itemCfgID, itemQuality);
        }

        public int GetItemPrice(int itemCfgID, ItemQualityType itemQuality)
        {
            var config = CItem.I(itemCfgID);
            if (config == null)
                return 0;
            var priceUp = GetMeta<ManufactureMeta>().GetMilestonePriceUp(config.Blueprint);
            // The price is config Value times the quality's multiplier from ItemPriceMult times
            // the blueprint's milestone bonus, rounded to an int before IndentPrice; for example
            // Value 100, multiplier 1.5 and bonus 1.2 give 180 before IndentPrice.
            return ItemUtils.IndentPrice((int)Math.Round(config.Value * CConstCfg.Instance.ItemPriceMult[(int)itemQuality] * priceUp));
        }

        /// <summary>
        /// 获取道具最大容量
        /// </summary>
        public long GetMaxCapacityByCfgID(int itemCfgID)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null)
                return 0;
            var itemType = itemCfg.Type;
            // Resources report ResMeta's maximum; types 1 and 2 share the StorageCap numeric, and
            // any other type returns -1.
            if (StorageConst.IsResType(itemType))
            {
                return GetMeta<ResMeta>().GetResMaxCount(itemCfgID);
            }

            var numeric = GetMeta<NumericMeta>().NumericData;
            switch (itemType)
            {
                case 1:
                    return (int)numeric.StorageCap;
                case 2:
                    return (int)numeric.StorageCap;
            }
            return -1;
        }

        public bool IsItemMaxCapacity(int itemCfgID)
        {
            var capacity = GetMaxCapacityByCfgID(itemCfgID);
            // -1 from GetMaxCapacityByCfgID means no cap, so such items never count as full.
            if (capacity == -1)
                return false;
            return GetItemNum(itemCfgID) >= capacity;
        }

        /// <summary>
        /// Scans storage 1 only and counts items that are unlocked and have a positive amount.
        /// </summary>
        public void GetUnlockedItemFromProduct(IDictionary<long, int> itemDict, out int totalNum)
        {
            totalNum = 0;
            foreach (var kv in Data.storageDatas[1].items)
            {
                var itemData = kv.Value;
                if (itemData.itemNum > 0 && !itemData.locked)
                {
                    totalNum += itemData.itemNum;
                    itemDict.TryGetValue(itemData.ID, out var num);
                    // Adds to entries already in itemDict, so several calls accumulate; totalNum
                    // covers only this call's items.
                    itemDict[itemData.ID] = num + itemData.itemNum;
                }
            }
        }

        public ErrorCode ReqUseItem(UseItemTargetType targetType, long targetID, long itemID, int num, UseItemExtraInfo extraInfo = null)
        {
            // All validation runs first, including the count check with locked items counted and
            // no obtain panel.
            var errCode = CheckCanUseItem(targetType, targetID, itemID, num);   
            if (errCode != ErrCodeSuccess)
            {
                return errCode;
            }
            SendGameMsg(new UseItemReq()
            {
                useTarget = targetType,
                targetID = targetID,
                itemID = itemID,
                num = num,
                extraInfo = extraInfo
            });
            // On this path errCode is already ErrCodeSuccess; the effect of the use arrives
            // through OnUseItemAck and OnUpdateItemsNtf.
            return errCode;
        }

        /// <summary>
        /// Checks run in a fixed order: config and amount, blocked use effect, target, per-use
        /// amount caps, effect-specific rules and finally owned count; the first failure wins.
        /// checkItemEnough lets callers skip the final count check.
        /// </summary>
        public ErrorCode CheckCanUseItem(UseItemTargetType targetType, long targetID, long itemID, int num, bool checkItemEnough = true)
        {
            int cfgID = GetItemCfgIDByID(itemID);
            var itemCfg = CItem.I(cfgID);
            if (itemCfg == null)
            {
                return ErrCode.ErrCodeItemCfgIDNotExisted;
            }
            if (num <= 0)
            {
                return ErrCode.ErrCodeStorageInvalidItemNum;
            }
            if (itemCfg.UseEffect == 23)
            {
                return ErrCode.ErrCodeItemCanNotUse;
            }
            //不指定目标直接使用道具
            if (targetType == UseItemTargetType.Invalid)
            {
                if (itemCfg.UseType == 0)
                {
                    return ErrCode.ErrCodeItemCanNotUse;
                }
            }
            else
            {
                if (targetID <= 0)
                {
                    return ErrCode.ErrCodeStorageUseItemInvalidTarget;
                }
                // Only troop and hero targets are checked for existence here; other target types
                // pass this switch as long as targetID is positive.
                switch (targetType)
                {
                    case UseItemTargetType.Troop:
                        if (GetMeta<TroopMeta>().TryGetTroop(targetID) == null)
                        {
                            return ErrCode.ErrCodeStorageUseItemInvalidTarget;
                        }
                        break;
                    case UseItemTargetType.Hero:
                        if (GetMeta<HeroMeta>().GetHeroWithID(targetID) == null)
                        {
                            return ErrCode.ErrCodeHeroNotExist;
                        }
                        break;
                }
            }

            // UseType 2 allows one item per use; UseType 3 caps the amount with CConstCfg limits,
            // using ShipEquipMainMultOpen for use effect 13 and ItemUseCountMaxLimit for the
            // others.
            if (itemCfg.UseType == 2)
            {
                if (num > 1)
                {
                    return ErrCode.ErrCodeStorageInvalidItemNum;
                }
            }
            else if (itemCfg.UseType == 3)
            {
                if (itemCfg.UseEffect == 13)
                {
                    if (num > CConstCfg.Instance.ShipEquipMainMultOpen)
                    {
                        return ErrCode.ErrCodeStorageInvalidItemNum;
                    }
                }
                else if (num > CConstCfg.Instance.ItemUseCountMaxLimit)
                {
                    return ErrCode.ErrCodeStorageInvalidItemNum;
                }
            }

            switch (itemCfg.UseEffect)
            {
                case 13:
                    var shipMeta = GetMeta<ShipMeta>();
                    // Use effect 13 defers to ShipMeta, which decides whether num ship equipment
                    // entries of the config's ShipEquipCfgID can be added.
                    var errorCode = shipMeta.CheckCanAddShipEquips(itemCfg.ShipEquipCfgID, num);
                    if (errorCode != ErrCodeSuccess)
                    {
                        return errorCode;
                    }
                    break;
                case 6:
                    // Use effect 6 is refused while invading, when the city component reports that
                    // no shield can be added, or while FightCrazy is above zero.
                    if (GetMeta<SceneMeta>().IsInvading)
                    {
                        return ErrCode.ErrCodeForbiddenWhenCrossing;
                    }
                    //判断是否能加这么多盾
                    if (G.City != null)
                    {
                        var cityComp = G.City.GetComponent<CityComp>();
                        var errCode = cityComp.CheckCanAddShield();
                        if (errCode != ErrCodeSuccess)
                        {
                            return errCode;
                        }
                    }
                    if(GetMeta<NumericMeta>().NumericData.FightCrazy > 0)
                    {
                        // The tip about remaining time appears only when buff 150220 exists and
                        // has not expired; the item is refused either way.
                        var endTime = GetMeta<BuffMeta>().GetBuff(150220)?.endTime ?? 0;
                        var remainTime = endTime - GameTime.Time;
                        if (remainTime > 0)
                        {
                            UIHelper.PopTips(LocalizationMgr.Format("Text_FightCrazyTime", UIHelper.FormatTimeStr(remainTime)));
                        }
                        return ErrCode.ErrCodeForbiddenInFightCrazy;
                    }
                    break;
                case 3:
                    // The first UseParameter is read as a hero config ID; if that hero is not yet
                    // owned and its config has HeroPromotion above 0, the item cannot be used.
                    var addHeroCfgID = itemCfg.UseParameter[0];
                    if (GetMeta<HeroMeta>().GetHeroWithCfgID(addHeroCfgID) == null)
                    {
                        var heroCfg = CHero.I(addHeroCfgID);
                        if (heroCfg != null && heroCfg.HeroPromotion > 0)
                        {
                            return ErrCode.ErrCodeHeroNotGainToPromotion;
                        }
                    }
                    break;
                case 25:
                    // Use effect 25 needs a hero target, one item at a time, and a hero that
                    // exists and is injured.
                    if (targetType != UseItemTargetType.Hero)
                    {
                        return ErrCode.ErrCodeStorageUseItemInvalidTarget;
                    }

                    if (num > 1)
                    {
                        return ErrCode.ErrCodeStorageInvalidItemNum;
                    }

                    var heroMeta = GetMeta<HeroMeta>();
                    if (heroMeta.GetHeroWithID(targetID) == null)
                    {
                        return ErrCode.ErrCodeHeroNotExist;
                    }

                    bool heroInjured = heroMeta.IsInjured(targetID);
                    if (!heroInjured)
                    {
                        return ErrCode.ErrCodeHeroNotInjured;
                    }

                    break;
                case 26:
                    if (targetType != UseItemTargetType.HeroSkill)
                    {
                        return ErrCode.ErrCodeStorageUseItemInvalidTarget;
                    }
                    // targetID is cast to int for the skill check, and the returned ErrorCode is
                    // passed through unchanged when it converts to false.
                    var checkResult = GetMeta<HeroMeta>().CheckCanSpeedUpSkill((int)targetID, cfgID, num);
                    if (!checkResult)
                    {
                        return checkResult;
                    }
                    break;
                default:
                    break;
            }
            if (!checkItemEnough)
            {
                return ErrCodeSuccess;
            }
            // Locked items are counted and no obtain panel is shown on shortage.
            return CheckItemEnoughByID(itemID, num, true, false);
        }

        public ErrorCode ReqDeleteItem(long itemID, int num)
        {
            var err = CheckCanDeleteItem(itemID, num);
            if (err != ErrCodeSuccess)
                return err;
            SendGameMsg(new DeleteItemReq(){itemID = itemID, num = num});
            return err;
        }

        public ErrorCode CheckCanDeleteItem(long itemID, int num)
        {
            // The item must exist in local storage; a missing item reports the config-not-found
            // code.
            var itemData = GetItemDataByID(itemID);
            if (itemData == null)
            {
                return ErrCode.ErrCodeItemCfgIDNotExisted;
            }
            if (!ItemUtils.CanDelete(itemData.cfgID))
            {
                return ErrCode.ErrCodeItemCanNotDelete;
            }

            // Locked items are refused even when enough unlocked copies may exist.
            if (itemData.locked)
            {
                return ErrCode.ErrCodeItemIsLockedCanNotDelete;
            }
            
            return CheckItemEnoughByID(itemID, num, true, false);
        }

        public ErrorCode SetItemUnlock(long itemID, bool locked)
        {
            var itemData = GetItemDataByID(itemID);
            if (itemData == null)
            {
                return ErrCode.ErrCodeItemCfgIDNotExisted;
            }

            // Only item types that StorageConst marks as lockable can change lock state.
            if (!StorageConst.IsLockItemType(CItem.I(itemData.cfgID).Type))
            {
                return ErrCode.ErrCodeItemCanNotLock;
            }

            // Asking for the current state is refused, so each request sent is a real change.
            if (itemData.locked == locked)
            {
                return ErrCode.ErrCodeAlreadyCompleteLockedSetting;
            }

            // Local lock state is left unchanged here; OnSetItemUnlock applies it after the server
            // acknowledges.
            SendGameMsg(new SetItemUnlockReq()
            {
                itemID = itemID,
                locked = locked,
            });

            return ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnUpdateItemsNtf(UpdateItemsNtf msg)
        {
            var storageDatas = Data.storageDatas;
            int manufactureItemCount = 0;
            // Changed config IDs go into a set so each config is reported once per notification,
            // whatever the number of entries.
            HashSet<int> itemCfgChangedIDs = new HashSet<int>();
            Dictionary<int, long> bubbleItemNumDict = new Dictionary<int, long>();
            // Only configs listed in CSliderBubble's Item2Ids produce a bubble after items are
            // added.
            var showBubbleItems = CSliderBubble.Instance.Item2Ids;
            switch (msg.op)
            {
                case UpdateItemOpType.Add:
                    foreach (var kvPair in msg.items)
                    {
                        var item = kvPair.Value;
                        int cfgID = item.cfgID;
                        var itemCfg = CItem.I(cfgID);
                        if (itemCfg == null)
                            continue;
                        var storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
                        // The bubble uses the amount AddItem reports as added, and amounts are
                        // summed per config across entries.
                        var addNum = storageDatas[storageType].AddItem(item);
                        if(showBubbleItems.ContainsKey(cfgID))
                        {
                            bubbleItemNumDict[cfgID] = bubbleItemNumDict.GetValueOrDefault(cfgID) + addNum;
                        }

                        itemCfgChangedIDs.Add(cfgID);
                        // manufactureItemCount counts entries of storage 1, not quantities: one
                        // entry per added item raises it by one and one per removed item lowers
                        // it.
                        if (1 == storageType)
                        {
                            ++manufactureItemCount;
                        }
                    }
                    break;
                case UpdateItemOpType.Remove:
                    foreach (var kvPair in msg.items)
                    {
                        var item = kvPair.Value;
                        int cfgID = item.cfgID;
                        var itemCfg = CItem.I(cfgID);
                        // On removal the config ID is recorded before the null check, so even
                        // entries with an unknown config are reported as changed.
                        itemCfgChangedIDs.Add(cfgID);
                        if (itemCfg == null)
                            continue;
                        var storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
                        storageDatas[storageType].ReduceItem(item);
                        if (1 == storageType)
                        {
                            --manufactureItemCount;
                        }
                    }
                    break;
                default:
                    break;
            }
            // Both events fire for every notification, including op types that change no data; the
            // detail event gets the raw items and op.
            EventMgr.I.FireEvent(TEventType.OnStorageDetailChanged, msg.items, msg.op);
            EventMgr.I.FireEvent(TEventType.OnStorageChanged, itemCfgChangedIDs);
            // A capacity tip appears only when the net number of storage 1 entries changed, and
            // uses the capacity after the update.
            if (manufactureItemCount != 0)
            {
                var (maxCapacity, capacity) = GetStorageCapacityInfo(1);
                UIHelper.PopChangeTips(ChangeTipType.Cap, capacity, maxCapacity, manufactureItemCount);
            }
            if (bubbleItemNumDict.Count > 0)
            {
                foreach (var kv in bubbleItemNumDict)
                {
                    UISliderBubble.ShowPowerTips(kv.Key, kv.Value);
                }
            }
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnUseItemAck(UseItemAck msg)
        {
            if (msg.errCode != ErrCodeSuccess)
            {
                return;
            }
            // Only successful uses fire OnUseItem; failed acknowledgements are ignored.
            EventMgr.I.FireEvent(TEventType.OnUseItem, msg.useTarget, msg.targetID, msg.itemID, msg.num);
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnDeleteItemAck(DeleteItemAck msg)
        {
            
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnEndowRewardNtf(EndowRewardNtf msg)
        {
            EventMgr.I.FireEvent(TEventType.OnEndowReward, msg.items, msg.reason);
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnFastBuyItemAck(FastBuyItemAck msg)
        {
            if (msg.errCode == ErrCodeSuccess)
            {
                EventMgr.I.FireEvent(TEventType.OnFastBuyItem, msg.cfgID);
            }
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnSetItemUnlock(SetItemUnlockAck ack)
        {
            if (ack.errCode == ErrCodeSuccess)
            {
                // Local lock state changes only here, after a successful acknowledgement; an item
                // no longer in storage is skipped but the event still fires.
                GetItemDataByID(ack.itemID)?.SetLock(ack.locked);
                EventMgr.I.FireEvent(TEventType.OnItemUnlockChanged, ack.itemID, ack.locked);
            }
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnCityUseItemAck(CityUseItemAck msg)
        {
            
        }

        /// <summary>
        /// Fires whenever the StorageCap numeric changes and pushes the new value to storages 1 and
        /// 2, the same two item types GetMaxCapacityByCfgID reads StorageCap for.
        /// </summary>
        [NumericWatcher((long) NumericType.StorageCap)]
        void OnStorageCapChanged(long numericType, long oldValue, long newValue)
        {
            UpdateStorageMaxCapacity(1, (int)newValue);
            UpdateStorageMaxCapacity(2, (int)newValue);
        }

        /// <summary>
        /// Fires OnStorageCapacityChanged on each call, so a single StorageCap change raises it
        /// twice.
        /// </summary>
        private void UpdateStorageMaxCapacity(int storageType, int maxCapacity)
        {
            Data.storageDatas[storageType].ChangeMaxCapacity(maxCapacity);
            EventMgr.I.FireEvent(TEventType.OnStorageCapacityChanged);
        }

        public ErrorCode FastBuyItem(int cfgID, int num = 1)
        {
            var fastBuyCfg = CFastBuy.I(cfgID);
            if (fastBuyCfg == null)
            {
                return ErrCode.ErrCodeFastBuyCfgNotExist;
            }
            // Only the config's DiaNum of item 1002 is checked, whatever num is, and the obtain
            // panel opens on shortage because showObtain keeps its default.
            var errCode = CheckItemEnough(1002, fastBuyCfg.DiaNum);
            if(!errCode)
            {
                return errCode;
            }
            FastBuyItemReq req = new FastBuyItemReq()
            {
                cfgID = cfgID,
                num = num,
            };
            // Returning success means the request was sent; OnFastBuyItemAck fires OnFastBuyItem
            // only when the server reports success.
            SendGameMsg(req);

            return ErrCodeSuccess;
        }
    }
}
