/*
 * Defines a request with four varint fields, newUnionID, playerID, oldUnionID and rLevel, as
 * fields 1 to 4, and an acknowledgement carrying errCode as field 1004 and unionLeaderID as field
 * 1. Both classes write only non-zero fields, clear everything at the start of Decode and skip
 * unknown tags. The ResponseType attribute links the request to JoinUnionByOldUnionAck.
 */
namespace alteria
{
    [global::GARBEZO.Google.Protobuf.ResponseType("JoinUnionByOldUnionAck")]
    public sealed class JoinUnionByOldUnionReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public long newUnionID { get; set; }

        public long playerID { get; set; }

        public long oldUnionID { get; set; }

        public int rLevel { get; set; }

        /// <summary>
        /// Fields are written in order 1 to 4; for example, newUnionID 7 and rLevel 3 with the rest
        /// zero yields tag 8, value 7, tag 32, value 3.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.newUnionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.newUnionID);
            }

            if (this.playerID != (long) 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.playerID);
            }

            if (this.oldUnionID != (long) 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(this.oldUnionID);
            }

            if (this.rLevel != (int) 0)
            {
                // 32 is (4 << 3) | 0; rLevel is the only 32-bit field of the request.
                writer.WriteTag(32u);
                writer.WriteInt32(this.rLevel);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All four fields are reset so that ids omitted from this message, which were zero
            // when sent, read back as 0 rather than keeping an earlier value.
            this.newUnionID = 0L;
            this.playerID = 0L;
            this.oldUnionID = 0L;
            this.rLevel = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.newUnionID = reader.ReadInt64();
                        break;
                    }

                    case 16:
                    {
                        this.playerID = reader.ReadInt64();
                        break;
                    }

                    case 24:
                    {
                        this.oldUnionID = reader.ReadInt64();
                        break;
                    }

                    case 32:
                    {
                        this.rLevel = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        // Tags other than 8, 16, 24 and 32 are stepped over.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.newUnionID = 0L;
            this.playerID = 0L;
            this.oldUnionID = 0L;
            this.rLevel = 0;
        }
    }

    public sealed class JoinUnionByOldUnionAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long unionLeaderID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            if (this.unionLeaderID != (long) 0)
            {
                // unionLeaderID uses field 1, the same tag 8 that newUnionID uses in the request;
                // a tag only has meaning within its own message type.
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionLeaderID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.unionLeaderID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.unionLeaderID = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        // Field 1004 is handled inside default, and anything else unknown is
                        // skipped.
                        if (tag == 8032)
                        {
                            this.errCode = reader.ReadInt32();
                            break;
                        }
                        else
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reset leaves the acknowledgement in the state that an empty input would produce after
        /// Decode.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.unionLeaderID = 0L;
        }
    }
}
