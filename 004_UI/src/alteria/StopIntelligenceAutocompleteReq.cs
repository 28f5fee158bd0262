using GARBEZO.Google.Protobuf;

namespace alteria {
    /// <summary>
    /// Has no fields. Decode consumes and discards any tags it finds.
    /// </summary>
    [ResponseType("StopIntelligenceAutocompleteAck")]
    public sealed class StopIntelligenceAutocompleteReq : IRequest, IMessage {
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
