//csharp
namespace alteria
{
    /// <summary>
    /// Notification with an activity id, a GvGStates status and a round count in fields 1 to 3;
    /// each is omitted when its value is 0.
    /// </summary>
    public sealed class UpdateGvGMatchStatusNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public GvGStates status { get; set; }
        public int roundCount { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            // The enum is sent as its int value through WriteEnum; a status whose underlying value
            // is 0 is not written at all.
            if(status != 0)
            {
                writer.WriteTag(16u);
                writer.WriteEnum((int)status);
            }
            if(roundCount != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(roundCount);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityID = 0L;
            // Fields are reset before reading, so an input without tag 16 leaves status at
            // GvGStates.None.
            status = GvGStates.None;
            roundCount = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 16:
                    // The number read is cast to GvGStates without a range check, so an undeclared
                    // value is stored unchanged.
                    status = (GvGStates)reader.ReadEnum();
                    break;
                    case 24:
                    roundCount = reader.ReadInt32();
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
            status = GvGStates.None;
            roundCount = 0;
        }
    }
}
