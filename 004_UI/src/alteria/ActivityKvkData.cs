/*
 * Stores a player's per-event record and converts it to and from protobuf wire format. The record
 * is two maps, a nested basic-data message, a reward flag and two scores. Each map pair is written
 * as its own length-delimited entry, with the key in field 1 and the value in field 2. The nested
 * message is wrapped between start and end markers. Decode clears every member and fills fields in
 * whatever order they arrive, and Reset repeats that clearing.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityKvkData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// Int32-to-int32 map sent as field 1 (tag 10). The private setter means Decode and Reset clear
    /// this instance in place.
    /// </summary>
    public Dictionary<int,int> deathSoldiers { get; private set; } = new Dictionary<int,int>();

    /// <summary>
    /// KVK活动数据
    /// </summary>
    [BsonSerializationTargets(SerializationTargets.Database)]
    public KvkActivityBasicData basicData { get; set; } = null;

    /// <summary>
    /// 奖励是否已领取
    /// </summary>
    public bool rewardReceived { get; set; }

    /// <summary>
    /// 皇家极民（个人）活动分数
    /// </summary>
    public long leaderScore { get; set; }
    /// <summary>
    /// Int32-to-int64 map sent as field 7 (tag 58); its values are read and written as 64-bit
    /// varints.
    /// </summary>
    public Dictionary<int,long> recureActivityIds { get; private set; } = new Dictionary<int,long>();

    /// <summary>
    /// 联盟战（联盟）活动分数
    /// </summary>
    public long unionLeaderScore { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        foreach (var kv in deathSoldiers)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // A zero key or value is omitted from the entry, and Decode's defaults bring it back
            // as 0.
            if (kv.Key != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kv.Key);
            }
            if (kv.Value != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(kv.Value);
            }
            writer.WriteMessageEnd();
        }
        // Written only when set, so a null basicData sends nothing and decodes back to null.
        if (basicData != null)
        {
            writer.WriteTag(18);
            writer.WriteMessageStart();
            if (basicData != null)
            {
                basicData.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        if (rewardReceived != default)
        {
            writer.WriteTag(24);
            writer.WriteBool(rewardReceived);
        }
        // Both scores are 64-bit and written only when non-zero. Fields 5 and 6 give tags 40 and
        // 48.
        if (leaderScore != default)
        {
            writer.WriteTag(40);
            writer.WriteInt64(leaderScore);
        }
        if (unionLeaderScore != default)
        {
            writer.WriteTag(48);
            writer.WriteInt64(unionLeaderScore);
        }
        // Each pair is its own field-7 block. For example, {12: 900} writes tag 58, then tag 8,
        // 12, tag 16 and 900 inside the block.
        foreach (var kv in recureActivityIds)
        {
            writer.WriteTag(58);
            writer.WriteMessageStart();
            if (kv.Key != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kv.Key);
            }
            if (kv.Value != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(kv.Value);
            }
            writer.WriteMessageEnd();
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Every member is cleared before reading, so a reused instance does not keep values the
        // stream leaves out.
        deathSoldiers.Clear();
        basicData = null;
        rewardReceived = default;
        leaderScore = default;
        unionLeaderScore = default;
        recureActivityIds.Clear();
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    if (reader.ReadMessageStart())
                    {
                        var key=default(int);
                        var val = default(int);
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8:
                                    key = reader.ReadInt32();
                                    break;
                                case 16:
                                    val = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws if a key repeats across entries.
                        deathSoldiers.Add(key,val);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 18:
                    // Created as soon as tag 18 appears, so an empty nested message still gives a
                    // non-null object.
                    basicData = new KvkActivityBasicData();
                    if (reader.ReadMessageStart())
                    {
                        basicData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 24:
                    rewardReceived = reader.ReadBool();
                    break;
                case 40:
                    leaderScore = reader.ReadInt64();
                    break;
                case 48:
                    unionLeaderScore = reader.ReadInt64();
                    break;
                case 58:
                    if (reader.ReadMessageStart())
                    {
                        var key=default(int);
                        // The value starts as a long, matching the 64-bit read for tag 16 below.
                        var val = default(long);
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8:
                                    key = reader.ReadInt32();
                                    break;
                                case 16:
                                    val = reader.ReadInt64();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        recureActivityIds.Add(key,val);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    // Unknown tags are skipped rather than misread.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        deathSoldiers.Clear();
        basicData = null;
        rewardReceived = default;
        leaderScore = default;
        unionLeaderScore = default;
        recureActivityIds.Clear();
    }
}
} // namespace alteria 
