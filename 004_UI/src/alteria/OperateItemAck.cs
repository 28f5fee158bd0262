/*
 * Response holding an error code and an OperateType value, both sent as varints, with the error
 * code under field 1004.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class OperateItemAck : IResponse {
        public int errCode { get; set; }
        public OperateType operateType { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            // The enum's zero value counts as unset and is omitted. Any other value is written as
            // its integer under tag 8.
            if (operateType != default(OperateType)) {
                writer.WriteTag(8u);
                writer.WriteEnum((int)operateType);
            }
        }
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            operateType = default(OperateType);
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        // The cast does not check membership, so a number with no matching
                        // OperateType member is kept as that raw number.
                        operateType = (OperateType)reader.ReadEnum();
                        break;
                    default:
                        // Tag 8032 (field 1004) fills errCode, and every other unmatched tag is
                        // skipped.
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
            operateType = default(OperateType);
            return;
        }
    }
}
