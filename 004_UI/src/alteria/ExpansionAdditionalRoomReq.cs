/*
 * Request carrying one boolean flag, useGem, in field 1. Decode clears it, sets it from tag 8, and
 * skips any other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("ExpansionAdditionalRoomAck")]
    public sealed class ExpansionAdditionalRoomReq : IRequest, IMessage
    {
        public bool useGem { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.useGem)
            {
                // Only true is written, so false and absent decode the same way. WriteBool stores
                // the flag as a varint under tag 8.
                writer.WriteTag(8);
                writer.WriteBool(this.useGem);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.useGem = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.useGem = reader.ReadBool();
                }
            }
        }
        public void Reset()
        {
            this.useGem = false;
        }
    }
}
