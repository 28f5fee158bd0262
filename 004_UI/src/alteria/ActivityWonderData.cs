/*
 * Holds a winner id, reward and win times, a claim flag and name-change counters, and converts
 * them to and from protobuf wire format. Each of the six scalars is a varint field numbered 1 to 6
 * (tags 8 to 48), written only when non-default. Decode resets them all before reading, and Reset
 * does the same clearing.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityWonderData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 中奖玩家ID
    /// </summary>
    public long winnerPlayerId { get; set; }

    /// <summary>
    /// 奖励有效时间（成功后12小时）
    /// </summary>
    public long winnerEndTime { get; set; }

    /// <summary>
    /// 是否已领取奖励
    /// </summary>
    public bool received { get; set; }

    /// <summary>
    /// 玩家名字修改的次数限制
    /// </summary>
    public int changeNameCount { get; set; }

    /// <summary>
    /// 玩家名字修改的最后修改时间
    /// </summary>
    public long lastChangeNameTs { get; set; }

    /// <summary>
    /// 中奖时间
    /// </summary>
    public long winTime { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // Ids and timestamps are 64-bit and paired with ReadInt64 in Decode; values beyond the
        // int32 range need the 64-bit calls on both sides.
        if (winnerPlayerId != default)
        {
            writer.WriteTag(8);
            writer.WriteInt64(winnerPlayerId);
        }
        if (winnerEndTime != default)
        {
            writer.WriteTag(16);
            writer.WriteInt64(winnerEndTime);
        }
        // Only true is sent; a missing field decodes as false.
        if (received != default)
        {
            writer.WriteTag(24);
            writer.WriteBool(received);
        }
        if (changeNameCount != default)
        {
            writer.WriteTag(32);
            writer.WriteInt32(changeNameCount);
        }
        if (lastChangeNameTs != default)
        {
            writer.WriteTag(40);
            writer.WriteInt64(lastChangeNameTs);
        }
        if (winTime != default)
        {
            writer.WriteTag(48);
            writer.WriteInt64(winTime);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Reset first so that fields absent from the stream end up at 0 or false.
        winnerPlayerId = default;
        winnerEndTime = default;
        received = default;
        changeNameCount = default;
        lastChangeNameTs = default;
        winTime = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    winnerPlayerId = reader.ReadInt64();
                    break;
                case 16:
                    winnerEndTime = reader.ReadInt64();
                    break;
                case 24:
                    received = reader.ReadBool();
                    break;
                case 32:
                    changeNameCount = reader.ReadInt32();
                    break;
                case 40:
                    lastChangeNameTs = reader.ReadInt64();
                    break;
                case 48:
                    winTime = reader.ReadInt64();
                    break;
                default:
                    // Unknown tags are skipped rather than misread.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Clears the same six members Decode resets.
    /// </summary>
    public void Reset()
    {
        winnerPlayerId = default;
        winnerEndTime = default;
        received = default;
        changeNameCount = default;
        lastChangeNameTs = default;
        winTime = default;
    }
}
} // namespace alteria 
