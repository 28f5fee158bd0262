//csharp
namespace alteria
{
    /// <summary>
    /// Request holding one activity id; the attribute names G2MActivityKvkSeasonEndAck as its reply
    /// type.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("G2MActivityKvkSeasonEndAck")]
    public sealed class G2MActivityKvkSeasonEndReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long activityId { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Tag 8 is field 1 as a varint; an id of 0 writes nothing, so an empty request and one
            // for activity 0 encode alike.
            if(activityId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityId);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityId = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityId = reader.ReadInt64();
                    break;
                    default:
                    // Unknown tags are skipped, so extra fields from a newer sender don't stop
                    // decoding.
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            activityId = 0L;
        }
    }
}
