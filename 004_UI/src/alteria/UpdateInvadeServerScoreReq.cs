/*
 * Serializes a request with an activity id, a 32-bit server id and a 64-bit score, and declares
 * the response type that answers it. Fields equal to 0 are not written. Decode zeroes all three
 * before reading tags, and Reset produces that same zero state.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    [ResponseType("UpdateInvadeServerScoreAck")]
    public sealed class UpdateInvadeServerScoreReq : IRequest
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
            // Tag 16 is field 2 with varint wire type. serverId is an int, written through
            // WriteInt32 and read back with ReadInt32.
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
                    // Tags other than 8, 16 and 24 are skipped, so the loop continues to the next
                    // field.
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
