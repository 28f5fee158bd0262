/*
 * Response to creating an item: an error code, the created Furniture as a nested message, and an
 * occupyCapacity count. Encode writes only the fields that are set, errCode first. Decode clears
 * all three fields and then dispatches on each tag, so the fields may arrive in any order.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class CreateFurnitureAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public Furniture furniture { get; set; }
        public int occupyCapacity { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.furniture != null)
            {
                // Tag 10 is field 1 with wire type 2 (length-delimited), and it holds the nested
                // Furniture.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.furniture != null)
                {
                    this.furniture.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.occupyCapacity != 0)
            {
                // Tag 16 is field 2 as a varint. A capacity of 0 is left out and reads back as 0.
                writer.WriteTag(16);
                writer.WriteInt32(this.occupyCapacity);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.furniture = null;
            this.occupyCapacity = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    if (num != 16U)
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
                        this.occupyCapacity = reader.ReadInt32();
                    }
                }
                else
                {
                    this.furniture = new Furniture();
                    // The new Furniture is kept even when ReadMessageStart returns false. In that
                    // case, continue moves to the next tag without calling Decode or
                    // ReadMessageEnd.
                    if (!reader.ReadMessageStart())
                    {
                        continue;
                    }
                    this.furniture.Decode(reader);
                    reader.ReadMessageEnd(false);
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
            this.furniture = null;
            this.occupyCapacity = 0;
        }
    }
}
