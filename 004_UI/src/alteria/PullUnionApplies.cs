/*
 * Defines a request with a unionID and an acknowledgement whose applies list is a repeated field
 * of nested UnionPlayer messages. Encode writes one tag-10 entry per list element, and Decode
 * appends one UnionPlayer for each tag-10 entry it meets, so element order is kept across the
 * round trip. errCode travels as field 1004.
 */
namespace alteria
{
    [global::GARBEZO.Google.Protobuf.ResponseType("PullUnionAppliesAck")]
    public sealed class PullUnionAppliesReq : global::GARBEZO.Google.Protobuf.IRequest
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

    public sealed class PullUnionAppliesAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        /// <summary>
        /// The setter is private, so the list instance stays the same for the life of the object,
        /// and Decode and Reset empty it with Clear instead of replacing it.
        /// </summary>
        public System.Collections.Generic.List<global::alteria.UnionPlayer> applies { get; private set; } =
            new System.Collections.Generic.List<global::alteria.UnionPlayer>();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            {
                var list = this.applies;
                // An empty list writes nothing, so zero entries and an absent field look the same
                // on the wire.
                foreach (var element in list)
                {
                    writer.WriteTag(10u);
                    writer.WriteMessageStart();
                    // A null element still produces its tag and framing with no body; after
                    // decoding, it comes back as a newly created UnionPlayer rather than null.
                    if (element != null)
                    {
                        element.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            // Clearing first keeps entries from a previous Decode on this instance from mixing
            // with the new ones.
            this.applies.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        global::alteria.UnionPlayer element = null;
                        element = new global::alteria.UnionPlayer();
                        if (reader.ReadMessageStart())
                        {
                            ((global::alteria.UnionPlayer) element).Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        // The element is added even when ReadMessageStart returns false, which
                        // leaves an undecoded UnionPlayer in the list.
                        this.applies.Add(element);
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

        public void Reset()
        {
            this.errCode = 0;
            this.applies.Clear();
        }
    }
}
