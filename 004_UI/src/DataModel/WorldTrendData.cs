/*
 * Holds world-trend progress: stage items and an all-finished flag sent in sync data, plus the
 * player's own per-task progress, claimed stage rewards and special stage data. The getter and
 * setter work only on the self-progress map keyed by task ID.
 */
using System.Collections.Generic;
using alteria;
using Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [BsonModel]
    public sealed class WorldTrendData
    {
        [BsonSerializationTargets(SerializationTargets.Sync)]
        public bool isAllFinished;
        
        [BsonSerializationTargets(SerializationTargets.Sync)]
        public Dictionary<int, WorldTrendStageItem> worldTrendStageItems = new Dictionary<int, WorldTrendStageItem>();

        public Dictionary<int, WorldTrendSelfProgressItem> worldTrendSelfProgressData =
            new Dictionary<int, WorldTrendSelfProgressItem>();

        public Dictionary<int, bool> worldTrendStageRewardReceived = new Dictionary<int, bool>(); //已领取的阶段奖励

        public Dictionary<int, WorldTrendStagePlayerSpecialItem> worldTrendStagePlayerSpecialData =
            new Dictionary<int, WorldTrendStagePlayerSpecialItem>();


        public long GetWorldTrendSelfProgress(int id)
        {
            if (!worldTrendSelfProgressData.TryGetValue(id, out var item))
            {
                // A task with no entry reads as zero progress.
                return 0L;
            }

            return item.progress;
        }

        public void SetWorldTrendSelfProgress(int id, long progress, bool isCompleted)
        {
            // An existing item is updated in place, so other holders of that object see the new
            // values; otherwise a new item is created with taskId equal to the key.
            if (worldTrendSelfProgressData.TryGetValue(id, out var item))
            {
                item.progress = progress;
                item.finished = isCompleted;
                return;
            }

            worldTrendSelfProgressData[id] = new WorldTrendSelfProgressItem
            {
                taskId = id,
                progress = progress,
                finished = isCompleted
            };
        }
    }
}
