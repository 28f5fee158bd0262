/*
 * Converts two 64-bit values, a boss ID and a battle start time, to and from the protobuf wire
 * format. BuildingUnitInfo embeds it as its nested field 4.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class BuildingUnionTrapInfo : IMessage
    {
        public long bossID { get; set; }

        public long battleStartTime { get; set; }

        /// <summary>
        /// Zero values are omitted, so an instance with both fields zero encodes to no bytes and
        /// decodes back to both zeros.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.bossID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.bossID);
            }

            if (this.battleStartTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.battleStartTime);
            }

        }

        /// <summary>
        /// Decoding reads until ReadTag returns 0. A field seen more than once keeps the last value
        /// read, and any other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.bossID = 0L;
            this.battleStartTime = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.bossID = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            this.battleStartTime = reader.ReadInt64();
                            break;
                        }
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        public void Reset()
        {
            this.bossID = 0L;
            this.battleStartTime = 0L;

        }
    }
}
