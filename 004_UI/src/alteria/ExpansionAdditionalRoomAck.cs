/*
 * Response with an error code in field 1004 and an additionalCount in field 1, both varints.
 * Encode leaves out zeros. Decode zeroes both fields, then reads tags until the input ends and
 * skips any other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ExpansionAdditionalRoomAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public int additionalCount { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.additionalCount != 0)
            {
                // Tag 8 is (1 << 3) | 0. errCode's tag 8032, (1004 << 3) | 0, is written first,
                // but Decode accepts the two fields in either order.
                writer.WriteTag(8);
                writer.WriteInt32(this.additionalCount);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.additionalCount = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 8032U)
                    {
                        reader.SkipLastField();
                    }
                    else
                    {
                        this.errCode = reader.ReadInt32();
                    }
                }
                else
                {
                    this.additionalCount = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
            this.additionalCount = 0;
        }
    }
}
