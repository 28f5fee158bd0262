/*
 * Response holding an error code in field 1004 (tag 8032) and a roomID in field 1 (tag 8). Encode
 * writes errCode before roomID, and each only when it is non-zero. Decode zeroes both fields, then
 * sets them from whichever tags arrive, in any order.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PayExpansionRoomAck : IResponse, IMessage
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
                // If tag 8 appears twice, roomID keeps the last value. Unmatched tags fall through
                // to SkipLastField.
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
