/*
 * Asks to place a stored item, named by a 64-bit ID, at a position and rotation with an optional
 * skin ID. Encode writes fields 1 to 4 in order and skips zero and null values. Decode resets all
 * four fields before the tag loop, and Reset clears them the same way without input.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Links this request to PutFurnitureToRoomAck by type name. That response returns a Furniture
    /// object instead of echoing these fields.
    /// </summary>
    [ResponseType("PutFurnitureToRoomAck")]
    public sealed class PutFurnitureToRoomReq : IRequest, IMessage
    {
        public long ID { get; set; }
        public Vec3Int position { get; set; }
        public Rotation rotation { get; set; }
        public int skinID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.ID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.ID);
            }
            if (this.position != null)
            {
                // Tag 18 is (2 << 3) | 2, field 2 length-delimited. A null position writes nothing
                // at all, not an empty message.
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
            if (this.skinID != 0)
            {
                // Tag 32 is (4 << 3) | 0. A skinID of 0 is left out, so the receiver reads 0 for
                // both an unset value and an explicit 0.
                writer.WriteTag(32);
                writer.WriteInt32(this.skinID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.ID = 0L;
            this.position = null;
            this.rotation = null;
            this.skinID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 18U)
                    {
                        if (num != 26U)
                        {
                            if (num != 32U)
                            {
                                // Unknown tags are skipped. A known field number with an
                                // unexpected wire type does not match either, so it is skipped
                                // too.
                                reader.SkipLastField();
                            }
                            else
                            {
                                this.skinID = reader.ReadInt32();
                            }
                        }
                        else
                        {
                            // The Rotation is created before ReadMessageStart is checked, so a
                            // false return leaves an empty Rotation rather than null.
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
            this.ID = 0L;
            this.position = null;
            this.rotation = null;
            this.skinID = 0;
        }
    }
}
