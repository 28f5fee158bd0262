/*
 * Request for a randomly generated customer, naming RandomCustomerAck as its reply type. It
 * carries a creation count and three random seeds as varint fields 1 to 4 (tags 8, 16, 24, 32,
 * each being the field number shifted left three bits). Encode writes each only when nonzero, and
 * Decode zeroes all four before reading, so a seed of 0 travels as an absent field and comes back
 * as 0.
 */
namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType("RandomCustomerAck")]
    public sealed class RandomCustomerReq : GARBEZO.Google.Protobuf.IRequest
    {
        public int createCount { get; set; } // 随机生成客人的次数
        public int createRandomIndex { get; set; } // 随机生成客人的随机种子
        public int asCustomerRandomIndex { get; set; } // 客人本身的随机种子
        public int asBrowserRandomIndex { get; set; } // 客人淘货的随机种子
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (createCount != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(createCount);
            }
            // Each seed is checked on its own, so any of them can be left out independently; with
            // all four at zero the message is empty.
            if (createRandomIndex != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(createRandomIndex);
            }
            if (asCustomerRandomIndex != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(asCustomerRandomIndex);
            }
            if (asBrowserRandomIndex != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(asBrowserRandomIndex);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            createCount = 0;
            createRandomIndex = 0;
            asCustomerRandomIndex = 0;
            asBrowserRandomIndex = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        createCount = reader.ReadInt32();
                        break;
                    case 16:
                        createRandomIndex = reader.ReadInt32();
                        break;
                    case 24:
                        asCustomerRandomIndex = reader.ReadInt32();
                        break;
                    // Tag 32 is 4 << 3 with varint wire type 0; any other tag is skipped.
                    case 32:
                        asBrowserRandomIndex = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            createCount = default(int);
            createRandomIndex = default(int);
            asCustomerRandomIndex = default(int);
            asBrowserRandomIndex = default(int);
        }
    }
}
