/*
 * Request with no fields that names IdentifyItemAck as its response type, so Encode writes
 * nothing.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("IdentifyItemAck")]
    public sealed class IdentifyItemReq : IRequest {
        public void Encode(CodedOutputStream writer) {
        }
        public void Decode(CodedInputStream reader) {
            // Every tag is skipped, so any payload decodes to the same empty request.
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
