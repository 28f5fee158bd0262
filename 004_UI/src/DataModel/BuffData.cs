/*
 * Buff numeric values keyed by buff id, kept in two maps: one serialized only for the server, and
 * one with no serialization-target attribute.
 */
using System.Collections.Generic;
using Bson;
using alteria;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [BsonModel]
    public sealed class BuffData
    {
        [BsonSerializationTargets(SerializationTargets.Server)]
        public Dictionary<long, BuffNumericInfo> serverBuffs = new ();      // buff id --> BuffNumeric
        public Dictionary<long, BuffNumericInfo> buffs = new ();            // buff id --> BuffNumeric
    }
}
