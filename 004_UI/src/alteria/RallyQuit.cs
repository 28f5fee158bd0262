/*
 * Defines the request and ack for leaving a rally. The request carries the rally id and the
 * player's own id, and the ack returns an error code with the rally id. Encode writes nonzero
 * values only, and Decode resets the fields before reading tags until 0, skipping unknown tags.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(RallyQuitAck))]
    public sealed class RallyQuitReq: IRequest
    {
        public long rallyID { get; set; }

        public long selfPlayerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Tag 8 is field 1 and tag 16 is field 2, both varints; zero ids are not written.
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.selfPlayerID != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.selfPlayerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Zeroed first so an id absent from this input reads as 0 instead of an earlier value.
            this.rallyID = 0;
            this.selfPlayerID = 0;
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
                    case 16:
                    {

                        this.selfPlayerID = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.rallyID = 0;
            this.selfPlayerID = 0;
        }
    }

    public sealed class RallyQuitAck: IResponse
    {
        public int errCode { get; set; }

        public long rallyID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    // The error code uses field 1004 (tag 8032); rallyID keeps field 1 as in the
			    // request.
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                    {
                        // Unknown fields, including a field 2 sent to the ack, are skipped.
                        reader.SkipLastField();
                        break;
                    }
                    case 8032:
                    {

                        this.errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {

                        this.rallyID = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.rallyID = 0;
        }
    }
}
