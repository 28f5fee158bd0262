/*
 * Converts a unit ID, a create time, a nested Coord position and a 32-bit config ID to and from
 * the protobuf wire format. Encode skips zeros and a null position, and Decode and Reset start
 * from those same defaults, so absent fields read back as 0 or null.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PackRallyMonsterInfo : IMessage
    {
        public long unitID { get; set; }

        public long createTime { get; set; }

        public Coord position { get; set; }

        public int packRallyCfgID { get; set; }

        /// <summary>
        /// packRallyCfgID is written with WriteInt32 under tag 32 (field 4), while the two long
        /// fields use WriteInt64. Decode must use the matching read for each tag.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }

            if (this.createTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.createTime);
            }

            if (this.position != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.position != null) { this.position.Encode(writer); }
                writer.WriteMessageEnd();
            }

            if (this.packRallyCfgID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.packRallyCfgID);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            this.unitID = 0L;
            this.createTime = 0L;
            this.position = null;
            this.packRallyCfgID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.unitID = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            this.createTime = reader.ReadInt64();
                            break;
                        }
                    case 26:
                        {
                            // Once tag 26 appears, position becomes a new Coord even when
                            // ReadMessageStart returns false. A repeated tag 26 replaces the
                            // earlier position instead of merging.
                            this.position = new Coord();
                            if (reader.ReadMessageStart()) { this.position.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 32:
                        {
                            this.packRallyCfgID = reader.ReadInt32();
                            break;
                        }
                    default:
                        {
                            // Unknown tags are skipped instead of failing the decode.
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        public void Reset()
        {
            this.unitID = 0L;
            this.createTime = 0L;
            this.position = null;
            this.packRallyCfgID = 0;

        }
    }
}
