/*
 * Holds one progress entry (an id, a finished flag and a progress count) and encodes it as
 * protobuf varint fields 1, 2 and 3 (tags 8, 16 and 24). Zero and false are omitted on write, and
 * Decode resets all three first, so a missing field reads as that default. UnionActivityItemInfo
 * keeps these as the values of its progressItems map.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionActivityProgressItem : IMessage
    {
        public int progressId { get; set; }

        public bool finished { get; set; }

        public long progress { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (progressId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(progressId);
            }
            if (finished)
            {
                writer.WriteTag(16);
                writer.WriteBool(finished);
            }
            // A progress of 0 is not written, so on the wire it cannot be told apart from a value
            // that was never set.
            if (progress != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(progress);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            progressId = 0;
            finished = false;
            progress = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        progressId = reader.ReadInt32();
                        break;
                    case 16:
                        finished = reader.ReadBool();
                        break;
                    case 24:
                        progress = reader.ReadInt64();
                        break;
                }
            }
        }

        public void Reset()
        {
            progressId = 0;
            finished = false;
            progress = 0L;
        }

    }

}
