/*
 * Serializes a request holding an activity id, a server id and a score, each a 64-bit varint, and
 * declares the response type that answers it. Encode skips any field equal to 0 and Decode starts
 * all three at 0. So leaving a field unset and setting it to 0 produce the same bytes.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    [ResponseType("UpdateCrossPrepareServerScoreAck")]
    public sealed class UpdateCrossPrepareServerScoreReq : IRequest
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
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (serverId != 0)
            {
                // serverId is a long here and is written with WriteInt64 under tag 16 (field 2).
                writer.WriteTag(16);
                writer.WriteInt64(serverId);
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
                            serverId = reader.ReadInt64();
                        }
                        break;
                    case 24:
                        {
                            score = reader.ReadInt64();
                        }
                        break;
                    // Unknown tags are skipped, so extra fields in the input do not stop the loop.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset restores the same zero state that Decode begins with, so the object can be reused.
        /// </summary>
        public void Reset()
        {
            activityID = 0;
            serverId = 0;
            score = 0;

        }
    }
}
