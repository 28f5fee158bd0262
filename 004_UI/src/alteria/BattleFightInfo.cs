/*
 * Converts a compact fight record (finish time, result code, damage and target ID) to and from the
 * protobuf wire format, omitting default values. UnionPirateUnitInfo and UnionShipUnitInfo embed
 * it both as a single attack record and as a list of records.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class BattleFightInfo : IMessage
    {
        public long fightFinishTime { get; set; }

        public ResultType result { get; set; }

        public long hurt { get; set; }

        public long targetID { get; set; }

        /// <summary>
        /// Field numbers run 1 to 4 in this order. For example, hurt = 150 writes tag 24 ((3
        /// &lt;&lt; 3) | 0) followed by the value 150, while hurt = 0 writes nothing and decodes
        /// back as 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.fightFinishTime != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.fightFinishTime);
            }

            if (this.result != ResultType.Success)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.result);
            }

            if (this.hurt != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.hurt);
            }

            if (this.targetID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.targetID);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            this.fightFinishTime = 0L;
            this.result = ResultType.Success;
            this.hurt = 0L;
            this.targetID = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.fightFinishTime = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            this.result = (ResultType)reader.ReadEnum();
                            break;
                        }
                    case 24:
                        {
                            this.hurt = reader.ReadInt64();
                            break;
                        }
                    case 32:
                        {
                            this.targetID = reader.ReadInt64();
                            break;
                        }
                    default:
                        {
                            // Unknown tags are skipped rather than failing the decode. This
                            // includes a known field number sent with another wire type, for
                            // example tag 10 instead of 8 for field 1.
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        public void Reset()
        {
            this.fightFinishTime = 0L;
            this.result = ResultType.Success;
            this.hurt = 0L;
            this.targetID = 0L;

        }
    }
}
