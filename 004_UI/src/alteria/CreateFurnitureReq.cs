/*
 * Asks to create an item from a config ID at a given position and rotation, with an optional skin
 * ID. Encode writes fields 1 to 4 in number order and leaves out 0 or null values. Decode resets
 * all four fields and fills them from whatever tags it finds. Reset clears them without reading
 * input.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Links this request to CreateFurnitureAck by name. That response returns the created
    /// Furniture rather than echoing these fields.
    /// </summary>
    [ResponseType("CreateFurnitureAck")]
    public sealed class CreateFurnitureReq : IRequest, IMessage
    {
        public int cfgID { get; set; }
        public Vec3Int position { get; set; }
        public Rotation rotation { get; set; }
        public int skinID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.cfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.cfgID);
            }
            if (this.position != null)
            {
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
                // Tag 32 is (4 << 3) | 0, field 4 as a varint. A skinID of 0 is left out, so the
                // receiver reads 0 for both an unset value and an explicit 0.
                writer.WriteTag(32);
                writer.WriteInt32(this.skinID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Resetting first stops a reused instance from keeping an old cfgID or skinID when the
            // new input leaves them out.
            this.cfgID = 0;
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
                            // Tags are matched exactly. Field 4 sent with a different wire type,
                            // such as tag 34 (length-delimited), therefore falls through to
                            // SkipLastField.
                            if (num != 32U)
                            {
                                reader.SkipLastField();
                            }
                            else
                            {
                                this.skinID = reader.ReadInt32();
                            }
                        }
                        else
                        {
                            // Each tag 26 builds a new Rotation, so when the field appears twice
                            // only the last copy remains.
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
                    this.cfgID = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.cfgID = 0;
            this.position = null;
            this.rotation = null;
            this.skinID = 0;
        }
    }
}
