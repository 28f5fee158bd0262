/*
 * Empty request paired with GetIntelligenceTasksAck. Encode writes nothing, and Decode skips every
 * field until ReadTag returns 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    [ResponseType("GetIntelligenceTasksAck")]
    public sealed class GetIntelligenceTasksReq : IRequest, IMessage {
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
