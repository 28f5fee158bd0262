/*
 * Reply carrying a battle outcome: an error code, a report id, a BattleResult enum, score and
 * power values for attacker and defender, a nested MailTypeExtraInfo and a round count. Encode
 * writes fields 1 to 8 plus errCode at field 1004, each only when it is not at its default. Decode
 * restores every field to its starting value, then reads tags in any order until ReadTag returns
 * 0. Reset sets the same starting values.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class M2GCalcArenaResultAck : IResponse
    {
        public int errCode { get; set; }
        public long reportId { get; set; }
        public BattleResult battleResult { get; set; }
        public long attackerObtainScore { get; set; }
        public long defenderObtainScore { get; set; }
        public long attackerCurPower { get; set; }
        public long defenderCurPower { get; set; }
        public MailTypeExtraInfo mailExtraInfo { get; set; }
        public int roundCount { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
            if (reportId != 0L)
            {
                writer.WriteTag(8); writer.WriteInt64(reportId);
            }
            // The enum is compared with 0, so Encode leaves it out whenever its numeric value is
            // 0; otherwise WriteEnum writes it as a varint under tag 16 (field 2).
            if (battleResult != 0)
            {
                writer.WriteTag(16); writer.WriteEnum((int)battleResult);
            }
            // Fields 3 to 6 are all int64 varints: tags 24, 32, 40 and 48 are field numbers 3, 4,
            // 5 and 6 times 8.
            if (attackerObtainScore != 0L)
            {
                writer.WriteTag(24); writer.WriteInt64(attackerObtainScore);
            }
            if (defenderObtainScore != 0L)
            {
                writer.WriteTag(32); writer.WriteInt64(defenderObtainScore);
            }
            if (attackerCurPower != 0L)
            {
                writer.WriteTag(40); writer.WriteInt64(attackerCurPower);
            }
            if (defenderCurPower != 0L)
            {
                writer.WriteTag(48); writer.WriteInt64(defenderCurPower);
            }
            if (mailExtraInfo != null)
            {
                // Tag 58 is field 7 with wire type 2 (7 × 8 + 2). It is followed by tag 64, the
                // int32 roundCount as field 8.
                writer.WriteTag(58); writer.WriteMessageStart();
                if (mailExtraInfo != null) { mailExtraInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }
            if (roundCount != 0)
            {
                writer.WriteTag(64); writer.WriteInt32(roundCount);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            reportId = 0L;
            // Decode and Reset both start battleResult at BattleResult.Lose. When tag 16 is absent
            // it stays there, and Encode skips the field only when the enum's numeric value is 0.
            battleResult = BattleResult.Lose;
            attackerObtainScore = 0L;
            defenderObtainScore = 0L;
            attackerCurPower = 0L;
            defenderCurPower = 0L;
            mailExtraInfo = null;
            roundCount = 0;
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
                    case 16:
                    {
                        // The int from ReadEnum is cast with no range check, so a number with no
                        // named BattleResult member is kept as it is.
                        battleResult = (BattleResult)reader.ReadEnum();
                        break;
                    }
                    case 24:
                    {
                        attackerObtainScore = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        defenderObtainScore = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        attackerCurPower = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        defenderCurPower = reader.ReadInt64();
                        break;
                    }
                    case 58:
                    {
                        // As with the other embedded messages, the object is created before
                        // ReadMessageStart, so mailExtraInfo is non-null even if that call returns
                        // false. A repeated tag 58 replaces it.
                        mailExtraInfo = new MailTypeExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            mailExtraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 64:
                    {
                        roundCount = reader.ReadInt32();
                        break;
                    }
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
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
            battleResult = BattleResult.Lose;
            attackerObtainScore = 0L;
            defenderObtainScore = 0L;
            attackerCurPower = 0L;
            defenderCurPower = 0L;
            mailExtraInfo = null;
            roundCount = 0;
        }
    }
}
