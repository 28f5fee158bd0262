/*
 * Request to collect output from one furniture item, identified by its 64-bit ID as field 1 (tag
 * 8), with ReceiveFurnitureProductionAck as its reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 领取产出
    /// </summary>
	[ResponseType("ReceiveFurnitureProductionAck")]
    public sealed class ReceiveFurnitureProductionReq: IRequest {
        /// <summary>
        /// 家具ID
        /// </summary>
                public long ID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // An ID of zero is not sent and decodes back as zero.
            if(ID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(ID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            ID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    ID = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            ID = 0L;
        }
    }
}
