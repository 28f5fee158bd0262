/*
 * Response carrying only an error code, as a varint under tag 8032 (field 1004). A code of 0 is
 * not written, and Decode resets the field to 0 before reading, so an absent code means 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class GetAllGoalRewardAck : IResponse, IMessage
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
                // Every other tag is skipped rather than rejected.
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
