/*
 * Holds per-player time-cycle state as plain dictionaries keyed by event ID or uid, with no
 * methods of its own, so callers read and write the maps directly. The serialization attributes
 * split the fields: start and end times go only to saves, sea-area open times only to sync, and
 * the four uid-keyed maps are BSON-ignored and so never persisted.
 */
using System.Collections.Generic;
using Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    /// <summary>
    /// 时间循环事件数据模型
    /// </summary>
    [BsonModel]
    public sealed class TimeCycleData
    {
        /// <summary>
        /// 事件ID =》事件最后开始时间
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Save)]
        public Dictionary<int, long> lastStartTimes = new Dictionary<int, long>();

        /// <summary>
        /// 事件ID =》事件最后结束时间
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Save)]
        public Dictionary<int, long> lastEndTimes = new Dictionary<int, long>();
        
        /// <summary>
        /// 海域事件ID =》开启时间（上赛季时间）
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Sync)]
        public Dictionary<int, long> seaAreaOpenTimes = new Dictionary<int, long>();
        
        [BsonIgnore]
        public Dictionary<long, long> uid2unlockedTime = new Dictionary<long, long>();
        
        [BsonIgnore]
        public Dictionary<long, int> uid2TimeCycleId = new Dictionary<long, int>();
        [BsonIgnore]
        public Dictionary<long, long> unlockTriggerStartTimes = new Dictionary<long, long>();
        [BsonIgnore]
        public Dictionary<long, long> unlockTriggerEndTimes = new Dictionary<long, long>();
    }
}
