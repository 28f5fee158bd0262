/*
 * Tracks unlocked titles as a map from config ID to expiry time compared against GameTime.Time,
 * where -1 means permanent. Unlocking sets or extends an expiry, the check prunes one expired
 * entry lazily, and the clear method sweeps all expired entries at once.
 */
using System.Collections.Generic;
using System.Linq;
using Bson;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [BsonModel]
    public sealed class TitleData
    {
        public int titleId;
        public bool IsUnlockTitle(int titleId)
        {
            if (!unlockTitles.TryGetValue(titleId, out var endTimeMs)) //还没解锁
            {
                return false;
            }
        
            if (endTimeMs == -1) //是永久的
            {
                return true;
            }
        
            if (endTimeMs > GameTime.Time) //在这之前
            {
                return true;
            }
        
            // Reading an expired entry deletes it, so this check changes unlockTitles.
            unlockTitles.Remove(titleId);
            return false;
        }

        public long UnlockNewTitle(int frameCfgId, long addTime)
        {
            long expireTime = unlockTitles.GetValueOrDefault(frameCfgId, 0);
            if (addTime == -1 || expireTime == -1)
            {
                unlockTitles[frameCfgId] = -1;
            }
            else
            { 
                // addTime is multiplied by 1000 to match the stored scale; e.g. 60 added to a live
                // expiry of 5000 gives 65000, while a missing or zero entry starts from
                // GameTime.Time instead.
                addTime *= 1000;
                unlockTitles[frameCfgId] = expireTime > 0 ? expireTime + addTime : GameTime.Time + addTime;
            }

            long unlockEndTime = unlockTitles[frameCfgId];
            return unlockEndTime;
        }

        public void ClearExpireTitles(List<int> removeKeys = null)
        {
            long nowTime = GameTime.Time;
            // Keys are copied to a list first because removing from a dictionary while enumerating
            // its own keys would throw.
            foreach (var cfgId in unlockTitles.Keys.ToList())
            {
                var endTimeMs = unlockTitles[cfgId];
                if (endTimeMs != -1 && endTimeMs <= nowTime)
                {
                    unlockTitles.Remove(cfgId);
                    removeKeys?.Add(cfgId);
                }
            }
        }

        public Dictionary<int, long> unlockTitles = new Dictionary<int, long>(); //已解锁的称号
    }
}
