/*
 * Defines the request and ack for updating a rally's ready state. The request carries a rally id,
 * the numFullReadyFinished flag and a player id; the ack returns an error code, the rally id and
 * the flag. Encode writes an id only when nonzero and the flag only when true, and Decode resets
 * every field before reading tags until 0, skipping unknown ones.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(RallyUpdateReadyFinishInfoAck))]
    public sealed class RallyUpdateReadyFinishInfoReq: IRequest
    {
        public long rallyID { get; set; }

        /// <summary>
        /// Written only when true, so false and absent decode the same.
        /// </summary>
        public bool numFullReadyFinished { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.rallyID != 0) {
			    // Tags 8, 16 and 24 are fields 1, 2 and 3, all varint wire type.
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.numFullReadyFinished) {
			    writer.WriteTag(16);
			    writer.WriteBool(this.numFullReadyFinished);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(24);
			    writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults restored first so a reused instance does not keep a true flag that the new
            // input omits.
            this.rallyID = 0;
            this.numFullReadyFinished = false;
            this.playerID = 0;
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

                        this.numFullReadyFinished = reader.ReadBool();
                        break;
                    }
                    case 24:
                    {

                        this.playerID = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.rallyID = 0;
            this.numFullReadyFinished = false;
            this.playerID = 0;
        }
    }

    public sealed class RallyUpdateReadyFinishInfoAck: IResponse
    {
        public int errCode { get; set; }

        public long rallyID { get; set; }

        public bool numFullReadyFinished { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    // Field 1004 (tag 8032) carries the error code; rallyID and the flag keep field
			    // numbers 1 and 2 from the request.
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.numFullReadyFinished) {
			    writer.WriteTag(16);
			    writer.WriteBool(this.numFullReadyFinished);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyID = 0;
            this.numFullReadyFinished = false;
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
                    case 8:
                    {

                        this.rallyID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {

                        // Sets the flag from the varint value; a later tag 16 overwrites an
                        // earlier one.
                        this.numFullReadyFinished = reader.ReadBool();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.rallyID = 0;
            this.numFullReadyFinished = false;
        }
    }
}
