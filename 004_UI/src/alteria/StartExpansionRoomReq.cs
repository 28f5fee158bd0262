/*
 * Asks to start expanding a room: a roomID in field 1 and a useGem flag in field 2, both varints.
 * Encode leaves out 0 and false. Decode clears both fields, reads tags until the input ends, and
 * skips any other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("StartExpansionRoomAck")]
    public sealed class StartExpansionRoomReq : IRequest, IMessage
    {
        public int roomID { get; set; }
        public bool useGem { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.roomID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.roomID);
            }
            if (this.useGem)
            {
                // Tag 16 is (2 << 3) | 0, so here useGem is field 2. StartExpansionRoomAck sends
                // it as field 4 (tag 32), so the two types do not read each other's flag.
                writer.WriteTag(16);
                writer.WriteBool(this.useGem);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.roomID = 0;
            this.useGem = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 16U)
                    {
                        reader.SkipLastField();
                    }
                    else
                    {
                        this.useGem = reader.ReadBool();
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
            this.roomID = 0;
            this.useGem = false;
        }
    }
}
