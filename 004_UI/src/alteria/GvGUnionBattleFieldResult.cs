/*
 * Holds three integer tallies and round-trips them as protobuf varints under fields 1, 2 and 3
 * (tags 8, 16 and 24). Zero values are not written, and Decode zeroes all three before reading, so
 * an absent field decodes as 0. Reset gives the same result without a stream.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class GvGUnionBattleFieldResult : IMessage
    {
        public int defeatCount { get; set; }

        public int flagCount { get; set; }

        public int score { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (defeatCount != 0) 
            {
                writer.WriteTag(8);
                writer.WriteInt32(defeatCount);
            }

            if (flagCount != 0) 
            {
                writer.WriteTag(16);
                writer.WriteInt32(flagCount);
            }

            if (score != 0) 
            {
                writer.WriteTag(24);
                writer.WriteInt32(score);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            defeatCount = 0;
            flagCount = 0;
            score = 0;
            uint tag;
            // Reads until ReadTag returns 0. A duplicated tag overwrites the earlier value, and
            // any unknown tag is skipped, so extra fields from a sender do not stop decoding.
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 8: 
                        defeatCount = reader.ReadInt32();
                        break;
                    case 16: 
                        flagCount = reader.ReadInt32();
                        break;
                    case 24: 
                        score = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            defeatCount = 0;
            flagCount = 0;
            score = 0;
        }
    }
}
