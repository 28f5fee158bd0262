/*
 * Request carrying only a roomID in field 1 (tag 8 = 1 << 3, varint). Encode leaves it out when it
 * is 0. Decode clears it before reading and skips any other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names FinishExpansionRoomAck as the matching response type, which echoes roomID together
    /// with an errCode.
    /// </summary>
    [ResponseType("FinishExpansionRoomAck")]
    public sealed class FinishExpansionRoomReq : IRequest, IMessage
    {
        public int roomID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.roomID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.roomID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.roomID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.roomID = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.roomID = 0;
        }
    }
}
