/*
 * Holds a start timestamp, a list of extra finished sub ids and a level limit, and converts them
 * to and from protobuf wire format. The list travels as one packed block under field 2. The two
 * scalars are written only when non-zero. Decode clears all three before reading, and Reset
 * repeats that.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityLevelGrowthInfo : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 初始时间 ,毫秒时间戳
    /// </summary>
    public long startTime { get; set; }
    /// <summary>
    /// Sent packed as field 2, tag 18 = (2 &lt;&lt; 3) | 2. The private setter keeps one list
    /// instance, which Decode clears in place.
    /// </summary>
    public List<int> extraFinishSubIds { get; private set; } = new List<int>();

    /// <summary>
    /// 最晚等级限制
    /// </summary>
    public int minLimitLevel { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        if (startTime != default)
        {
            writer.WriteTag(8);
            writer.WriteInt64(startTime);
        }
        // The block is written even for an empty list, and that empty block decodes back to an
        // empty list.
        writer.WriteTag(18);
        writer.WriteMessageStart();
        foreach (var msg in extraFinishSubIds)
        {
            writer.WriteInt32(msg);
        }
        writer.WriteMessageEnd();
        
        if (minLimitLevel != default)
        {
            writer.WriteTag(24);
            writer.WriteInt32(minLimitLevel);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        startTime = default;
        extraFinishSubIds.Clear();
        minLimitLevel = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    startTime = reader.ReadInt64();
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        // Values carry no per-element tags, so reading continues until the block's
                        // limit is reached.
                        while (!reader.ReachedLimit)
                        {
                            var key = reader.ReadInt32();
                            extraFinishSubIds.Add(key);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 24:
                    minLimitLevel = reader.ReadInt32();
                    break;
                default:
                    // Unknown tags are skipped, and decoding continues with the next tag.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        startTime = default;
        extraFinishSubIds.Clear();
        minLimitLevel = default;
    }
}
} // namespace alteria 
