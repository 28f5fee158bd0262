/*
 * Holds one changed value for a SetChangeInfo entry (a long value, an int priority and a long
 * timestamp) and converts it to and from the protobuf wire format. The fields are varints under
 * tags 8, 16 and 24. Encode omits zeros, and Decode and Reset set all three back to 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class SetChangeItem : GARBEZO.Google.Protobuf.IMessage
    {
       
        public long numericValue
        {
            get;
            set;
        }
        public int priority
        {
            get;
            set;
        }
        public long timestamp
        {
            get;
            set;
        }
        
        /// <summary>
        /// Only nonzero fields produce bytes. An all-zero item encodes to an empty body, yet
        /// SetChangeInfo still reads it back as a non-null item.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (numericValue != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(numericValue);
            }
            if (priority != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(priority);
            }
            if (timestamp != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(timestamp);
            }
        }

        /// <summary>
        /// Fields are reset before reading, so any field missing from this stream decodes as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            numericValue = default;
            priority = default;
            timestamp = default;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            // Unknown tags, and known field numbers with an unexpected wire type,
                            // are skipped rather than read.
                            reader.SkipLastField();
                            break;
                        }
                    case 8:
                        {
                            numericValue = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            priority = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            timestamp = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Leaves the item in the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            numericValue = default;
            priority = default;
            timestamp = default;
            
        }
    }
}
