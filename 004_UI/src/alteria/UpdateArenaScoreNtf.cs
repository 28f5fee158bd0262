/*
 * Notification carrying one int64 score as field 1 (tag 8). Encode leaves out a zero score,
 * producing an empty message. Decode resets score to 0, keeps the last tag 8 value if several
 * arrive, and skips every other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateArenaScoreNtf : IMessage
    {
        public long score { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (score != 0L)
            {
                writer.WriteTag(8); writer.WriteInt64(score);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            score = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        score = reader.ReadInt64();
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
            score = 0L;
        }
    }
}
