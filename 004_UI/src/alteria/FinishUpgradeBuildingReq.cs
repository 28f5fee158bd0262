/*
 * Request to finish a building upgrade, carrying a building ID and a gem flag, and naming
 * FinishUpgradeBuildingAck as its response type.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("FinishUpgradeBuildingAck")]
    public sealed class FinishUpgradeBuildingReq : IRequest {
        public int buildingID { get; set; }
        public bool useGem { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
            // The flag is written only when it is true, as field 2 with wire type 0 (tag 16).
            // False and missing both decode to false.
            if (useGem) {
                writer.WriteTag(16u);
                writer.WriteBool(useGem);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Both fields are reset before reading, so an empty input yields building 0 with
            // useGem false.
            buildingID = 0;
            useGem = false;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    case 16:
                        useGem = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            buildingID = 0;
            useGem = false;
            return;
        }
    }
}
