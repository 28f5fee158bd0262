/*
 * Reply carrying an error code (field 1004) and an opaque byte payload (field 1, length-delimited,
 * tag 10). Absence of the payload is marked by null, not by zero length. Encode writes it whenever
 * it is non-null, so an empty array is still sent, and Decode sets it to null before reading.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ClientExchangeKeyAck: IResponse {
                public int errCode { get; set; }
                public byte[] data { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(data != null)
            {
                writer.WriteTag(10);
                writer.WriteBytes(data);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            data = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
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
            errCode = 0;
            data = null;
        }
    }
}
