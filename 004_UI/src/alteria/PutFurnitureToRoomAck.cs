/*
 * Response to placing a stored item: an error code, the placed Furniture as a nested message, and
 * an occupyCapacity count. Encode writes each of the three only when it is non-zero or non-null.
 * Decode clears them and dispatches on each tag, so the fields may arrive in any order.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PutFurnitureToRoomAck : IResponse, IMessage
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
                // Tag 10 is field 1 with wire type 2. The Furniture body sits between
                // WriteMessageStart and WriteMessageEnd.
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
                        // A repeated tag 16 overwrites the earlier value, so the last one read
                        // wins.
                        this.occupyCapacity = reader.ReadInt32();
                    }
                }
                else
                {
                    this.furniture = new Furniture();
                    // When ReadMessageStart returns false, the loop continues with furniture set
                    // to an empty Furniture, and neither Decode nor ReadMessageEnd is called.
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
