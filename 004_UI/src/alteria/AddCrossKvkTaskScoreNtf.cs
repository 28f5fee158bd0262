/*
 * Carries a notification with five scalar fields in protobuf wire format: an activity, a player, a
 * union, a server and a score to add. Encode writes each non-zero field under its tag. Decode
 * clears every field and then fills whichever tags arrive. Reset returns the object to the same
 * all-zero state, so one instance can be reused across messages.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class AddCrossKvkTaskScoreNtf : IMessage
    {
        #region 成员

        public long activityID { get; set; }

        public long playerID { get; set; }

        public long unionID { get; set; }

        public int serverID { get; set; }

        public long addScore { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Zero values are not written, which matches proto3 defaults. Decode restores them
            // because it zeroes every field before it reads.
            if (activityID != 0)
            {
                // A tag is the field number shifted left three bits, plus wire type 0 for varints.
                // So 8 is field 1, 16 is field 2, and so on up to 40 for field 5.
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (playerID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
            if (unionID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(unionID);
            }
            if (serverID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(serverID);
            }
            if (addScore != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(addScore);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clearing first means a field absent from the input reads back as 0 instead of
            // keeping the previous message's value.
            activityID = 0;
            playerID = 0;
            unionID = 0;
            serverID = 0;
            addScore = 0;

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
                            playerID = reader.ReadInt64();
                        }
                        break;
                    case 24:
                        {
                            unionID = reader.ReadInt64();
                        }
                        break;
                    case 32:
                        {
                            serverID = reader.ReadInt32();
                        }
                        break;
                    case 40:
                        {
                            addScore = reader.ReadInt64();
                        }
                        break;
                    // Tags this class does not know are skipped, so input that carries extra
                    // fields still decodes.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityID = 0;
            playerID = 0;
            unionID = 0;
            serverID = 0;
            addScore = 0;

        }
    }
}
