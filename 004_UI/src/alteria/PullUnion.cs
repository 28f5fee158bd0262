/*
 * Defines a request carrying a single unionID as field 1 and an acknowledgement holding errCode
 * plus a nested UnionInfo message in field 1. The acknowledgement hands the nested part to
 * UnionInfo's own Encode and Decode, framed by WriteMessageStart and WriteMessageEnd when writing
 * and by ReadMessageStart and ReadMessageEnd when reading.
 */
namespace alteria
{
    [global::GARBEZO.Google.Protobuf.ResponseType("PullUnionAck")]
    public sealed class PullUnionReq : global::GARBEZO.Google.Protobuf.IRequest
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

    public sealed class PullUnionAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public global::alteria.UnionInfo union { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            // A null union is omitted entirely; for a non-null one, the tag and framing are
            // written even when all its own fields are defaults.
            if (this.union != null)
            {
                // 10 is (1 << 3) | 2: field 1, length-delimited, the wire type protobuf uses for
                // nested messages.
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (this.union != null)
                {
                    this.union.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            // Starting from null means that a reply without tag 10 decodes with union still null.
            this.union = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        // The object is created before ReadMessageStart is checked, so when that
                        // call returns false, union is a fresh UnionInfo with default contents
                        // rather than null. A repeated tag 10 replaces the previous object instead
                        // of merging into it.
                        this.union = new global::alteria.UnionInfo();
                        if (reader.ReadMessageStart())
                        {
                            ((global::alteria.UnionInfo) this.union).Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }

                    default:
                    {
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
        /// Reset drops the nested object by setting it to null instead of resetting it in place.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.union = null;
        }
    }
}
