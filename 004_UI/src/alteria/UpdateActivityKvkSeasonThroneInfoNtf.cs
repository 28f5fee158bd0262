//csharp
namespace alteria
{
    /// <summary>
    /// Notification with kvkActivityID as an int64 in field 1 and kvkActivityCfgID as an int32 in
    /// field 2; each is omitted when zero.
    /// </summary>
    public sealed class UpdateActivityKvkSeasonThroneInfoNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long kvkActivityID { get; set; }
        public int kvkActivityCfgID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(kvkActivityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(kvkActivityID);
            }
            if(kvkActivityCfgID != 0)
            {
                // Tag 16 is field 2 as a varint; WriteInt32 matches the int type of
                // kvkActivityCfgID, while field 1 uses WriteInt64 for the long id.
                writer.WriteTag(16u);
                writer.WriteInt32(kvkActivityCfgID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields are reset so a partial input leaves the missing one at 0; a repeated tag
            // keeps the last value.
            kvkActivityID = 0L;
            kvkActivityCfgID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    kvkActivityID = reader.ReadInt64();
                    break;
                    case 16:
                    kvkActivityCfgID = reader.ReadInt32();
                    break;
                    default:
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            kvkActivityID = 0L;
            kvkActivityCfgID = 0;
        }
    }
}
