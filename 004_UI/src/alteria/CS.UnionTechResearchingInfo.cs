/*
 * Holds the research currently running: its research id and three int64 time values (start, end
 * and up time). They are encoded as protobuf varint fields 1 to 4 (tags 8, 16, 24 and 32). Encode
 * omits zero values and Decode zeroes all four before reading, so an omitted field reads back as
 * 0, and unknown tags are skipped. UnionTechInfo carries one of these as a nested message.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionTechResearchingInfo : IMessage
    {
        public int researchID { get; set; }

        public long researchStartTime { get; set; }

        public long researchEndTime { get; set; }

        public long researchUpTime { get; set; }

        /// <summary>
        /// Fields go out in field-number order. Decode still accepts them in any order, because it
        /// dispatches on each tag.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(researchID);
            }
            if (researchStartTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(researchStartTime);
            }
            if (researchEndTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(researchEndTime);
            }
            // researchUpTime is written as an int64 like the other two times. This class does not
            // relate it to the start and end values.
            if (researchUpTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(researchUpTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            researchID = 0;
            researchStartTime = 0L;
            researchEndTime = 0L;
            researchUpTime = 0L;
            uint tag;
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
                        researchStartTime = reader.ReadInt64();
                        break;
                    case 24:
                        researchEndTime = reader.ReadInt64();
                        break;
                    case 32:
                        researchUpTime = reader.ReadInt64();
                        break;
                }
            }
        }

        public void Reset()
        {
            researchID = 0;
            researchStartTime = 0L;
            researchEndTime = 0L;
            researchUpTime = 0L;
        }

    }

}
