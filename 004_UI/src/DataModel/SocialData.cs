/*
 * Persists a player's unlocked emoji ids, the player's own mute time and a map of muted players.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class SocialData
    {
        public HashSet<int> unlockEmojis = new();
        [BsonSerializationTargets(SerializationTargets.Server)]  // 服务器保存全部，客户端只保存自己的禁言时间
        public long myMuteTime;
        
        public Dictionary<long, long> mutePlayers = new();
        
    }
}
