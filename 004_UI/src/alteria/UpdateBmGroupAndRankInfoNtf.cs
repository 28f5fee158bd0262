/*
 * Notice carrying group and rank config IDs together with their end times, plus a previous rank
 * config ID. All five are sent as varints, and zero values are omitted. Decode zeroes all fields
 * before reading, and Reset zeroes them without reading.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class UpdateBmGroupAndRankInfoNtf : IMessage {
        public int groupCfgId { get; set; }
        public long groupEndTime { get; set; }
        public int rankCfgId { get; set; }
        public long rankEndTime { get; set; }
        public int lastRankCfgId { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Tags 8 to 40 are fields 1 to 5 with wire type 0, written in field order.
            if (groupCfgId != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(groupCfgId);
            }
            // The two end times are int64 fields 2 and 4 (tags 16 and 32). An end time of 0 is not
            // sent and decodes as 0.
            if (groupEndTime != 0) {
                writer.WriteTag(16u);
                writer.WriteInt64(groupEndTime);
            }
            if (rankCfgId != 0) {
                writer.WriteTag(24u);
                writer.WriteInt32(rankCfgId);
            }
            if (rankEndTime != 0) {
                writer.WriteTag(32u);
                writer.WriteInt64(rankEndTime);
            }
            // lastRankCfgId is field 5 (5 * 8 = 40).
            if (lastRankCfgId != 0) {
                writer.WriteTag(40u);
                writer.WriteInt32(lastRankCfgId);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Clearing first makes missing fields read as 0 rather than keeping values from an
            // earlier decode.
            groupCfgId = 0;
            groupEndTime = 0L;
            rankCfgId = 0;
            rankEndTime = 0L;
            lastRankCfgId = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        groupCfgId = reader.ReadInt32();
                        break;
                    case 16:
                        groupEndTime = reader.ReadInt64();
                        break;
                    case 24:
                        rankCfgId = reader.ReadInt32();
                        break;
                    case 32:
                        rankEndTime = reader.ReadInt64();
                        break;
                    case 40:
                        lastRankCfgId = reader.ReadInt32();
                        break;
                    // Tags outside 8 to 40 are skipped.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            groupCfgId = 0;
            groupEndTime = 0L;
            rankCfgId = 0;
            rankEndTime = 0L;
            lastRankCfgId = 0;
            return;
        }
    }
}
