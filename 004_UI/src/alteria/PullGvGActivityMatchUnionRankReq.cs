//csharp
namespace alteria
{
    /// <summary>
    /// Request naming an activity, union, player and match, each as a varint long in fields 1 to 4;
    /// the attribute names PullGvGActivityMatchUnionRankAck as the reply type.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("PullGvGActivityMatchUnionRankAck")]
    public sealed class PullGvGActivityMatchUnionRankReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public long unionID { get; set; }
        public long playerID { get; set; }
        public long matchID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each id is written only when non-zero, so a request with all four at 0 encodes to
            // zero bytes.
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            if(unionID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(unionID);
            }
            if(playerID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(playerID);
            }
            if(matchID != 0)
            {
                // matchID is field 4 here (tag 32 = 4 << 3) but field 3 in
                // PullGvGActivityMatchUnionRankAck, so the two messages' numbers must not be mixed
                // up.
                writer.WriteTag(32u);
                writer.WriteInt64(matchID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field is zeroed before reading, so any id missing from the input comes out as
            // 0.
            activityID = 0L;
            unionID = 0L;
            playerID = 0L;
            matchID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 16:
                    unionID = reader.ReadInt64();
                    break;
                    case 24:
                    playerID = reader.ReadInt64();
                    break;
                    case 32:
                    matchID = reader.ReadInt64();
                    break;
                    default:
                    // Fields this class does not know are skipped.
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            activityID = 0L;
            unionID = 0L;
            playerID = 0L;
            matchID = 0L;
        }
    }
}
