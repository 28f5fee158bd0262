/*
 * Holds healing state for an event and converts it to and from protobuf wire format. The state is
 * two soldier-count dictionaries keyed by type, several rate and help counters, and a help-request
 * flag. The dictionaries are written as repeated key/value entries under fields 1 and 2. The six
 * scalars are written as varints under fields 3 to 8, only when non-default. Decode clears every
 * member and fills whatever fields arrive, in any order, and Reset performs the same clearing so
 * the instance can be reused.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityReviveData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// Int32-to-int32 map sent as field 1 (tag 10). The private setter keeps one instance, which
    /// Decode and Reset clear in place.
    /// </summary>
    public Dictionary<int,int> deathSoldiers { get; private set; } = new Dictionary<int,int>();

    /// <summary>
    /// 玩家治疗的兵种 key：兵种 value：数量
    /// </summary>
    public Dictionary<int,int> cureSoldiers { get; private set; } = new Dictionary<int,int>();

    /// <summary>
    /// 治愈的伤兵的投票分数
    /// </summary>
    public int curReviveRate { get; set; }

    /// <summary>
    /// 帮助izieji治疗伤兵的玩家数
    /// </summary>
    public int helpedTimes { get; set; }

    /// <summary>
    /// 使用急救包能加速率
    /// </summary>
    public int helpCount { get; set; }

    /// <summary>
    /// 已使用急救包的次数
    /// </summary>
    public int usedCount { get; set; }

    /// <summary>
    /// 玩家通过急救包获得的治疗加速百分比
    /// </summary>
    public int alreadyReviveRate { get; set; }

    /// <summary>
    /// 当前以是否发起了求助（0-未发起 1已发起）
    /// </summary>
    public bool isRequestHelp { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // Each pair is its own entry. For example, {3: 40} writes tag 10, then inside the entry
        // tag 8, 3, tag 16 and 40.
        foreach (var kv in deathSoldiers)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // A zero key or count is omitted from the entry and comes back as 0 from Decode's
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
        // cureSoldiers uses the same entry layout under field 2, tag 18 = (2 << 3) | 2.
        foreach (var kv in cureSoldiers)
        {
            writer.WriteTag(18);
            writer.WriteMessageStart();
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
        // Scalars use varint tags equal to the field number shifted left by 3, from 24 to 64 for
        // fields 3 to 8. They are omitted when 0 or false.
        if (curReviveRate != default)
        {
            writer.WriteTag(24);
            writer.WriteInt32(curReviveRate);
        }
        if (helpedTimes != default)
        {
            writer.WriteTag(32);
            writer.WriteInt32(helpedTimes);
        }
        if (helpCount != default)
        {
            writer.WriteTag(40);
            writer.WriteInt32(helpCount);
        }
        if (usedCount != default)
        {
            writer.WriteTag(48);
            writer.WriteInt32(usedCount);
        }
        if (alreadyReviveRate != default)
        {
            writer.WriteTag(56);
            writer.WriteInt32(alreadyReviveRate);
        }
        if (isRequestHelp != default)
        {
            writer.WriteTag(64);
            writer.WriteBool(isRequestHelp);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Clearing first keeps a reused instance from mixing old values with newly decoded ones.
        deathSoldiers.Clear();
        cureSoldiers.Clear();
        curReviveRate = default;
        helpedTimes = default;
        helpCount = default;
        usedCount = default;
        alreadyReviveRate = default;
        isRequestHelp = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    if (reader.ReadMessageStart())
                    {
                        // Key and value start at 0, so a part that Encode left out of the entry
                        // decodes as 0.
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
                        // Dictionary.Add throws if a key appears in two entries of the stream.
                        deathSoldiers.Add(key,val);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 18:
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
                        // As with deathSoldiers, a repeated key here makes Add throw.
                        cureSoldiers.Add(key,val);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 24:
                    curReviveRate = reader.ReadInt32();
                    break;
                case 32:
                    helpedTimes = reader.ReadInt32();
                    break;
                case 40:
                    helpCount = reader.ReadInt32();
                    break;
                case 48:
                    usedCount = reader.ReadInt32();
                    break;
                case 56:
                    alreadyReviveRate = reader.ReadInt32();
                    break;
                case 64:
                    isRequestHelp = reader.ReadBool();
                    break;
                default:
                    // Unrecognized tags are skipped so that the remaining fields are still read.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Mirrors the clearing at the start of Decode; a member added to one belongs in both.
    /// </summary>
    public void Reset()
    {
        deathSoldiers.Clear();
        cureSoldiers.Clear();
        curReviveRate = default;
        helpedTimes = default;
        helpCount = default;
        usedCount = default;
        alreadyReviveRate = default;
        isRequestHelp = default;
    }
}
} // namespace alteria 
