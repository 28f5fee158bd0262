/*
 * Request reporting an arena result as fields 1 to 5: a win flag, an int32 score, an int32 season
 * number, an int64 group id and a nested ReplayFightInfo. Encode writes each field only when it is
 * true, non-zero or non-null. Decode resets all five and refills them from tags 8, 16, 24, 32 and
 * 42, skipping unknown tags. Reset gives the same empty state.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("NotifyArenaPlayerResultAck")]
    public sealed class NotifyArenaPlayerResultReq : IRequest
    {
        public bool isWin { get; set; }
        public int obtainScore { get; set; }
        public int seasonNum { get; set; }
        public long groupID { get; set; }
        public ReplayFightInfo fightInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // A false isWin is left out, so on the receiving side an isWin of false and an absent
            // field decode alike.
            if (isWin)
            {
                writer.WriteTag(8); writer.WriteBool(isWin);
            }
            if (obtainScore != 0)
            {
                // obtainScore is int32 here, while the score fields in M2GCalcArenaResultAck are
                // int64.
                writer.WriteTag(16); writer.WriteInt32(obtainScore);
            }
            if (seasonNum != 0)
            {
                writer.WriteTag(24); writer.WriteInt32(seasonNum);
            }
            if (groupID != 0L)
            {
                writer.WriteTag(32); writer.WriteInt64(groupID);
            }
            if (fightInfo != null)
            {
                // Tag 42 is field 5 with wire type 2 (5 × 8 + 2).
                writer.WriteTag(42); writer.WriteMessageStart();
                if (fightInfo != null) { fightInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            isWin = false;
            obtainScore = 0;
            seasonNum = 0;
            groupID = 0L;
            fightInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        isWin = reader.ReadBool();
                        break;
                    }
                    case 16:
                    {
                        obtainScore = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        seasonNum = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        groupID = reader.ReadInt64();
                        break;
                    }
                    case 42:
                    {
                        // The object exists before ReadMessageStart is checked, so fightInfo is
                        // never null after a tag 42, even when that call returns false.
                        fightInfo = new ReplayFightInfo();
                        if (reader.ReadMessageStart())
                        {
                            fightInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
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
            isWin = false;
            obtainScore = 0;
            seasonNum = 0;
            groupID = 0L;
            fightInfo = null;
        }
    }
}
