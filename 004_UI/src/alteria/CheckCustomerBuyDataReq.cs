/*
 * Request listing the customer IDs whose purchase data is wanted; the ResponseType attribute names
 * CheckCustomerBuyDataAck as its reply. The IDs go out packed, as one field 1 block (tag 10)
 * holding the int64 values back to back, and Decode reads values until the block's limit.
 */
using System.Collections.Generic;

namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType("CheckCustomerBuyDataAck")]
    public sealed class CheckCustomerBuyDataReq : GARBEZO.Google.Protobuf.IRequest
    {
        public List<long> customerIDs { get; private set; } = new List<long>(); //购买客人ID
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Written even when the list is empty, producing an empty block that decodes to an
            // empty list.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var item in customerIDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            customerIDs.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Loops on the reader's limit rather than on tags, since the packed
                            // values carry no per-element tag.
                            while (!reader.ReachedLimit)
                            {
                                var element = reader.ReadInt64();
                                customerIDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            customerIDs.Clear();
        }
    }
}
