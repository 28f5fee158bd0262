/*
 * Request carrying one skinID in field 1 (tag 8, varint). Encode leaves out 0, and Decode resets
 * it to 0, keeps the last tag-8 value, and skips other tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names UnlockFurnitureSkinAck, which returns the skinID under the same tag 8.
    /// </summary>
    [ResponseType("UnlockFurnitureSkinAck")]
    public sealed class UnlockFurnitureSkinReq : IRequest, IMessage
    {
        public int skinID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.skinID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.skinID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.skinID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.skinID = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.skinID = 0;
        }
    }
}
