/*
 * Carries two 64-bit values, activityID and addScore, as a protobuf-style message. Encode writes
 * each non-zero value with its tag. Decode resets both to zero, then reads tags until the stream
 * reports 0. Reset restores the same zero state.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    public sealed class AddWonderPlayerScoreNtf : IMessage
    {
        public long activityID { get; set; }
        public long addScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // A zero value is left out entirely, so a reader gets it back only through Decode's
            // reset. Tag 8 is field 1 with varint wire type (1 << 3 | 0).
            if (activityID != 0L)
            {
                writer.WriteTag(8); writer.WriteInt64(activityID);
            }
            if (addScore != 0L)
            {
                writer.WriteTag(16); writer.WriteInt64(addScore);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityID = 0L;
            addScore = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        addScore = reader.ReadInt64();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
            activityID = 0L;
            addScore = 0L;
        }
    }
}
