/*
 * Request with no fields that names SellItemGroupAck as its response type.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("SellItemGroupAck")]
    public sealed class SellItemGroupReq : IRequest {
        public void Encode(CodedOutputStream writer) {
        }
        public void Decode(CodedInputStream reader) {
            // Every incoming tag is skipped, so any payload decodes to the same empty request.
            while (reader.ReadTag() != 0) {
                reader.SkipLastField();
            }
            return;
        }
        public void Reset() {
            return;
        }
    }
}
