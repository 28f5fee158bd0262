/*
 * Each named target is a single distinct bit, so targets combine with | into one
 * SerializationTargets value, which the attribute stores unchanged.
 */
using System;

namespace MongoDB.Bson.Serialization.Attributes
{
    /// <summary>
    /// The places a BSON member is written to; the project's own addition beside MongoDB.Bson's
    /// attributes, a marker only.
    /// </summary>
    [Flags]
    public enum SerializationTargets
    {
        Client = 1 << 0,
        Server = 1 << 1,
        Sync = 1 << 2,
        Save = 1 << 3,
        RemoteStorage = 1 << 4,
        Database = 1 << 5,
        Mongo = 1 << 6,
        Redis = 1 << 7,
        Memory = 1 << 8,
        Runtime = 1 << 9,
        Temporary = 1 << 10,
        Persistent = 1 << 11,
        HotFixClient = 1 << 12,
        Event = 1 << 13,
        KvK = 1 << 14,
        SChecker = 1 << 15,
        NonGameServerToClient = 1 << 16,
        /// <summary>
        /// ~0 is -1, with all 32 bits set. That covers the 17 named bits and the unused upper bits,
        /// so a test such as (targets &amp; Redis) != 0 holds for All.
        /// </summary>
        All = ~0,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
    public class BsonSerializationTargetsAttribute : Attribute
    {
        public SerializationTargets Targets { get; }

        public BsonSerializationTargetsAttribute(SerializationTargets targets)
        {
            Targets = targets;
        }
    }
}
