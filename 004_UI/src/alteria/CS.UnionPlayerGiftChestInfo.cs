/*
 * Holds a gift chest's id, level and current score and converts them to and from protobuf varint
 * fields 1 to 3 (tags 8, 16 and 24). Encode leaves out any zero value, and Decode zeroes all three
 * before reading, so an omitted field comes back as 0. Unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionPlayerGiftChestInfo : IMessage
    {
        public long chestID { get; set; }

        public int chestLevel { get; set; }

        public int curScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (chestID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(chestID);
            }
            if (chestLevel != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(chestLevel);
            }
            // curScore is an int32 field, unlike chestID, which is int64, so Decode reads it with
            // ReadInt32 to match.
            if (curScore != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(curScore);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            chestID = 0L;
            chestLevel = 0;
            curScore = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        chestID = reader.ReadInt64();
                        break;
                    case 16:
                        chestLevel = reader.ReadInt32();
                        break;
                    case 24:
                        curScore = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            chestID = 0L;
            chestLevel = 0;
            curScore = 0;
        }

    }

}
