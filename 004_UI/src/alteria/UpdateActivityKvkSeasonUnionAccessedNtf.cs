//csharp
namespace alteria
{
    /// <summary>
    /// Notification carrying only an activity id, as an int64 varint in field 1; it implements
    /// IMessage alone, with no reply type.
    /// </summary>
    public sealed class UpdateActivityKvkSeasonUnionAccessedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long activityId { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Skipped when 0, so an empty payload and activity 0 are the same on the wire.
            if(activityId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityId);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reset before the loop so a reused instance does not keep an old id.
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
