/*
 * Response to starting a room expansion: an error code, the room ID, two 64-bit values named
 * startExpansionTime and extensionKeepTime, and the useGem flag. Encode writes each field only
 * when it differs from 0 or false, errCode first. Decode resets all five fields and then fills
 * them from the tags it meets, in any order.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class StartExpansionRoomAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public int roomID { get; set; }
        public long startExpansionTime { get; set; }
        public long extensionKeepTime { get; set; }
        public bool useGem { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.roomID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.roomID);
            }
            if (this.startExpansionTime != 0L)
            {
                // Tag 16 is field 2 and tag 24 is field 3. Both are varints holding longs written
                // with WriteInt64.
                writer.WriteTag(16);
                writer.WriteInt64(this.startExpansionTime);
            }
            if (this.extensionKeepTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.extensionKeepTime);
            }
            if (this.useGem)
            {
                // Tag 32 is (4 << 3) | 0. useGem is written only when true, so false and absent
                // decode alike.
                writer.WriteTag(32);
                writer.WriteBool(this.useGem);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.roomID = 0;
            this.startExpansionTime = 0L;
            this.extensionKeepTime = 0L;
            this.useGem = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // The chain tests tags 8, 16, 24 and 32, then 8032. A tag that matches none of
                // them, such as 40 for field 5, goes to SkipLastField.
                if (num != 8U)
                {
                    if (num != 16U)
                    {
                        if (num != 24U)
                        {
                            if (num != 32U)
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
                                // ReadBool matches the WriteBool under tag 32. The request type
                                // carries useGem under tag 16 instead.
                                this.useGem = reader.ReadBool();
                            }
                        }
                        else
                        {
                            this.extensionKeepTime = reader.ReadInt64();
                        }
                    }
                    else
                    {
                        this.startExpansionTime = reader.ReadInt64();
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
            this.errCode = 0;
            this.roomID = 0;
            this.startExpansionTime = 0L;
            this.extensionKeepTime = 0L;
            this.useGem = false;
        }
    }
}
