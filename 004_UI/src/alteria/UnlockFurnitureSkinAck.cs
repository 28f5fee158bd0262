/*
 * Response with an error code (field 1004, tag 8032) and the unlocked skinID (field 1, tag 8),
 * both 32-bit varints. Encode leaves out zero values, and Decode zeroes both fields first, so an
 * omitted field reads as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnlockFurnitureSkinAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public int skinID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.skinID != 0)
            {
                // A skinID of 0 is not sent, so the receiver cannot tell it apart from an unset
                // skinID.
                writer.WriteTag(8);
                writer.WriteInt32(this.skinID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.skinID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // The two tags may arrive in either order, and any other tag is skipped.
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
                    this.skinID = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
            this.skinID = 0;
        }
    }
}
