/*
 * Request to start a building upgrade, naming StartUpgradeBuildingAck as its response. It sends
 * the building ID, gem flag, queue index and upgrade type as varint fields 1 to 4, omitting zero
 * or false values.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("StartUpgradeBuildingAck")]
    public sealed class StartUpgradeBuildingReq : IRequest {
        public int buildingID { get; set; }
        public bool useGem { get; set; }
        public int queueIdx { get; set; }
        public int upgradeType { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
            if (useGem) {
                writer.WriteTag(16u);
                writer.WriteBool(useGem);
            }
            // queueIdx is field 3 (tag 24) here but field 6 (tag 48) in StartUpgradeBuildingAck,
            // so the same value travels under different tags in each direction.
            if (queueIdx != 0) {
                writer.WriteTag(24u);
                writer.WriteInt32(queueIdx);
            }
            // upgradeType is field 4 (tag 32) here and field 7 (tag 56) in the response.
            if (upgradeType != 0) {
                writer.WriteTag(32u);
                writer.WriteInt32(upgradeType);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Resetting first means that any field absent from the input decodes to 0 or false.
            buildingID = 0;
            useGem = false;
            queueIdx = 0;
            upgradeType = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    case 16:
                        useGem = reader.ReadBool();
                        break;
                    case 24:
                        queueIdx = reader.ReadInt32();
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
            buildingID = 0;
            useGem = false;
            queueIdx = 0;
            upgradeType = 0;
            return;
        }
    }
}
