/*
 * Defines four message classes that convert between their properties and protobuf wire format
 * through a CodedOutputStream and a CodedInputStream. Encode writes each non-default field as a
 * tag followed by its value. Decode first returns every field to its default and then reads tags
 * until ReadTag yields 0, and Reset restores the same defaults so an instance can be reused.
 * DisbandUnionReq is tied by its ResponseType attribute to DisbandUnionAck, while the two Ntf
 * classes stand alone, and DisbandUnionSystemNtf has no fields at all.
 */
namespace alteria
{
    [global::GARBEZO.Google.Protobuf.ResponseType("DisbandUnionAck")]
    public sealed class DisbandUnionReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public long playerID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Zero is the default, so it is left off the wire; a decoder gets 0 back from the
            // reset in Decode, so an absent field and an explicit 0 cannot be told apart.
            if (this.playerID != (long) 0)
            {
                // Tag 8 is field 1 with varint wire type: (1 << 3) | 0.
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Cleared before the loop so a value from an earlier Decode on the same instance does
            // not survive when this message omits field 1.
            this.playerID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.playerID = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        // Unknown tags are skipped rather than rejected, so a message that carries
                        // extra fields still decodes.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.playerID = 0L;
        }
    }

    public sealed class DisbandUnionAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                // 8032 is (1004 << 3) | 0, which is field 1004 as a varint.
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                    {
                        // The error code is matched inside default instead of by a case label; the
                        // result is the same as a case 8032.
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

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    public sealed class DisbandUnionSystemNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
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
        }
    }

    public sealed class DisbandUnionNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public long unionID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.unionID = reader.ReadInt64();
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
            this.unionID = 0L;
        }
    }
}
