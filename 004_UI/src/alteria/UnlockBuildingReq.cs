/*
 * Request naming UnlockBuildingAck as its response type. It carries one building ID as varint
 * field 1.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("UnlockBuildingAck")]
    public sealed class UnlockBuildingReq : IRequest {
        public int buildingID { get; set; }
        public void Encode(CodedOutputStream writer) {
            // An ID of 0 writes nothing, and Decode's reset turns an empty input back into 0.
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
        }
        public void Decode(CodedInputStream reader) {
            buildingID = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingID = reader.ReadInt32();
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
            return;
        }
    }
}
