/*
 * Persists three integer counters: a level, an exp value and a free-times count.
 */
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class SoldierEnhanceData
    {
        public int level;
        public int exp;
        public int freeTimes;
    }
}
