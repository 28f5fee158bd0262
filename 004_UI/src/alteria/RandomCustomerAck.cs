/*
 * Reply to RandomCustomerReq carrying an error code (field 1004, tag 8032), an effective customer
 * capacity (field 1, varint) and a generated customer (nested field 2). Encode writes each only
 * when it is nonzero or non-null. Decode resets all three, then dispatches on each tag, so order
 * on the wire is free and unknown fields are skipped.
 */
namespace alteria
{
    public sealed class RandomCustomerAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; } // 错误码
        public int effectiveCapacity { get; set; } // 有效客人容量
        public CustomerData customerData { get; set; } // 客人数据
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // A capacity of 0 is not sent; Decode's reset to 0 makes an absent field read as zero
            // capacity.
            if (effectiveCapacity != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(effectiveCapacity);
            }
            if (customerData != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (customerData != null)
                {
                    customerData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            effectiveCapacity = 0;
            customerData = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        effectiveCapacity = reader.ReadInt32();
                        break;
                    case 18:
                        // Created before ReadMessageStart, so if that returns false, customerData
                        // is an empty CustomerData rather than null.
                        customerData = new CustomerData();
                        if (reader.ReadMessageStart())
                        {
                            customerData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            // Same defaults Decode starts from, so a reset instance encodes to nothing.
            errCode = default(int);
            effectiveCapacity = default(int);
            customerData = null;
        }
    }
}
