/*
 * Request carrying one byte-array payload as field 1 (tag 10, length-delimited), with
 * ClientExchangeKeyAck named as its reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("ClientExchangeKeyAck")]
    public sealed class ClientExchangeKeyReq: IRequest {
                public byte[] data { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Only null means no field; a zero-length array is still written with its tag.
            if(data != null)
            {
                writer.WriteTag(10);
                writer.WriteBytes(data);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Starts from null, so an input without tag 10 leaves data null.
            data = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 10:
                    data = reader.ReadBytes();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            data = null;
        }
    }
}
