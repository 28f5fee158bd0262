/*
 * Response holding an error code (tag 8032, field 1004) and a roomID (tag 8, field 1), both 32-bit
 * varints. Encode skips zero values, and Decode zeroes both fields before reading, so missing
 * fields read back as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class FinishExpansionRoomAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public int roomID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.roomID != 0)
            {
                // A roomID of 0 is not sent, so the receiver sees 0 whether the sender left it
                // unset or set it to 0.
                writer.WriteTag(8);
                writer.WriteInt32(this.roomID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.roomID = 0;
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
                    this.roomID = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
            this.roomID = 0;
        }
    }
}
