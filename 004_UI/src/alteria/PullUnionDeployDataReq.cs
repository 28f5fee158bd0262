//csharp
namespace alteria
{
    /// <summary>
    /// Request with a single activity id; the attribute names PullUnionDeployDataAck as its reply
    /// type.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("PullUnionDeployDataAck")]
    public sealed class PullUnionDeployDataReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Field 1 as a varint long; nothing is written when the id is 0, so such a request
            // encodes to zero bytes.
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Zeroed first so a missing field decodes as 0; unknown tags below are skipped.
            activityID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    default:
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            activityID = 0L;
        }
    }
}
