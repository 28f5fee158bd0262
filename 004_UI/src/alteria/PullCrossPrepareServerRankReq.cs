/*
 * Serializes a request with an activity id, a server id and a score, all as 64-bit varint fields,
 * and declares the response type that answers it. Encode leaves out zero values and Decode starts
 * from zero, so an omitted field and a zero field decode alike.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    [ResponseType("PullCrossPrepareServerRankAck")]
    public sealed class PullCrossPrepareServerRankReq : IRequest
    {
        #region 成员

        public long activityID { get; set; }

        public long serverId { get; set; }

        public long score { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (activityID != 0)
            {
                // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type.
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (serverId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(serverId);
            }
            if (score != 0)
            {
                // A negative score is still written, since only exactly 0 is skipped.
                writer.WriteTag(24);
                writer.WriteInt64(score);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityID = 0;
            serverId = 0;
            score = 0;

            uint tagOrKey;
            while ((tagOrKey = reader.ReadTag()) != 0)
            {
                switch (tagOrKey)
                {
                    case 8:
                        {
                            activityID = reader.ReadInt64();
                        }
                        break;
                    case 16:
                        {
                            serverId = reader.ReadInt64();
                        }
                        break;
                    case 24:
                        {
                            score = reader.ReadInt64();
                        }
                        break;
                    // Unknown tags are skipped, so input with extra fields still decodes.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityID = 0;
            serverId = 0;
            score = 0;

        }
    }
}
