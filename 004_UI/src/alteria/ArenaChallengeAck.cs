/*
 * Reply carrying an error code, a report id, two nested messages and a daily count. Encode writes
 * only fields that are not at their default; each nested object is wrapped between
 * WriteMessageStart and WriteMessageEnd and encoded by its own Encode. Decode clears all five
 * fields, then dispatches on each tag until ReadTag returns 0, skipping unknown tags. Reset
 * returns the same cleared state that Decode starts from.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ArenaChallengeAck : IResponse
    {
        public int errCode { get; set; }
        public long reportId { get; set; }
        public ReplayInfos replayInfos { get; set; }
        public ArenaPlayer targetPlayer { get; set; }
        public int dailyChallengeCount { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // errCode uses tag 8032, which is field 1004 with varint wire type (1004 × 8 = 8032),
            // so it does not collide with fields 1 to 5 of the payload; as a varint, the tag takes
            // two bytes.
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
            if (reportId != 0L)
            {
                writer.WriteTag(16); writer.WriteInt64(reportId);
            }
            if (replayInfos != null)
            {
                // Tag 26 is field 3 with wire type 2 (3 × 8 + 2), the length-delimited type used
                // for nested messages.
                writer.WriteTag(26); writer.WriteMessageStart();
                if (replayInfos != null) { replayInfos.Encode(writer); }
                writer.WriteMessageEnd();
            }
            if (targetPlayer != null)
            {
                writer.WriteTag(34); writer.WriteMessageStart();
                if (targetPlayer != null) { targetPlayer.Encode(writer); }
                writer.WriteMessageEnd();
            }
            if (dailyChallengeCount != 0)
            {
                writer.WriteTag(40); writer.WriteInt32(dailyChallengeCount);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            reportId = 0L;
            replayInfos = null;
            targetPlayer = null;
            dailyChallengeCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        reportId = reader.ReadInt64();
                        break;
                    }
                    case 26:
                    {
                        // The object is created before ReadMessageStart, so if that call returns
                        // false the field holds an empty ReplayInfos rather than null. A second
                        // tag 26 replaces the earlier object instead of merging into it.
                        replayInfos = new ReplayInfos();
                        if (reader.ReadMessageStart())
                        {
                            replayInfos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 34:
                    {
                        targetPlayer = new ArenaPlayer();
                        if (reader.ReadMessageStart())
                        {
                            targetPlayer.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 40:
                    {
                        dailyChallengeCount = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
            errCode = 0;
            reportId = 0L;
            replayInfos = null;
            targetPlayer = null;
            dailyChallengeCount = 0;
        }
    }
}
