//csharp
namespace alteria
{
    /// <summary>
    /// Request for one activity id; the attribute names LoadServerGvGsAck as its reply type.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("LoadServerGvGsAck")]
    public sealed class LoadServerGvGsReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // activityID is field 1 as a varint and is left out entirely when it is 0.
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Cleared before reading so a reused instance does not keep the previous activity id
            // when the input omits field 1.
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
