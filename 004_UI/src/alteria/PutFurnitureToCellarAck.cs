/*
 * Response to moving an item to storage: an error code, the item's 64-bit ID, and an
 * occupyCapacity count. Encode writes each field only when it is non-zero, errCode first. Decode
 * zeroes all three before reading, so missing fields come back as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PutFurnitureToCellarAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public long ID { get; set; }
        public int occupyCapacity { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.ID != 0L)
            {
                writer.WriteTag(8);
                // ID is written with WriteInt64 under tag 8 (field 1, varint), which matches the
                // long read by ReadInt64 in Decode.
                writer.WriteInt64(this.ID);
            }
            if (this.occupyCapacity != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.occupyCapacity);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.ID = 0L;
            this.occupyCapacity = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 16U)
                    {
                        if (num != 8032U)
                        {
                            // Any other tag is skipped, including a field-2 entry sent with a
                            // non-varint wire type.
                            reader.SkipLastField();
                        }
                        else
                        {
                            this.errCode = reader.ReadInt32();
                        }
                    }
                    else
                    {
                        // Tag 16 is (2 << 3) | 0, field 2 as a varint. A repeated tag 16
                        // overwrites the earlier value.
                        this.occupyCapacity = reader.ReadInt32();
                    }
                }
                else
                {
                    this.ID = reader.ReadInt64();
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
            this.ID = 0L;
            this.occupyCapacity = 0;
        }
    }
}
