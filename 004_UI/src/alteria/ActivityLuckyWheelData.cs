/*
 * Holds daily and total usage counters, a skip-animation flag, a reward counter and a gift id, and
 * converts them to and from protobuf wire format. Every member is a scalar sent as a varint field
 * numbered 1 through 6, with tags 8 to 48 in steps of 8. Each is omitted when zero or false, and
 * Decode restores that default. Reset clears the same six members.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityLuckyWheelData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 每天已经用掉了的免费次数
    /// </summary>
    public int dailyUsedFreeCount { get; set; }

    /// <summary>
    /// 每天消耗次数
    /// </summary>
    public int dailyUsedCount { get; set; }

    /// <summary>
    /// 是否跳过动画
    /// </summary>
    public bool isSKipAnim { get; set; }

    /// <summary>
    /// 累计获得S奖励次数
    /// </summary>
    public int obtainSRewardCount { get; set; }

    /// <summary>
    /// 总共消耗次数
    /// </summary>
    public int totalUsedCount { get; set; }

    /// <summary>
    /// 礼包ID
    /// </summary>
    public long giftId { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // A counter at 0 is not written and costs no bytes; it decodes back to 0.
        if (dailyUsedFreeCount != default)
        {
            writer.WriteTag(8);
            writer.WriteInt32(dailyUsedFreeCount);
        }
        if (dailyUsedCount != default)
        {
            writer.WriteTag(16);
            writer.WriteInt32(dailyUsedCount);
        }
        if (isSKipAnim != default)
        {
            writer.WriteTag(24);
            writer.WriteBool(isSKipAnim);
        }
        if (obtainSRewardCount != default)
        {
            writer.WriteTag(32);
            writer.WriteInt32(obtainSRewardCount);
        }
        if (totalUsedCount != default)
        {
            writer.WriteTag(40);
            writer.WriteInt32(totalUsedCount);
        }
        if (giftId != default)
        {
            // giftId is the only 64-bit member here, so WriteInt64 here and ReadInt64 in Decode
            // must stay paired.
            writer.WriteTag(48);
            writer.WriteInt64(giftId);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Resetting first means a field missing from the stream reads as 0 or false, not a value
        // left from an earlier decode.
        dailyUsedFreeCount = default;
        dailyUsedCount = default;
        isSKipAnim = default;
        obtainSRewardCount = default;
        totalUsedCount = default;
        giftId = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    dailyUsedFreeCount = reader.ReadInt32();
                    break;
                case 16:
                    dailyUsedCount = reader.ReadInt32();
                    break;
                case 24:
                    isSKipAnim = reader.ReadBool();
                    break;
                case 32:
                    obtainSRewardCount = reader.ReadInt32();
                    break;
                case 40:
                    totalUsedCount = reader.ReadInt32();
                    break;
                case 48:
                    giftId = reader.ReadInt64();
                    break;
                default:
                    // Unknown tags are skipped, so an extra field in the stream does not stop
                    // decoding.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Clears the same members Decode resets at its start; keep the two lists in step.
    /// </summary>
    public void Reset()
    {
        dailyUsedFreeCount = default;
        dailyUsedCount = default;
        isSKipAnim = default;
        obtainSRewardCount = default;
        totalUsedCount = default;
        giftId = default;
    }
}
} // namespace alteria 
