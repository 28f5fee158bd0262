/*
 * Tracks which skins a player owns and when each one expires. An expiry of -1 means the skin never
 * expires. IsUnlockSkin and ClearExpireSkins compare expiries with GameTime.Time and delete
 * entries that have lapsed. UnlockNewSkin either creates an entry or extends the current one.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class SkinData
    {
        /// <summary>
        /// Maps a skin id to its expiry time; -1 marks a permanent skin.
        /// </summary>
        public Dictionary<int, long> unlockSkins = new ();
        
        public Dictionary<int, int> usedSkinType2Ids = new();

        public bool IsHaveSkin(int skin)
        {
            return unlockSkins.ContainsKey(skin);
        }

        public long GetExpiredTime(int skin)
        {
            // An absent skin returns 0.
            return unlockSkins.GetValueOrDefault(skin, 0);
        }

        /// <summary>
        /// Besides answering the question, this deletes a lapsed entry, so a later IsHaveSkin for
        /// the same id returns false.
        /// </summary>
        public bool IsUnlockSkin(int skinId)
        {
            if (unlockSkins.TryGetValue(skinId, out var expiredDate))
            {
                if (expiredDate == -1)
                {
                    return true;
                }
                if (expiredDate > GameTime.Time)
                {
                    return true;
                }
                unlockSkins.Remove(skinId);
            }
            return false;
        }
        
        public long UnlockNewSkin(int frameCfgId, long addTime)
        {
            var curExpireTime = unlockSkins.GetValueOrDefault(frameCfgId, 0);
            // If either the grant or the current entry is permanent, the result stays -1, so a
            // timed grant never shortens a permanent skin.
            if (addTime == -1 || curExpireTime == -1)
            {
                unlockSkins[frameCfgId] = -1;
            }
            else
            {
                // addTime is scaled by 1000 before being added. If the current expiry is positive,
                // time is added to it, so 5000 with addTime 3 gives 8000. Otherwise it is added to
                // now, so an absent skin gives GameTime.Time plus 3000.
                addTime *= 1000;
                unlockSkins[frameCfgId] = curExpireTime > 0 ? (curExpireTime + addTime) : (GameTime.Time + addTime);
            }

            return unlockSkins[frameCfgId];
        }
        
        /// <summary>
        /// 清理过期边框
        /// </summary>
        public void ClearExpireSkins(List<int> removeList = null)
        {
            var curTime = GameTime.Time;
            // The keys are snapshotted with ToList because removing from a dictionary while
            // enumerating its Keys would throw.
            foreach (var skin in unlockSkins.Keys.ToList())
            {
                var expireTime = unlockSkins[skin];
                if (expireTime == -1)
                {
                    continue;
                }

                if (expireTime > curTime)
                {
                    continue;
                }
                unlockSkins.Remove(skin);
                // removeList is optional; when given, it collects the ids of every skin that was
                // removed.
                removeList?.Add(skin);
            }
        }
       
    }
}
