/*
 * Reply to a customer deletion holding an error code as field 1004 (tag 8032) and the deleted ID
 * as field 1 (tag 8). Each is written only when nonzero, and Decode zeroes both, then reads tags
 * in any order, skipping unknown ones.
 */
namespace alteria
{
    public sealed class DeleteCustomerAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; } // 错误码
        public long customerID { get; set; } // 删除的id
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(customerID);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Zeroed first, so a reused instance reports 0 for any field the stream leaves out.
            errCode = 0;
            customerID = 0L;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        customerID = reader.ReadInt64();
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
            // Matches the defaults Decode starts from.
            errCode = default(int);
            customerID = default(long);
        }
    }
}
