/*
 * Request naming one item by a 64-bit ID in field 1 (tag 8). An ID of 0 is not written, and Decode
 * resets ID to 0 before reading.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names PutFurnitureToCellarAck, which echoes the ID along with errCode and occupyCapacity.
    /// </summary>
    [ResponseType("PutFurnitureToCellarAck")]
    public sealed class PutFurnitureToCellarReq : IRequest, IMessage
    {
        public long ID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.ID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.ID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.ID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.ID = reader.ReadInt64();
                }
            }
        }
        public void Reset()
        {
            this.ID = 0L;
        }
    }
}
