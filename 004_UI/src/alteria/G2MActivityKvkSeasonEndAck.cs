//csharp
namespace alteria
{
    /// <summary>
    /// Reply to G2MActivityKvkSeasonEndReq, carrying an error code and the activity id; both are
    /// varints and each is omitted when it is zero.
    /// </summary>
    public sealed class G2MActivityKvkSeasonEndAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // errCode uses field 1004 (tag 8032 = 1004 << 3 | 0) and is written before field 1;
            // the decoder accepts this because it switches on the tag, not on the order.
            if(errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if(activityId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityId);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resetting first means a field missing from the input reads as zero.
            errCode = 0;
            activityId = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    errCode = reader.ReadInt32();
                    break;
                    case 8:
                    activityId = reader.ReadInt64();
                    break;
                    default:
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            activityId = 0L;
        }
    }
}
