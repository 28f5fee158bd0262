/*
 * Defines the request and ack for removing a player from a rally. The request carries the rally
 * id, the target player id and the sending player's id; the ack carries an error code with the
 * rally and target ids. Encode writes each id only when nonzero, and Decode resets all fields,
 * then reads tags until 0, skipping unknown ones.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(RallyKickOutAck))]
    public sealed class RallyKickOutReq: IRequest
    {
        public long rallyID { get; set; }

        public long targetPlayerID { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Fields 1, 2 and 3 map to tags 8, 16 and 24, each a varint.
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerID != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.targetPlayerID);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(24);
			    writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Reset first because omitted ids would otherwise keep earlier values on a reused
            // instance.
            this.rallyID = 0;
            this.targetPlayerID = 0;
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

                        this.targetPlayerID = reader.ReadInt64();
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
            this.targetPlayerID = 0;
            this.playerID = 0;
        }
    }

    public sealed class RallyKickOutAck: IResponse
    {
        public int errCode { get; set; }

        public long rallyID { get; set; }

        public long targetPlayerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    // Field 1004 (tag 8032) holds the error code; the ack keeps field numbers 1 and 2
			    // for rallyID and targetPlayerID as in the request, but has no playerID field.
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerID != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.targetPlayerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyID = 0;
            this.targetPlayerID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                    {
                        // A tag-24 field from a request sent to this type falls here and is
                        // skipped.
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

                        this.targetPlayerID = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.rallyID = 0;
            this.targetPlayerID = 0;
        }
    }
}
