/*
 * Logout request paired with LogoutAck, carrying one flag, destroy, as field 1 (tag 8). Encode
 * writes it only when true, and Decode resets it to false, so an absent field means false.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    [ResponseType("LogoutAck")]
    public sealed class LogoutReq : IRequest, IMessage {
        public bool destroy { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.destroy) {
                writer.WriteTag(8);
                writer.WriteBool(this.destroy);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.destroy = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    reader.SkipLastField();
                }
                else {
                    this.destroy = reader.ReadBool();
                }
            }
        }

        public void Reset() {
            this.destroy = false;
        }
    }
}
