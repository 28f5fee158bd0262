/*
 * Carries the server's answer to a furniture move: an error code, the item's 64-bit ID, and
 * optional new position and rotation, all in protobuf wire format. Encode writes only the fields
 * that differ from 0 or null. Decode clears every field before reading, so any field that is
 * absent comes back as 0 or null. Reset clears the fields the same way without reading input.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ChangeFurniturePosAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public long ID { get; set; }
        public Vec3Int position { get; set; }
        public Rotation rotation { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                // Tag 8032 is (1004 << 3) | 0, a varint in field 1004. errCode is written first
                // even though its field number is the highest.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.ID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.ID);
            }
            if (this.position != null)
            {
                // Tag 18 is field 2 with wire type 2. The nested Vec3Int is enclosed between
                // WriteMessageStart and WriteMessageEnd, and a null position writes nothing at
                // all.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.position != null)
                {
                    this.position.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.rotation != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.rotation != null)
                {
                    this.rotation.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Clearing first stops a reused instance from keeping a value from an earlier message
            // when this input leaves that field out.
            this.errCode = 0;
            this.ID = 0L;
            this.position = null;
            this.rotation = null;
            uint num;
            // ReadTag returning 0 ends the loop. Tags this class does not know fall through to
            // SkipLastField instead of stopping the decode.
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 18U)
                    {
                        if (num != 26U)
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
                            // A new Rotation is assigned before ReadMessageStart is checked, so a
                            // false return leaves an empty object rather than null. A repeated tag
                            // 26 replaces the earlier Rotation instead of merging into it.
                            this.rotation = new Rotation();
                            if (reader.ReadMessageStart())
                            {
                                this.rotation.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }
                    }
                    else
                    {
                        this.position = new Vec3Int();
                        if (reader.ReadMessageStart())
                        {
                            this.position.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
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
            this.position = null;
            this.rotation = null;
        }
    }
}
