/*
 * Response that holds only an error code, stored as a varint in field 1004 (tag 8032 = 1004 << 3).
 * A code of 0 is not written and decodes back to 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class CompleteNewbieGuideAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // Every other tag is skipped, so the message still decodes when extra fields
                // arrive.
                if (num != 8032U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.errCode = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
        }
    }
}
