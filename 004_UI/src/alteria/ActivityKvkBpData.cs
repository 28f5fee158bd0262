/*
 * Holds purchase and claim progress for an event and converts it to and from protobuf wire format.
 * The data is a few flags and levels plus three integer id lists. Encode writes each list as one
 * packed block of varints and each scalar only when non-default. Decode clears everything, then
 * reads each block until the reader reports the block's limit. Reset clears the same members
 * Decode does.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityKvkBpData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 是否购买了特权
    /// </summary>
    public bool purchased { get; set; }

    /// <summary>
    /// 本周任务组ID
    /// </summary>
    public int weekTaskGroupId { get; set; }
    /// <summary>
    /// Claimed ids, sent packed as field 1 (tag 10). The private setter keeps one list instance,
    /// which Decode and Reset clear in place.
    /// </summary>
    public List<int> receivedIds { get; private set; } = new List<int>();
    /// <summary>
    /// Packed as field 2 (tag 18), with the same layout as receivedIds.
    /// </summary>
    public List<int> receivedPackIds { get; private set; } = new List<int>();
    
    /// <summary>
    /// 额外级别领取进度
    /// </summary>
    public int receivedExtraLevel { get; set; }

    /// <summary>
    /// 额外礼包等级领取进度
    /// </summary>
    public int receivedExtraPackLevel { get; set; }
    /// <summary>
    /// Int64 ids packed as field 7, tag 58 = (7 &lt;&lt; 3) | 2.
    /// </summary>
    public List<long> giftIDs { get; private set; } = new List<long>();
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // The block is written even for an empty list, giving an empty length-delimited field that
        // decodes to nothing. Values are bare varints with no per-element tag: [3, 5] becomes tag
        // 10, then 3 and 5 inside the block.
        writer.WriteTag(10);
        writer.WriteMessageStart();
        foreach (var msg in receivedIds)
        {
            writer.WriteInt32(msg);
        }
        writer.WriteMessageEnd();
        
        writer.WriteTag(18);
        writer.WriteMessageStart();
        foreach (var msg in receivedPackIds)
        {
            writer.WriteInt32(msg);
        }
        writer.WriteMessageEnd();
        // Scalars are skipped at default (false or 0), and Decode restores those defaults.
        if (purchased != default)
        {
            writer.WriteTag(24);
            writer.WriteBool(purchased);
        }
        if (weekTaskGroupId != default)
        {
            writer.WriteTag(32);
            writer.WriteInt32(weekTaskGroupId);
        }
        if (receivedExtraLevel != default)
        {
            writer.WriteTag(40);
            writer.WriteInt32(receivedExtraLevel);
        }
        if (receivedExtraPackLevel != default)
        {
            writer.WriteTag(48);
            writer.WriteInt32(receivedExtraPackLevel);
        }
        // Written last although it is field 7; Decode does not depend on tag order.
        writer.WriteTag(58);
        writer.WriteMessageStart();
        foreach (var msg in giftIDs)
        {
            writer.WriteInt64(msg);
        }
        writer.WriteMessageEnd();
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        receivedIds.Clear();
        receivedPackIds.Clear();
        purchased = default;
        weekTaskGroupId = default;
        receivedExtraLevel = default;
        receivedExtraPackLevel = default;
        giftIDs.Clear();
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    if (reader.ReadMessageStart())
                    {
                        // Reads int32 values until the block's limit is reached. They are appended
                        // in stream order, and duplicates are kept.
                        while (!reader.ReachedLimit)
                        {
                            var key = reader.ReadInt32();
                            receivedIds.Add(key);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            var key = reader.ReadInt32();
                            receivedPackIds.Add(key);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 24:
                    purchased = reader.ReadBool();
                    break;
                case 32:
                    weekTaskGroupId = reader.ReadInt32();
                    break;
                case 40:
                    receivedExtraLevel = reader.ReadInt32();
                    break;
                case 48:
                    receivedExtraPackLevel = reader.ReadInt32();
                    break;
                case 58:
                    if (reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            // ReadInt64 here pairs with WriteInt64 in Encode; values beyond the
                            // int32 range need the 64-bit calls on both sides.
                            var key = reader.ReadInt64();
                            giftIDs.Add(key);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        receivedIds.Clear();
        receivedPackIds.Clear();
        purchased = default;
        weekTaskGroupId = default;
        receivedExtraLevel = default;
        receivedExtraPackLevel = default;
        giftIDs.Clear();
    }
}
} // namespace alteria 
