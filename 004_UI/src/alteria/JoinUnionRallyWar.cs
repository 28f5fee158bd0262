/*
 * Defines the request and ack for joining an existing rally: the request names the rally by id and
 * carries the joining member's entry, and the ack returns only an error code. Encode skips a zero
 * id and a null member, and Decode resets both fields before reading tags until 0, skipping
 * unknown ones.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(JoinUnionRallyWarAck))]
    public sealed class JoinUnionRallyWarReq: IRequest
    {
        public long rallyID { get; set; }

        public UnionWarRallyMember memberInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Tag 8 is field 1 as a varint; tag 18 below is field 2, length-delimited.
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.memberInfo != null) {
			    writer.WriteTag(18);
			    writer.WriteMessageStart();
                if(this.memberInfo != null) {
                    this.memberInfo.Encode(writer);
			    }
			    writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0;
            // Cleared to null so a reused request without a tag 18 does not keep the previous
            // member.
            this.memberInfo = default;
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
                    case 8:
                    {

                        this.rallyID = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        // Allocated before ReadMessageStart is checked, so after a tag 18 the
                        // member is never null even if no body is read; a repeated tag replaces
                        // it.
                        this.memberInfo = new UnionWarRallyMember();
                        if(reader.ReadMessageStart())
                        {
						    this.memberInfo.Decode(reader);
							reader.ReadMessageEnd(false);
                        }


                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.rallyID = 0;
            this.memberInfo = default;
        }
    }

    public sealed class JoinUnionRallyWarAck: IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    // Field 1004, varint; a zero code is left out and reads back as 0.
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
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
                    case 8032:
                    {

                        this.errCode = reader.ReadInt32();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }
}
