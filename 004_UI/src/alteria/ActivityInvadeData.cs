/*
 * Carries a player's invasion-event state and converts it to and from protobuf wire format. That
 * state is a set of scalars, an int-to-int map and one nested basic-data message. Encode writes
 * each scalar only when it differs from its default, each map pair as its own field-6 entry, and
 * the nested message between start and end markers. Decode first restores every member to its
 * default, then fills whatever fields appear, in any order. Reset performs the same clearing as
 * the start of Decode.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityInvadeData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 是否领取防御奖励
    /// </summary>
    public bool defendRewardReceived { get; set; }

    /// <summary>
    /// 最近一次击败异虫的时间
    /// </summary>
    public long invadeTime { get; set; }

    /// <summary>
    /// debuff终止时间
    /// </summary>
    public long invadeEndTime { get; set; }
    /// <summary>
    /// Int32 keys and values sent as field 6. The setter is private, so Decode and Reset clear this
    /// same dictionary in place rather than replacing it.
    /// </summary>
    public Dictionary<int,int> deathSoldiers { get; private set; } = new Dictionary<int,int>();

    /// <summary>
    /// debuff等级（实际等级+1）
    /// </summary>
    public int debuffLevel { get; set; }

    /// <summary>
    /// 玩家击杀异虫数量（用于击杀次数榜客户端显示）
    /// </summary>
    public long pvpKilledNums { get; set; }
    
    /// <summary>
    /// 异虫活动数据
    /// </summary>
    [BsonSerializationTargets(SerializationTargets.Database)]
    public InvadeActivityBasicData invadeBasicData { get; set; } = null;
    
    /// <summary>
    /// 服务器玩家对应派送赢家任务
    /// </summary>
    public bool triggerServerWinnerTask { get; set; }

    /// <summary>
    /// 玩家异虫入侵次数，用于完成小快任务
    /// </summary>
    public int invasionCount { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // Scalars are omitted at their defaults (false or 0), and Decode restores those defaults,
        // so such values round-trip without being sent. Varint tags are the field number shifted
        // left by 3, e.g. 16 for field 2.
        if (defendRewardReceived != default)
        {
            writer.WriteTag(8);
            writer.WriteBool(defendRewardReceived);
        }
        if (invadeTime != default)
        {
            writer.WriteTag(16);
            writer.WriteInt64(invadeTime);
        }
        if (invadeEndTime != default)
        {
            writer.WriteTag(24);
            writer.WriteInt64(invadeEndTime);
        }
        if (debuffLevel != default)
        {
            writer.WriteTag(32);
            writer.WriteInt32(debuffLevel);
        }
        if (pvpKilledNums != default)
        {
            writer.WriteTag(40);
            writer.WriteInt64(pvpKilledNums);
        }
        // Map entries use tag 50 = (6 << 3) | 2 and follow field 5 in the stream. Decode matches
        // tags in any order, so this placement does not matter to it.
        foreach (var kv in deathSoldiers)
        {
            writer.WriteTag(50);
            writer.WriteMessageStart();
            // A zero key or count is left out of the entry and comes back as 0 through Decode's
            // local defaults.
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
        // Nested message, tag 58 = (7 << 3) | 2, written only when set. Its own fields are written
        // by its Encode between the start and end markers.
        if (invadeBasicData != null)
        {
            writer.WriteTag(58);
            writer.WriteMessageStart();
            if (invadeBasicData != null)
            {
                invadeBasicData.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        if (triggerServerWinnerTask != default)
        {
            writer.WriteTag(64);
            writer.WriteBool(triggerServerWinnerTask);
        }
        // Tag 72 = (9 << 3) | 0, a varint field.
        if (invasionCount != default)
        {
            writer.WriteTag(72);
            writer.WriteInt32(invasionCount);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Every member is reset before reading, so a field absent from the stream ends up at its
        // default instead of keeping a value from a previous decode.
        defendRewardReceived = default;
        invadeTime = default;
        invadeEndTime = default;
        debuffLevel = default;
        pvpKilledNums = default;
        deathSoldiers.Clear();
        invadeBasicData = null;
        triggerServerWinnerTask = default;
        invasionCount = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    defendRewardReceived = reader.ReadBool();
                    break;
                case 16:
                    invadeTime = reader.ReadInt64();
                    break;
                case 24:
                    invadeEndTime = reader.ReadInt64();
                    break;
                case 32:
                    debuffLevel = reader.ReadInt32();
                    break;
                case 40:
                    pvpKilledNums = reader.ReadInt64();
                    break;
                case 50:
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
                        // A key seen in two entries makes Dictionary.Add throw.
                        deathSoldiers.Add(key,val);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 58:
                    // A new instance is created whenever tag 58 appears. So a present but empty
                    // nested message yields a non-null object with default contents.
                    invadeBasicData = new InvadeActivityBasicData();
                    if (reader.ReadMessageStart())
                    {
                        invadeBasicData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 64:
                    triggerServerWinnerTask = reader.ReadBool();
                    break;
                case 72:
                    invasionCount = reader.ReadInt32();
                    break;
                default:
                    // Unrecognized tags are skipped, so fields this class does not know do not
                    // stop decoding.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Mirrors the clearing at the start of Decode; a member added to one needs adding to the
    /// other.
    /// </summary>
    public void Reset()
    {
        defendRewardReceived = default;
        invadeTime = default;
        invadeEndTime = default;
        debuffLevel = default;
        pvpKilledNums = default;
        deathSoldiers.Clear();
        invadeBasicData = null;
        triggerServerWinnerTask = default;
        invasionCount = default;
    }
}
} // namespace alteria 
