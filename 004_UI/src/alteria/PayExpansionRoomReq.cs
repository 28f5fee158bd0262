/*
 * Request carrying only a roomID as a varint in field 1 (tag 8). Encode leaves it out when it is
 * 0, and Decode clears it first and skips every other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Pairs this request with PayExpansionRoomAck, whose roomID uses the same tag 8.
    /// </summary>
    [ResponseType("PayExpansionRoomAck")]
    public sealed class PayExpansionRoomReq : IRequest, IMessage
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
