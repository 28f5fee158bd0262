/*
 * Serializes and deserializes a request in protobuf wire format carrying a unit ID, scene mode,
 * author ID and text content, and the response-type attribute pairs it with
 * AddMessageBoardContentAck. Encode writes only non-default fields, while Decode resets every
 * field before filling it from tags, and Reset restores those same defaults.
 */
namespace alteria
{
    // AddMessageBoardContentReq 添加照片墙内容
    [global::GARBEZO.Google.Protobuf.ResponseTypeAttribute("AddMessageBoardContentAck")]
    public sealed class AddMessageBoardContentReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public SceneMode sceneMode { get; set; }
        public long authorID { get; set; }
        public string content { get; set; } = "";

        #region GARBEZO.Google.Protobuf.IMessage Members
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Fields equal to zero or empty are not written, so a reader sees them as absent.
            if (this.unitID != 0L)
            {
                // A tag is the field number shifted left three bits plus the wire type, so field 1
                // as a varint gives 1<<3|0 = 8.
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
            if ((int)this.sceneMode != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.sceneMode);
            }
            if (this.authorID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.authorID);
            }
            if (!string.IsNullOrEmpty(this.content))
            {
                // Field 4 as a length-delimited value gives 4<<3|2 = 34.
                writer.WriteTag(34);
                writer.WriteString(this.content);
            }
        }
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Defaults are set first so that absent fields do not keep values from an earlier
            // decode into this instance.
            this.unitID = 0L;
            this.sceneMode = SceneMode.Unknown;
            this.authorID = 0L;
            this.content = "";
            uint num;
            // A tag of zero means the input has ended, which stops the loop.
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16:
                        this.sceneMode = (SceneMode)reader.ReadEnum();
                        break;
                    case 24:
                        this.authorID = reader.ReadInt64();
                        break;
                    case 34:
                        this.content = reader.ReadString();
                        break;
                    default:
                        // Unrecognised tags are skipped rather than rejected, so input with extra
                        // fields still decodes.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unitID = 0L;
            this.sceneMode = SceneMode.Unknown;
            this.authorID = 0L;
            this.content = "";
        }
        #endregion
    }
}//end of namespace alteria
