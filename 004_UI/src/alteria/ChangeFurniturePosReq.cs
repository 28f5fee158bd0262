/*
 * Asks to move a placed item, named by a 64-bit ID, to a new position and rotation. Encode emits
 * fields 1 to 3 in order and leaves out a zero ID or a null sub-message. Decode clears all three
 * fields and then reads tags until the input ends, so it mirrors both Encode and Reset.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The attribute pairs this request with ChangeFurniturePosAck by type name. That response
    /// carries the same three fields plus errCode.
    /// </summary>
    [ResponseType("ChangeFurniturePosAck")]
    public sealed class ChangeFurniturePosReq : IRequest, IMessage
    {
        public long ID { get; set; }
        public Vec3Int position { get; set; }
        public Rotation rotation { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.ID != 0L)
            {
                // Tag 8 is field 1 as a varint. An ID of 0 is not written, so the receiver cannot
                // tell it apart from an unset ID.
                writer.WriteTag(8);
                writer.WriteInt64(this.ID);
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
        }
        public void Decode(CodedInputStream reader)
        {
            this.ID = 0L;
            this.position = null;
            this.rotation = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 18U)
                    {
                        if (num != 26U)
                        {
                            // Any tag other than 8, 18 or 26 is skipped. This includes a known
                            // field number sent with another wire type, for example field 1 as
                            // length-delimited, which gives tag 10.
                            reader.SkipLastField();
                        }
                        else
                        {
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
        }
    }
}
