/*
 * Serializes a schedule-info request whose activity, union and player IDs are optional int64
 * fields. Zero values are left off the wire and decode back as zero. The attribute names
 * PullGvGActivityScheduleInfosAck as its response type.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("PullGvGActivityScheduleInfosAck")]
    public sealed class PullGvGActivityScheduleInfosReq : IRequest
    {
        public long activityID { get; set; }
        public long unionID { get; set; }
        public long playerID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityID != default(long))
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityID);
            }
            if (this.unionID != default(long))
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
            if (this.playerID != default(long))
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.playerID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Members are zeroed first so fields missing from this stream do not keep earlier
            // values.
            this.activityID = 0;
            this.unionID = 0;
            this.playerID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 16:
                        this.unionID = reader.ReadInt64();
                        break;
                    case 24:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        // Any other tag is skipped, and reading continues until ReadTag returns 0.
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            this.activityID = 0;
            this.unionID = 0;
            this.playerID = 0;
        }
    }
}
