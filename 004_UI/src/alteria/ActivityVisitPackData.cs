/*
 * Carries one daily-claim flag and converts it to and from protobuf wire format, writing field 1
 * (tag 8) only when the flag is true.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityVisitPackData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 是否领取每日奖励
    /// </summary>
    public bool dailyReceived { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        if (dailyReceived != default)
        {
            writer.WriteTag(8);
            writer.WriteBool(dailyReceived);
        }
    }
    
    /// <summary>
    /// The flag is reset first, so a stream without tag 8 decodes as false. Any other tag is
    /// skipped.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        dailyReceived = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    dailyReceived = reader.ReadBool();
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        // Same clearing as the start of Decode.
        dailyReceived = default;
    }
}
} // namespace alteria 
