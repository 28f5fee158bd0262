/*
 * Empty request paired with ReceiveIntelligenceAutocompleteTaskRewardAck. Encode writes nothing,
 * and Decode skips every field until ReadTag returns 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    [ResponseType("ReceiveIntelligenceAutocompleteTaskRewardAck")]
    public sealed class ReceiveIntelligenceAutocompleteTaskRewardReq : IRequest, IMessage {
        public void Encode(CodedOutputStream writer) {
        }

        public void Decode(CodedInputStream reader) {
            while (reader.ReadTag() != 0U) {
                reader.SkipLastField();
            }
        }

        public void Reset() {
        }
    }
}
