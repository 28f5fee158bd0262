/*
 * Holds one blueprint record and converts it to and from the protobuf wire format through the
 * CodedOutputStream and CodedInputStream of the bundled protobuf library. Encode writes only the
 * fields that differ from their defaults. Decode first clears every field and then fills in those
 * whose tags appear in the stream. Reset returns the object to that same cleared state, so one
 * instance can be reused across reads.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class BlueprintData : GARBEZO.Google.Protobuf.IMessage
    {
       
        public int cfgID
        {
            get;
            set;
        }
        public int totalCount
        {
            get;
            set;
        }
        public int starLevel
        {
            get;
            set;
        }
        public BlueprintState bpState
        {
            get;
            set;
        }
        public long sortTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Each tag is the field number shifted left three bits, with wire type 0 (varint) in the
        /// low bits. Tags 8, 16, 24 and 32 are fields 1 to 4, and 56 is field 7 (7 &lt;&lt; 3 =
        /// 56), so field numbers 5 and 6 are never written here.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (cfgID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(cfgID);
            }
            if (totalCount != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(totalCount);
            }
            if (starLevel != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(starLevel);
            }
            // An enum value that converts to 0 counts as default and is left out. A reader then
            // gets 0 back for bpState, which matches the value Decode assigns before reading.
            if (bpState != default)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)bpState);
            }
            if (sortTime != default)
            {
                writer.WriteTag(56);
                writer.WriteInt64(sortTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            cfgID = default;
            totalCount = default;
            starLevel = default;
            bpState = default;
            sortTime = default;
            
            // A tag of 0 ends the loop. The switch matches whole tags, so a known field number
            // that arrives with a different wire type falls to default and is skipped rather than
            // read.
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    case 8:
                        {
                            cfgID = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            totalCount = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            starLevel = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            // The raw integer is cast with no range check, so a number that
                            // matches no named BlueprintState member is kept as that number.
                            bpState = (global::alteria.BlueprintState)reader.ReadEnum();
                            break;
                        }
                    case 56:
                        {
                            sortTime = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            cfgID = default;
            totalCount = default;
            starLevel = default;
            bpState = default;
            sortTime = default;
            
        }
    }
}
