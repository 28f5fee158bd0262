/*
 * Stores a player's shop state. It records which shop items have been bought, per-item unit data,
 * the start and end unlock times of shops and activity shops, and accumulated pay points per shop
 * type. The methods are thin wrappers that read, set or remove entries in these dictionaries and
 * sets.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class ShopItemData
    {
        /// <summary>
        /// Keyed by shop item id, the same key that RemoveShopItemUnitData removes.
        /// </summary>
        public Dictionary<int, ShopItemUnitData> shopItemUnitDatas = new ();
        public HashSet<int> purchasedShopItemIds = new();
        
        public Dictionary<int, long> unlockActivityShopStartTime = new();
        public Dictionary<int, long> unlockActivityShopEndTime = new();
        
        public Dictionary<int,long> unlockShopStartTime = new();//解锁的商品开始时间,通过startTime来判断是否解锁
        public Dictionary<int,long> unlockShopEndTime = new();//解锁的商品结束时间,通过endTime来判断是否解锁
        public Dictionary<int, long>  shopPayPoints = new();

        #region shopitem

        public bool CheckPurchasedShopItemId(int shopItemID)
        {
            return purchasedShopItemIds.Contains(shopItemID);
        }

        public void AddPurchasedShopItemId(int shopItemID)
        {
            // HashSet.Add ignores an id that is already present, so buying the same item twice
            // leaves one entry.
            purchasedShopItemIds.Add(shopItemID);
        }
        
        public void RemoveShopItemUnitData(int shopItemID)
        {
            shopItemUnitDatas.Remove(shopItemID);
        }

        #endregion

        #region shop
        
        /// <summary>
        /// An absent shop returns defaultValue, which is long.MaxValue unless the caller passes
        /// another value.
        /// </summary>
        public long GetUnlockShopStartTime(int shopId, long defaultValue = long.MaxValue)
        {
            return unlockShopStartTime.GetValueOrDefault(shopId, defaultValue);
        }
        
        /// <summary>
        /// Same lookup as the start time: an absent shop yields defaultValue, long.MaxValue by
        /// default.
        /// </summary>
        public long GetUnlockShopEndTime(int shopId, long defaultValue = long.MaxValue)
        {
            return unlockShopEndTime.GetValueOrDefault(shopId, defaultValue);
        }

        public void SetUnlockShopStartTime(int shopId,long startTime)
        {
            unlockShopStartTime[shopId] = startTime;
        }
        
        public void  SetUnlockShopEndTime(int shopId,long endTime)
        {
            unlockShopEndTime[shopId] = endTime;
        }

        public void RemoveUnlockShopStartTime(int shopId)
        {
            unlockShopStartTime.Remove(shopId);
        }
        
        public void RemoveUnlockShopEndTime(int shopId)
        {
            unlockShopEndTime.Remove(shopId);
        }

        public List<int> GetAllUnlockShopEndTimeShopIds()
        {
            // ToList copies the keys, so a caller can remove end times while looping over the
            // returned list.
            return unlockShopEndTime.Keys.ToList();
        }

        public void AddShopPayPoint(int shopType, long payPoint)
        {
            // An absent shop type starts from 0, so adding 100 and then 50 leaves 150.
            shopPayPoints[shopType] = shopPayPoints.GetValueOrDefault(shopType, 0) + payPoint;
        }
        
        public void RemoveShopPayPointByShopType(int shopType)
        {
            shopPayPoints.Remove(shopType);
        }
        #endregion
    }
}
