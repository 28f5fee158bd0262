/*
 * Reply reporting an error code (field 1004, tag 8032), the customer ID (field 1, int64) and the
 * chosen branch (field 2, int32). Encode writes each only when it is nonzero. Decode zeroes all
 * three before reading, so any omitted field decodes as 0 and tags may arrive in any order.
 */
namespace alteria
{
    public sealed class CustomerFinishDialogueAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; } // 错误码
        public long customerID { get; set; } //购买客人ID
        public int choiceOption { get; set; } //选择分支
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // A customer ID of 0 is never sent, so the receiver cannot tell 0 from an absent ID.
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(customerID);
            }
            if (choiceOption != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(choiceOption);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            customerID = 0L;
            choiceOption = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field numbers match CustomerFinishDialogueReq, which uses the same tags 8
                    // and 16 for the same two values.
                    case 8:
                        customerID = reader.ReadInt64();
                        break;
                    case 16:
                        choiceOption = reader.ReadInt32();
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
            errCode = default(int);
            customerID = default(long);
            choiceOption = default(int);
        }
    }
}
