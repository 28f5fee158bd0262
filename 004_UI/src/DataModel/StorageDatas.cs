/*
 * Persists storage entries keyed by a long id, a map of item affix use, and locked item ids that
 * are serialized only for the client target.
 */
using System.Collections.Generic;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class StorageDatas
    {
        public Dictionary<long, StorageData> storageDatas = new ();
        public Dictionary<int, long> useItemAffixData = new ();
            
        [BsonSerializationTargets(SerializationTargets.Client)]  // 客户端保存全部 服务器不需要
        public HashSet<long> lockedItemIds= new ();
    }
}
