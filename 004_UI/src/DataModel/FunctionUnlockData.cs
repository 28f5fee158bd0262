/*
 * Holds function unlock flags and times, finished task IDs and the newbie-guide flag, with task
 * progress kept only in memory.
 */
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class FunctionUnlockData
    {
        public bool isCompleteNewbieGuide = false;
        
        [BsonSerializationTargets(SerializationTargets.All)] 
        public Dictionary<int, bool> unlockedFunctions = new Dictionary<int, bool>();

        public Dictionary<int, long> unlockedTime = new Dictionary<int, long>();

        /// <summary>
        /// A set, so adding an already finished task ID has no effect.
        /// </summary>
        public HashSet<int> finishedTaskIDs = new HashSet<int>();

        // 不需要存储
        [BsonIgnore] public Dictionary<int, long> taskProgress = new Dictionary<int, long>();
    }
}
