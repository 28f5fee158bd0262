/*
 * Response to an unlock request, holding an error code (field 1004) and the building ID (field 1),
 * both as varints.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class UnlockBuildingAck : IResponse {
        public int errCode { get; set; }
        public int buildingID { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Each value is written only when non-zero. The error code comes first, under tag 8032
            // (1004 * 8).
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (buildingID != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingID);
            }
        }
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            buildingID = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingID = reader.ReadInt32();
                        break;
                    default:
                        // The error code is matched inside the default branch, and any other
                        // unmatched tag is skipped.
                        if (val == 8032) {
                            errCode = reader.ReadInt32();
                        } else {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
            return;
        }
        public void Reset() {
            errCode = 0;
            buildingID = 0;
            return;
        }
    }
}
