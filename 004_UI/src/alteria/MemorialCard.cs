/*
 * Holds one memorial card record (id, number, unlock time and level) and converts it to and from
 * the protobuf wire format. All four fields are varints under tags 8, 16, 24 and 32 (fields 1 to
 * 4). Encode omits zeros, and Decode and Reset set every field back to 0, so an absent field and
 * an explicit 0 cannot be told apart.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MemorialCard : GARBEZO.Google.Protobuf.IMessage
    {
       
        public int id
        {
            get;
            set;
        }
        public int number
        {
            get;
            set;
        }
        public long unlockTime
        {
            get;
            set;
        }
        public int level
        {
            get;
            set;
        }
        
        /// <summary>
        /// Fields are written in field-number order. Only nonzero values produce bytes, so an
        /// all-zero card encodes to nothing.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (id != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(id);
            }
            if (number != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(number);
            }
            // unlockTime is the only 64-bit field, so it uses WriteInt64 while the others use
            // WriteInt32.
            if (unlockTime != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(unlockTime);
            }
            if (level != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(level);
            }
        }

        /// <summary>
        /// The reset-then-read order means a field missing from this stream reads as 0, not as a
        /// value left from an earlier Decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            id = default;
            number = default;
            unlockTime = default;
            level = default;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            // Any tag other than the four below is skipped, including a known
                            // field number sent with a non-varint wire type.
                            reader.SkipLastField();
                            break;
                        }
                    case 8:
                        {
                            id = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            number = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            unlockTime = reader.ReadInt64();
                            break;
                        }
                    case 32:
                        {
                            level = reader.ReadInt32();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Gives the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            id = default;
            number = default;
            unlockTime = default;
            level = default;
            
        }
    }
}
