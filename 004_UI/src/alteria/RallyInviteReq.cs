/*
 * Defines the request for inviting a player to a rally: three 64-bit ids, each written as a varint
 * only when nonzero and read back by tag, with unknown tags skipped and omitted ids left at 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
    /// <summary>
    /// Names RallyInviteAck as the response type paired with this request.
    /// </summary>
    [ResponseType(nameof(RallyInviteAck))]
    public sealed class RallyInviteReq: IRequest
    {
        public long rallyID { get; set; }

        public long targetPlayerId { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.rallyID != 0) {
			    // Tags 8, 16 and 24 are fields 1, 2 and 3, all varint wire type.
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerId != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.targetPlayerId);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(24);
			    writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Zeroed before reading so ids missing from the input do not carry over on a reused
            // instance.
            this.rallyID = 0;
            this.targetPlayerId = 0;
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

                        this.targetPlayerId = reader.ReadInt64();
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
            this.targetPlayerId = 0;
            this.playerID = 0;
        }
    }
}
