/*
 * Stores two integer fields and converts them to and from the protobuf wire format. Encode writes
 * each nonzero value as a tagged varint. Decode zeroes both fields, then reads tags until ReadTag
 * returns 0 and skips any tag it does not know. Reset restores the same zero state without reading
 * anything.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class ActivityDailyRankData : IMessage
    {
        public int step { get; set; }

        public int rankType { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (step != 0) 
            {
                // Tag 16 is field 2 with wire type 0 (16 >> 3 = 2, 16 & 7 = 0); the 24 used for
                // rankType is field 3 in the same way.
                writer.WriteTag(16);
                writer.WriteInt32(step);
            }

            if (rankType != 0) 
            {
                writer.WriteTag(24);
                writer.WriteInt32(rankType);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            step = 0;
            rankType = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 16: 
                        step = reader.ReadInt32();
                        break;
                    case 24: 
                        rankType = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            step = 0;
            rankType = 0;
        }
    }
}
