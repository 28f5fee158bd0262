/*
 * Request carrying a single OperateType, naming OperateItemAck as its response type.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("OperateItemAck")]
    public sealed class OperateItemReq : IRequest {
        public OperateType operateType { get; set; }
        public void Encode(CodedOutputStream writer) {
            // The enum's zero value is not written, and Decode restores it when the field is
            // absent.
            if (operateType != default(OperateType)) {
                writer.WriteTag(8u);
                writer.WriteEnum((int)operateType);
            }
        }
        public void Decode(CodedInputStream reader) {
            operateType = default(OperateType);
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        // The integer read from the stream is cast without validation, so an
                        // unknown number survives as an out-of-range OperateType.
                        operateType = (OperateType)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            operateType = default(OperateType);
            return;
        }
    }
}
