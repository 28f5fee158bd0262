/*
 * Serializes a deployment-info request whose activity, player and union IDs are three optional
 * int64 fields. Zero values are left off the wire and come back as zero from Decode. The attribute
 * names PullGvGActivityDeployInfoAck as its response type.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("PullGvGActivityDeployInfoAck")]
    public sealed class PullGvGActivityDeployInfoReq : IRequest
    {
        public long activityID { get; set; }
        public long playerID { get; set; }
        public long unionID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityID != default(long))
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityID);
            }
            if (this.playerID != default(long))
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
            if (this.unionID != default(long))
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Members are zeroed first, so a stream that omits a field does not keep a value from
            // an earlier decode.
            this.activityID = 0;
            this.playerID = 0;
            this.unionID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 16:
                        this.playerID = reader.ReadInt64();
                        break;
                    case 24:
                        this.unionID = reader.ReadInt64();
                        break;
                    default:
                        // Tags other than 8, 16 and 24 are skipped, so the loop continues to the
                        // end of the input.
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            this.activityID = 0;
            this.playerID = 0;
            this.unionID = 0;
        }
    }
}
