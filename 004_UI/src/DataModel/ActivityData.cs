/*
 * Holds a player's activity state as BSON models: activity items by id, first-open times, hero
 * secret data and one extra-reward record. That record counts received rewards per type for a
 * single reward config at a time. GetExtraRewardCount reads the record. AddExtraRewardCount adds
 * to it, or lets a larger cfgId replace it. ClearExtraRewardData sets the counts back to zero but
 * keeps the cfgId.
 */
using System.Collections.Generic;
using Bson;
using alteria;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [BsonModel]
    public sealed class ActivityExtraRewardData
    {
        public int rewardCfgId;
        public Dictionary<int, int> receivedCounts = new Dictionary<int, int>();
    }
    
    [BsonModel]
    public sealed class ActivityData
    {
        [BsonSerializationTargets(SerializationTargets.Client)]
        public int dailyOnlineTime;
        public ActivityExtraRewardData extraRewardData;
        public Dictionary<long, ActivityItem> activityDict = new Dictionary<long, ActivityItem>();
        [BsonSerializationTargets(SerializationTargets.Client)]
        public Dictionary<int, long> activityFirstTriggerTimes = new Dictionary<int,long>();          // 活动首次打开时间
        
        public HeroSecretActivityData heroSecretActivityData;
        
        /// <summary>
        /// Returns 0 when there is no record or when the record belongs to another cfgId, so counts
        /// kept for one config are never reported for a different one.
        /// </summary>
        public int GetExtraRewardCount(int cfgId, int type)
        {
            if (extraRewardData == null)
            {
                return 0;
            }

            if (extraRewardData.rewardCfgId == cfgId)
            {
                return extraRewardData.receivedCounts?.GetValueOrDefault(type, 0) ?? 0;
            }

            return 0;
        }
        
        /// <summary>
        /// Returns the count after adding, or 0 when cfgId is below the stored one, which leaves
        /// the record untouched. Example: stored cfgId 5 with {1:2}; Add(5,1,3) returns 5;
        /// Add(7,2,1) returns 1; Add(4,1,1) returns 0. A cfgId of 0 never creates or changes a
        /// record.
        /// </summary>
        public int AddExtraRewardCount(int cfgId, int type, int count)
        {
            var dataCfgId = extraRewardData?.rewardCfgId ?? 0;
            if (dataCfgId == cfgId && cfgId != 0)
            {
                extraRewardData.receivedCounts[type] = extraRewardData.receivedCounts.GetValueOrDefault(type, 0) + count;
                return extraRewardData.receivedCounts[type];
            }

            // A newer cfgId takes over the record and drops the old counts of other types; only
            // this type's count is set.
            if (cfgId > dataCfgId)
            {
                extraRewardData ??= new ActivityExtraRewardData();
                extraRewardData.rewardCfgId = cfgId;
                extraRewardData.receivedCounts.Clear();
                extraRewardData.receivedCounts[type] = count;
                return count;
            }

            return 0;
        }

        /// <summary>
        /// The rewardCfgId survives, so later adds for the same config count up again from zero
        /// instead of taking the replace branch.
        /// </summary>
        public void ClearExtraRewardData()
        {
            extraRewardData?.receivedCounts.Clear();
        }
    }
}
