//csharp
namespace alteria
{
    /// <summary>
    /// Notification with an activity id in field 1 and a matchSuccess flag in field 2.
    /// </summary>
    public sealed class UpdateGvGMatchSuccessNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public bool matchSuccess { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            // Only true is written (tag 16); false is the decoder's default, so leaving it out
            // still decodes as false.
            if(matchSuccess != false)
            {
                writer.WriteTag(16u);
                writer.WriteBool(matchSuccess);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both are reset first; for an input holding only field 1 with value 42, Decode yields
            // activityID 42 and matchSuccess false.
            activityID = 0L;
            matchSuccess = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 16:
                    // A repeated tag 16 keeps the last value read.
                    matchSuccess = reader.ReadBool();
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
            matchSuccess = false;
        }
    }
}
