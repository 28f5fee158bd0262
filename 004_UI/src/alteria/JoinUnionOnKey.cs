/*
 * Pairs a request with no fields, whose Encode writes nothing and whose Decode only skips whatever
 * tags arrive, with an acknowledgement that returns errCode as field 1004 and unionID as field 1.
 * The ResponseType attribute names JoinUnionOnKeyAck as the reply to the request.
 */
namespace alteria
{
    [global::GARBEZO.Google.Protobuf.ResponseType("JoinUnionOnKeyAck")]
    public sealed class JoinUnionOnKeyReq : global::GARBEZO.Google.Protobuf.IRequest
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

        /// <summary>
        /// Reset has nothing to clear because the request holds no state.
        /// </summary>
        public void Reset()
        {
        }
    }

    public sealed class JoinUnionOnKeyAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long unionID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            // unionID is written only when non-zero, so a reply with unionID 0 carries at most the
            // error code.
            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields are cleared first, so an input with no tags leaves errCode 0 and unionID
            // 0.
            this.errCode = 0;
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
                        // The error code is matched by comparing the tag inside default rather
                        // than with a case label.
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
            this.unionID = 0L;
        }
    }
}
