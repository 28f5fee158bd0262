/*
 * Request carrying a customer ID and a chosen dialogue branch, naming CustomerFinishDialogueAck as
 * its reply type. Both are varints (tags 8 and 16, fields 1 and 2). Each is written only when
 * nonzero and reset to 0 before Decode reads, so a branch value of 0 is sent as an absent field.
 */
namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType("CustomerFinishDialogueAck")]
    public sealed class CustomerFinishDialogueReq : GARBEZO.Google.Protobuf.IRequest
    {
        public long customerID { get; set; } //购买客人ID
        public int choiceOption { get; set; } //选择分支
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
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
            customerID = 0L;
            choiceOption = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        customerID = reader.ReadInt64();
                        break;
                    // Tag 16 is field 2 with the varint wire type; any other tag is skipped, so
                    // added fields don't stop decoding.
                    case 16:
                        choiceOption = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            customerID = default(long);
            choiceOption = default(int);
        }
    }
}
