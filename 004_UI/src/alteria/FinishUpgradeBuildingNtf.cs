/*
 * Notice that a building upgrade has completed, sent as four int32 protobuf varints with no error
 * code. Encode writes the non-zero fields, Decode zeroes them and reads tags until the input ends,
 * and Reset zeroes them.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class FinishUpgradeBuildingNtf : IMessage {
        public int buildingID { get; set; }
        public int newLevel { get; set; }
        public int upgradeType { get; set; }
        public int newBuildingStarLevel { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Fields 1 to 4 use tags 8, 16, 24 and 32. upgradeType is field 3 and
            // newBuildingStarLevel is field 4, so swapping these blocks would change the wire
            // layout.
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
            if (newLevel != 0) {
                writer.WriteTag(16u);
                writer.WriteInt32(newLevel);
            }
            if (upgradeType != 0) {
                writer.WriteTag(24u);
                writer.WriteInt32(upgradeType);
            }
            if (newBuildingStarLevel != 0) {
                writer.WriteTag(32u);
                writer.WriteInt32(newBuildingStarLevel);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Zeroing before the loop makes any omitted field decode as 0, which matches Encode's
            // rule of writing only non-zero values.
            buildingID = 0;
            newLevel = 0;
            upgradeType = 0;
            newBuildingStarLevel = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    case 16:
                        newLevel = reader.ReadInt32();
                        break;
                    case 24:
                        upgradeType = reader.ReadInt32();
                        break;
                    case 32:
                        newBuildingStarLevel = reader.ReadInt32();
                        break;
                    // Skipping unknown tags lets an input with additional fields decode without
                    // error.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            buildingID = 0;
            newLevel = 0;
            upgradeType = 0;
            newBuildingStarLevel = 0;
            return;
        }
    }
}
