/*
 * Serializes a detail-info request with activity, union and player IDs plus a troop count, each an
 * optional varint field written only when non-zero. Decode and Reset both zero all four, so
 * omitted fields come back as 0. The attribute names PullGvGActivityDetailInfoAck as the response
 * type.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("PullGvGActivityDetailInfoAck")]
    public sealed class PullGvGActivityDetailInfoReq : IRequest
    {
        public long activityID { get; set; }
        public long unionID { get; set; }
        public long playerID { get; set; }
        public int troopCount { get; set; }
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
            if (this.troopCount != default(int))
            {
                // Tag 32 is field 4. Unlike the three IDs, it is written and read as Int32.
                writer.WriteTag(32);
                writer.WriteInt32(this.troopCount);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Zeroing first means each Decode reflects only the fields present in this stream.
            this.activityID = 0;
            this.unionID = 0;
            this.playerID = 0;
            this.troopCount = 0;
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
                    case 32:
                        this.troopCount = reader.ReadInt32();
                        break;
                    default:
                        // Unknown tags are passed over so the loop can reach the remaining known
                        // fields.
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
            this.troopCount = 0;
        }
    }
}
