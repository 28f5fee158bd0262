/*
 * Response to a finish-upgrade request, carrying an error code plus the building ID, new level,
 * new star level and upgrade type. Encode writes only the non-zero values, with the error code
 * first under tag 8032. Decode zeroes every field before reading, so a missing field comes back as
 * 0.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class FinishUpgradeBuildingAck : IResponse {
        public int errCode { get; set; }
        public int buildingID { get; set; }
        public int newLevel { get; set; }
        public int newBuildingStarLevel { get; set; }
        public int upgradeType { get; set; }
        public void Encode(CodedOutputStream writer) {
            // 8032 is field 1004 sent as a varint (1004 * 8 + 0).
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
            if (newLevel != 0) {
                writer.WriteTag(16u);
                writer.WriteInt32(newLevel);
            }
            // Here newBuildingStarLevel is field 3 (tag 24) and upgradeType is field 4 (tag 32).
            // FinishUpgradeBuildingNtf uses the reverse, so the two layouts are not
            // interchangeable.
            if (newBuildingStarLevel != 0) {
                writer.WriteTag(24u);
                writer.WriteInt32(newBuildingStarLevel);
            }
            if (upgradeType != 0) {
                writer.WriteTag(32u);
                writer.WriteInt32(upgradeType);
            }
        }
        public void Decode(CodedInputStream reader) {
            // All five fields are zeroed so that values from a previous decode cannot survive into
            // this one.
            errCode = 0;
            buildingID = 0;
            newLevel = 0;
            newBuildingStarLevel = 0;
            upgradeType = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    // In this class the error code has its own case. The same field number
                    // arriving with a different wire type gives a different tag and falls through
                    // to SkipLastField.
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    case 16:
                        newLevel = reader.ReadInt32();
                        break;
                    case 24:
                        newBuildingStarLevel = reader.ReadInt32();
                        break;
                    case 32:
                        upgradeType = reader.ReadInt32();
                        break;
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
            newLevel = 0;
            newBuildingStarLevel = 0;
            upgradeType = 0;
            return;
        }
    }
}
