/*
 * Response to a start-upgrade request, carrying an error code and eight fields: building, gem use,
 * start and end times, new level, queue index, upgrade type and new star level. Encode writes each
 * non-zero or true value under its tag, with the error code first. Decode zeroes all nine fields
 * before reading, so absent fields come back as defaults. Reset performs the same zeroing without
 * reading.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class StartUpgradeBuildingAck : IResponse {
        public int errCode { get; set; }
        public int buildingID { get; set; }
        public bool useGem { get; set; }
        public long startUpgradeTime { get; set; }
        public long endUpgradeTime { get; set; }
        public int newLevel { get; set; }
        public int queueIdx { get; set; }
        public int upgradeType { get; set; }
        public int newBuildingStarLevel { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Tag 8032 is field 1004 with wire type 0.
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
            // useGem is field 2 both here and in StartUpgradeBuildingReq, and it is written only
            // when true.
            if (useGem) {
                writer.WriteTag(16u);
                writer.WriteBool(useGem);
            }
            // The two times are int64 fields 3 and 4 (tags 24 and 32). A time of 0 is not written
            // and reads back as 0.
            if (startUpgradeTime != 0) {
                writer.WriteTag(24u);
                writer.WriteInt64(startUpgradeTime);
            }
            if (endUpgradeTime != 0) {
                writer.WriteTag(32u);
                writer.WriteInt64(endUpgradeTime);
            }
            if (newLevel != 0) {
                writer.WriteTag(40u);
                writer.WriteInt32(newLevel);
            }
            // queueIdx is field 6 (6 * 8 = 48). Index 0 is omitted, so a decoded 0 can also mean
            // the field was absent.
            if (queueIdx != 0) {
                writer.WriteTag(48u);
                writer.WriteInt32(queueIdx);
            }
            if (upgradeType != 0) {
                writer.WriteTag(56u);
                writer.WriteInt32(upgradeType);
            }
            // newBuildingStarLevel is field 8 (8 * 8 = 64).
            if (newBuildingStarLevel != 0) {
                writer.WriteTag(64u);
                writer.WriteInt32(newBuildingStarLevel);
            }
        }
        public void Decode(CodedInputStream reader) {
            // All nine fields are reset, so a reused instance holds only what this input supplies.
            errCode = 0;
            buildingID = 0;
            useGem = false;
            startUpgradeTime = 0L;
            endUpgradeTime = 0L;
            newLevel = 0;
            queueIdx = 0;
            upgradeType = 0;
            newBuildingStarLevel = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    case 16:
                        useGem = reader.ReadBool();
                        break;
                    case 24:
                        startUpgradeTime = reader.ReadInt64();
                        break;
                    case 32:
                        endUpgradeTime = reader.ReadInt64();
                        break;
                    case 40:
                        newLevel = reader.ReadInt32();
                        break;
                    case 48:
                        queueIdx = reader.ReadInt32();
                        break;
                    case 56:
                        upgradeType = reader.ReadInt32();
                        break;
                    case 64:
                        newBuildingStarLevel = reader.ReadInt32();
                        break;
                    // Unknown tags are skipped, so decoding continues past fields this class does
                    // not define.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            errCode = 0;
            buildingID = 0;
            useGem = false;
            startUpgradeTime = 0L;
            endUpgradeTime = 0L;
            newLevel = 0;
            queueIdx = 0;
            upgradeType = 0;
            newBuildingStarLevel = 0;
            return;
        }
    }
}
