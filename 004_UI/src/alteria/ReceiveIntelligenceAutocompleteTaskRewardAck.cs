/*
 * Reply carrying only an error code in field 1004 (tag 8032 = 1004 << 3). Encode writes it only
 * when nonzero, and Decode resets it to 0 and skips all other tags, so an absent code reads as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class ReceiveIntelligenceAutocompleteTaskRewardAck : IResponse, IMessage {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8032U) {
                    reader.SkipLastField();
                }
                else {
                    this.errCode = reader.ReadInt32();
                }
            }
        }

        public void Reset() {
            this.errCode = 0;
        }
    }
}
