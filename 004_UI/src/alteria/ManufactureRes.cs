/*
 * Holds an item id and a quantity for a manufacture result, and converts them to and from the
 * protobuf wire format. Both are varint longs under tags 8 and 16 (fields 1 and 2). Values of 0
 * are not written, and Decode resets both to 0 before reading, so an absent field and zero are
 * treated the same.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ManufactureRes : GARBEZO.Google.Protobuf.IMessage
    {
       
        public long itemID
        {
            get;
            set;
        }
        public long num
        {
            get;
            set;
        }
        
        public void Encode(CodedOutputStream writer)
        {
            if (itemID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(itemID);
            }
            if (num != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(num);
            }
        }

        /// <summary>
        /// Unknown tags, or known fields sent with another wire type, are skipped. Only tags 8 and
        /// 16 set values.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            itemID = default;
            num = default;
            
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
                            itemID = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            num = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Puts the object in the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            itemID = default;
            num = default;
            
        }
    }
}
