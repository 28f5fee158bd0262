/*
 * Hand-written protobuf wire-format encoders and decoders for three messages that carry an opaque
 * msgData byte payload alongside id, scene, tag or player fields. Each tag constant is field
 * number × 8 + wire type. Except for BroadcastNtf's player list, Encode writes a field only when
 * it differs from its default, so a zero, null or empty value is absent on the wire. Decode, which
 * first resets every field, then leaves it at that default. Decode reads tags until ReadTag
 * returns 0 and passes over unknown tags with SkipLastField.
 */
namespace alteria
{
    using GARBEZO.Google.Protobuf;
    
    public sealed class ServiceMessageAck: IResponse, IMessage, IWrapperMessage
    {
        public int errCode
        {
            get; set;
        }
        public long requestID
        {
            get; set;
        }
        public long reqID
        {
            get; set;
        }
        public byte[] msgData
        {
            get; set;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                // 8032 = 1004 × 8 + 0, so field 1004 is a varint. Tag 8009 below = 1001 × 8 + 1,
                // so field 1001 is 64-bit fixed, matching WriteSFixed64, which always takes 8
                // bytes even for small ids.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.requestID != default(long))
            {
                writer.WriteTag(8009);
                writer.WriteSFixed64(this.requestID);
            }
            if (this.reqID != default(long))
            {
                // Tag 8 is field 1 as a varint, and 18 is field 2, length-delimited. reqID and
                // requestID are separate fields with different encodings.
                writer.WriteTag(8);
                writer.WriteInt64(this.reqID);
            }
            // Null is omitted, but an empty array is written as a zero-length field, so Decode
            // returns an empty array for it and null only when the field was absent.
            if (this.msgData != null)
            {
                writer.WriteTag(18);
                writer.WriteBytes(this.msgData);
            }
        }
    
        public void Decode(CodedInputStream reader)
        {
            // Fields are reset first because absent fields are not on the wire; without this, a
            // reused instance would keep values from the previous message.
            this.errCode = 0;
            this.requestID = 0L;
            this.reqID = 0L;
            this.msgData = default;
            uint tag;
            #pragma warning disable CS0675
            while ((tag = reader.ReadTag()) != default(uint))
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8009:
                        this.requestID = reader.ReadSFixed64();
                        break;
                    case 8:
                        this.reqID = reader.ReadInt64();
                        break;
                    case 18:
                        this.msgData = reader.ReadBytes();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #pragma warning restore CS0675
        }
        /// <summary>
        /// Sets the same values Decode starts from, so a reset instance encodes to no bytes.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.requestID = 0L;
            this.reqID = 0L;
            this.msgData = default;
        }
    }
    
    public sealed class SceneMessageNtf: IMessage, IWrapperMessage
    {
        public long sceneID
        {
            get; set;
        }
        public long ID
        {
            get; set;
        }
        public byte[] msgData
        {
            get; set;
        }
        public MessageType msgType
        {
            get; set;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.sceneID != default(long))
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.sceneID);
            }
            if (this.ID != default(long))
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.ID);
            }
            if (this.msgData != null)
            {
                writer.WriteTag(26);
                writer.WriteBytes(this.msgData);
            }
            // The enum's zero member counts as default and is not written. Decode casts the int
            // back, so a number with no named member is kept as that number.
            if (this.msgType != default(MessageType))
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.msgType);
            }
        }
    
        public void Decode(CodedInputStream reader)
        {
            this.sceneID = 0L;
            this.ID = 0L;
            this.msgData = default;
            this.msgType = default;
            uint tag;
            #pragma warning disable CS0675
            while ((tag = reader.ReadTag()) != default(uint))
            {
                switch (tag)
                {
                    case 8:
                        this.sceneID = reader.ReadInt64();
                        break;
                    case 16:
                        this.ID = reader.ReadInt64();
                        break;
                    case 26:
                        this.msgData = reader.ReadBytes();
                        break;
                    case 32:
                        this.msgType = (MessageType)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #pragma warning restore CS0675
        }
        public void Reset()
        {
            this.sceneID = 0L;
            this.ID = 0L;
            this.msgData = default;
            this.msgType = default;
        }
    }
    
    public sealed class BroadcastNtf: IMessage, IWrapperMessage
    {
        /// <summary>
        /// Encode skips null and "", and Decode resets to "", so a null bcTag comes back as "".
        /// </summary>
        public string bcTag { get; set; } = "";
        public System.Collections.Generic.List<long> playerIDs { get; private set; } = new System.Collections.Generic.List<long>();
        public byte[] msgData
        {
            get; set;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.bcTag))
            {
                writer.WriteTag(10);
                writer.WriteString(this.bcTag);
            }
            // Unlike every other field here, the player list is written with tag 18 (field 2,
            // length-delimited) even when empty. The int64 ids follow one after another between
            // WriteMessageStart and WriteMessageEnd.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in this.playerIDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            if (this.msgData != null)
            {
                writer.WriteTag(26);
                writer.WriteBytes(this.msgData);
            }
        }
    
        public void Decode(CodedInputStream reader)
        {
            this.bcTag = "";
            // The list is cleared rather than replaced because ids are appended below. If tag 18
            // appears twice, both runs of ids end up in the list in order.
            this.playerIDs.Clear();
            this.msgData = default;
            uint tag;
            #pragma warning disable CS0675
            while ((tag = reader.ReadTag()) != default(uint))
            {
                switch (tag)
                {
                    case 10:
                        this.bcTag = reader.ReadString();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Reads int64 ids until ReachedLimit, that is, until the bytes of this
                            // field are used up.
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt64();
                                this.playerIDs.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        this.msgData = reader.ReadBytes();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #pragma warning restore CS0675
        }
        public void Reset()
        {
            this.bcTag = "";
            this.playerIDs.Clear();
            this.msgData = default;
        }
    }
}
