/*
 * Holds three messages that share field numbers 1 to 3 for emotionId, sceneId and troopId, each a
 * varint, so the same values keep the same tags 8, 16 and 24 in the request, the acknowledgement
 * and the notification. DisplayEmotionAck adds errCode under field 1004, and DisplayEmotionNtf
 * adds endTime as field 4. Every class writes only non-zero fields, clears all fields at the start
 * of Decode, and skips any tag it does not know.
 */
namespace alteria
{
    /// <summary>
    /// The attribute names DisplayEmotionAck as the response type paired with this request.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("DisplayEmotionAck")]
    public sealed class DisplayEmotionReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public int emotionId { get; set; }

        public long sceneId { get; set; }

        public long troopId { get; set; }

        /// <summary>
        /// Fields are written in field-number order, each only when non-zero; with emotionId 5 and
        /// the others 0, the output is just tag 8 followed by the varint 5.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.emotionId != (int) 0)
            {
                // emotionId travels as field 1 with varint wire type and is written with
                // WriteInt32.
                writer.WriteTag(8u);
                writer.WriteInt32(this.emotionId);
            }

            if (this.sceneId != (long) 0)
            {
                // 16 is (2 << 3) | 0: field 2, varint, holding a 64-bit value.
                writer.WriteTag(16u);
                writer.WriteInt64(this.sceneId);
            }

            if (this.troopId != (long) 0)
            {
                // 24 is (3 << 3) | 0: field 3, varint.
                writer.WriteTag(24u);
                writer.WriteInt64(this.troopId);
            }
        }

        /// <summary>
        /// Tags may arrive in any order; each case overwrites its property, so if a tag repeats,
        /// the last value read wins.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.emotionId = 0;
            this.sceneId = 0L;
            this.troopId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.emotionId = reader.ReadInt32();
                        break;
                    }

                    case 16:
                    {
                        this.sceneId = reader.ReadInt64();
                        break;
                    }

                    case 24:
                    {
                        this.troopId = reader.ReadInt64();
                        break;
                    }

                    // An unrecognised tag is passed to SkipLastField, which moves past its value
                    // so the loop can read the next tag.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.emotionId = 0;
            this.sceneId = 0L;
            this.troopId = 0L;
        }
    }

    public sealed class DisplayEmotionAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public int emotionId { get; set; }

        public long sceneId { get; set; }

        public long troopId { get; set; }

        /// <summary>
        /// errCode goes first on the wire even though its field number 1004 is the highest;
        /// decoders match by tag, so the order does not change the result.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A zero error code is omitted, so the receiver decodes errCode 0 whenever none was
            // set.
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            if (this.emotionId != (int) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.emotionId);
            }

            if (this.sceneId != (long) 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.sceneId);
            }

            if (this.troopId != (long) 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(this.troopId);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.emotionId = 0;
            this.sceneId = 0L;
            this.troopId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Here 8032 has its own case label, whereas other acknowledgements test for it
                    // in the default branch.
                    case 8032:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 8:
                    {
                        this.emotionId = reader.ReadInt32();
                        break;
                    }

                    case 16:
                    {
                        this.sceneId = reader.ReadInt64();
                        break;
                    }

                    case 24:
                    {
                        this.troopId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.emotionId = 0;
            this.sceneId = 0L;
            this.troopId = 0L;
        }
    }

    public sealed class DisplayEmotionNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public int emotionId { get; set; }

        public long sceneId { get; set; }

        public long troopId { get; set; }

        public long endTime { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.emotionId != (int) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.emotionId);
            }

            if (this.sceneId != (long) 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.sceneId);
            }

            if (this.troopId != (long) 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(this.troopId);
            }

            if (this.endTime != (long) 0)
            {
                // 32 is (4 << 3) | 0: endTime is field 4 as a varint.
                writer.WriteTag(32u);
                writer.WriteInt64(this.endTime);
            }
        }

        /// <summary>
        /// All four properties are reset before reading so a reused instance carries nothing over
        /// from an earlier message.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.emotionId = 0;
            this.sceneId = 0L;
            this.troopId = 0L;
            this.endTime = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.emotionId = reader.ReadInt32();
                        break;
                    }

                    case 16:
                    {
                        this.sceneId = reader.ReadInt64();
                        break;
                    }

                    case 24:
                    {
                        this.troopId = reader.ReadInt64();
                        break;
                    }

                    case 32:
                    {
                        this.endTime = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reset matches the defaults Decode starts from, so a reset instance encodes to zero
        /// bytes.
        /// </summary>
        public void Reset()
        {
            this.emotionId = 0;
            this.sceneId = 0L;
            this.troopId = 0L;
            this.endTime = 0L;
        }
    }
}
