/*
 * Holds an activity id and a status value and converts them to and from protobuf wire format, as
 * varint fields 1 and 2 that are written only when non-zero.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ArkActivityData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 活动编号id（为了后面版本兼容更新处理）
    /// </summary>
    public long arkActivityId { get; set; }

    /// <summary>
    /// 子活动状态：0-未开启，1-开启
    /// </summary>
    public int arkActivityStatus { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        if (arkActivityId != default)
        {
            writer.WriteTag(8);
            writer.WriteInt64(arkActivityId);
        }
        // A status of 0 is not written, and Decode's reset turns the missing field back into 0.
        if (arkActivityStatus != default)
        {
            writer.WriteTag(16);
            writer.WriteInt32(arkActivityStatus);
        }
    }
    
    /// <summary>
    /// Both members are reset first, then tags 8 and 16 fill them; any other tag is skipped.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        arkActivityId = default;
        arkActivityStatus = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    arkActivityId = reader.ReadInt64();
                    break;
                case 16:
                    arkActivityStatus = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        arkActivityId = default;
        arkActivityStatus = default;
    }
}
} // namespace alteria 
