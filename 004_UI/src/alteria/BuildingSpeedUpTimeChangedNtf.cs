/*
 * Holds a building's speed-up change as five numeric fields, serialized as protobuf varints.
 * Encode emits only the non-zero fields, in order from field 1 to field 5. Decode zeroes
 * everything and then fills in whichever tags arrive. Reset does the same zeroing without reading
 * anything.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class BuildingSpeedUpTimeChangedNtf : IMessage {
        public int buildingID { get; set; }
        public int toLevel { get; set; }
        public long speedUpTime { get; set; }
        public int upgradeType { get; set; }
        public int toBuildingStarLevel { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Each tag is the field number times 8 plus wire type 0, so tags 8, 16, 24, 32 and 40
            // map to fields 1 through 5. A zero value is skipped and reads back as zero.
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
            if (toLevel != 0) {
                writer.WriteTag(16u);
                writer.WriteInt32(toLevel);
            }
            // speedUpTime is the only 64-bit field here. It is written with WriteInt64 so that it
            // matches the ReadInt64 under tag 24 in Decode.
            if (speedUpTime != 0) {
                writer.WriteTag(24u);
                writer.WriteInt64(speedUpTime);
            }
            if (upgradeType != 0) {
                writer.WriteTag(32u);
                writer.WriteInt32(upgradeType);
            }
            if (toBuildingStarLevel != 0) {
                writer.WriteTag(40u);
                writer.WriteInt32(toBuildingStarLevel);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Resetting first means a reused instance keeps nothing from an earlier message when a
            // field is missing from the new one.
            buildingID = 0;
            toLevel = 0;
            speedUpTime = 0L;
            upgradeType = 0;
            toBuildingStarLevel = 0;
            uint val;
            // ReadTag returns 0 at the end of the input, which ends the loop. If a tag is seen
            // twice, the later value wins.
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    case 16:
                        toLevel = reader.ReadInt32();
                        break;
                    case 24:
                        speedUpTime = reader.ReadInt64();
                        break;
                    case 32:
                        upgradeType = reader.ReadInt32();
                        break;
                    case 40:
                        toBuildingStarLevel = reader.ReadInt32();
                        break;
                    // Unknown tags are skipped, so a message with extra fields still decodes.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            buildingID = 0;
            toLevel = 0;
            speedUpTime = 0L;
            upgradeType = 0;
            toBuildingStarLevel = 0;
            return;
        }
    }
}
