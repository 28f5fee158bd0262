/*
 * Converts one fight record (a result code, two nested UnitFightSummary values and two 64-bit
 * numbers) to and from the protobuf wire format. Encode writes only fields that differ from their
 * defaults. Decode restores every default and then overwrites fields from the tags it finds, and
 * Reset applies the same defaults, so an omitted field always reads back as its default.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class BattleFightData : IMessage
    {
        public ResultType result { get; set; }

        public UnitFightSummary attack { get; set; }

        public UnitFightSummary hit { get; set; }

        public long fightFinishTime { get; set; }

        public long hurt { get; set; }

        /// <summary>
        /// Each tag is (field number &lt;&lt; 3) | wire type, so 8 is field 1 as a varint and 18 is
        /// field 2 as a length-delimited block. With result Success, both summaries null and both
        /// numbers zero, nothing is written at all.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.result != ResultType.Success)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.result);
            }

            if (this.attack != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.attack != null) { this.attack.Encode(writer); }
                writer.WriteMessageEnd();
            }

            if (this.hit != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.hit != null) { this.hit.Encode(writer); }
                writer.WriteMessageEnd();
            }

            if (this.fightFinishTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.fightFinishTime);
            }

            if (this.hurt != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.hurt);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults are set first because Encode leaves them off the wire. Without this step, a
            // field missing from the input would keep the value left by an earlier Decode.
            this.result = ResultType.Success;
            this.attack = null;
            this.hit = null;
            this.fightFinishTime = 0L;
            this.hurt = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.result = (ResultType)reader.ReadEnum();
                            break;
                        }
                    case 18:
                        {
                            // A repeated tag 18 replaces attack instead of merging into it, so the
                            // last occurrence wins. If ReadMessageStart returns false, attack
                            // stays a new, undecoded summary rather than null.
                            this.attack = new UnitFightSummary();
                            if (reader.ReadMessageStart()) { this.attack.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 26:
                        {
                            this.hit = new UnitFightSummary();
                            if (reader.ReadMessageStart()) { this.hit.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 32:
                        {
                            this.fightFinishTime = reader.ReadInt64();
                            break;
                        }
                    case 40:
                        {
                            this.hurt = reader.ReadInt64();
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
            this.result = ResultType.Success;
            this.attack = null;
            this.hit = null;
            this.fightFinishTime = 0L;
            this.hurt = 0L;

        }
    }
}
