//csharp
namespace alteria
{
    /// <summary>
    /// Notification carrying one activity id in field 1; it has no reply type and no error code,
    /// unlike the Req and Ack classes.
    /// </summary>
    public sealed class RemoveServerGvGsNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // An id of 0 is not written, and Decode, which zeroes it first, yields 0 when the
            // field is absent.
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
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
