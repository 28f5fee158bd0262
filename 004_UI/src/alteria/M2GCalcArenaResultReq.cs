/*
 * Request carrying a report id, a nested ReplayInfos and two player ids, paired with
 * M2GCalcArenaResultAck. Encode writes fields 1 to 4 (tags 8, 18, 24 and 32), skipping zero ids
 * and a null ReplayInfos. Decode clears all four fields and reads them back in any order, skipping
 * unknown tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("M2GCalcArenaResultAck")]
    public sealed class M2GCalcArenaResultReq : IRequest
    {
        public long reportId { get; set; }
        public ReplayInfos replayInfos { get; set; }
        public long playerId { get; set; }
        public long enemyPlayerId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (reportId != 0L)
            {
                writer.WriteTag(8); writer.WriteInt64(reportId);
            }
            if (replayInfos != null)
            {
                // ReplayInfos.Encode runs between WriteMessageStart and WriteMessageEnd, so its
                // fields land inside this field-2 frame rather than at the top level.
                writer.WriteTag(18); writer.WriteMessageStart();
                if (replayInfos != null) { replayInfos.Encode(writer); }
                writer.WriteMessageEnd();
            }
            if (playerId != 0L)
            {
                writer.WriteTag(24); writer.WriteInt64(playerId);
            }
            if (enemyPlayerId != 0L)
            {
                writer.WriteTag(32); writer.WriteInt64(enemyPlayerId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first means that decoding into a reused instance does not depend on
            // anything read before.
            reportId = 0L;
            replayInfos = null;
            playerId = 0L;
            enemyPlayerId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        reportId = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        // The fresh ReplayInfos is assigned before ReadMessageStart, so a false
                        // result leaves an empty object instead of null. A second tag 18 discards
                        // the first object.
                        replayInfos = new ReplayInfos();
                        if (reader.ReadMessageStart())
                        {
                            replayInfos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 24:
                    {
                        playerId = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        enemyPlayerId = reader.ReadInt64();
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
            reportId = 0L;
            replayInfos = null;
            playerId = 0L;
            enemyPlayerId = 0L;
        }
    }
}
