/*
 * Holds one technology's research id, level and experience and encodes them as protobuf varint
 * fields 1 to 3 (tags 8, 16 and 24). exp is int64, while the other two are int32. UnionTechInfo
 * stores these as the values of its techs map. Zero fields are not written, and Decode resets all
 * three first so they read back as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionTechnology : IMessage
    {
        public int researchID { get; set; }

        public int level { get; set; }

        public long exp { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(researchID);
            }
            if (level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
            if (exp != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(exp);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            researchID = 0;
            level = 0;
            exp = 0L;
            uint tag;
            // The loop ends when ReadTag returns 0. Tags other than 8, 16 and 24 are skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        researchID = reader.ReadInt32();
                        break;
                    case 16:
                        level = reader.ReadInt32();
                        break;
                    case 24:
                        exp = reader.ReadInt64();
                        break;
                }
            }
        }

        public void Reset()
        {
            researchID = 0;
            level = 0;
            exp = 0L;
        }

    }

}
