/*
 * Serializes a request with an activity id, a 32-bit server id and a 64-bit score, and names the
 * response type it expects. Encode writes only non-zero fields, under tags 8, 16 and 24 (fields 1
 * to 3, varint). Decode zeroes the fields, fills those present and skips any other tag.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    [ResponseType("PullInvadeServerScoresAck")]
    public sealed class PullInvadeServerScoresReq : IRequest
    {
        #region 成员

        public long activityID { get; set; }

        public int serverId { get; set; }

        public long score { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            // serverId is an int here and goes through WriteInt32, so its value must fit in 32
            // bits. For non-negative values the varint bytes are the same as those of a 64-bit
            // write.
            if (serverId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(serverId);
            }
            if (score != 0)
            {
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
                            serverId = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            score = reader.ReadInt64();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset leaves the same all-zero state that Decode starts from.
        /// </summary>
        public void Reset()
        {
            activityID = 0;
            serverId = 0;
            score = 0;

        }
    }
}
