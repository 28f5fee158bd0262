/*
 * Request carrying a list of mail IDs, paired with GetMailAttachmentAck. The IDs go as one packed
 * block under field 1; tag 10 is 1 << 3 with wire type 2. The block is written even when the list
 * is empty.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    [ResponseType("GetMailAttachmentAck")]
    public sealed class GetMailAttachmentReq : IRequest, IMessage {
        public List<long> mailIds { get; private set; } = new List<long>();

        public void Encode(CodedOutputStream writer) {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var item in this.mailIds) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader) {
            this.mailIds.Clear();
            for (uint tag;(tag = reader.ReadTag()) != 0U; ) {
                if (tag != 10U) {
                    reader.SkipLastField();
                } else {
                    if (reader.ReadMessageStart()) {
                        // Every int64 up to the block's limit is read, so a block with several IDs
                        // yields them in order and an empty block adds none.
                        while (!reader.ReachedLimit) {
                            this.mailIds.Add(reader.ReadInt64());
                        }
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }

        public void Reset() {
            this.mailIds.Clear();
        }
    }
}
