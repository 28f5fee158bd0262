/*
 * Request naming one mail box, paired by its attribute with GetAllMailAttachmentAck. boxId is
 * field 1 (tag 8) and is written only when nonzero. Decode resets it to 0 and skips every other
 * tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    [ResponseType("GetAllMailAttachmentAck")]
    public sealed class GetAllMailAttachmentReq : IRequest, IMessage {
        public int boxId { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.boxId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(this.boxId);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.boxId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    reader.SkipLastField();
                }
                else {
                    this.boxId = reader.ReadInt32();
                }
            }
        }

        public void Reset() {
            this.boxId = 0;
        }
    }
}
