/*
 * Serializes the reply to a request for the attachments of chosen mails: an error code, a map from
 * long keys to int values, and granted items. Encode writes errCode under field 1004 (tag 8032)
 * when nonzero, each map entry as a nested message under field 1 (tag 10), and each item as a
 * nested message under field 2 (tag 18). Decode clears all three members before reading, so it can
 * refill a reused object.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class GetMailAttachmentAck : IResponse, IMessage {
        public Dictionary<long, int> gotMailIds { get; private set; } = new Dictionary<long, int>();
        public List<EndowItemData> endowItems { get; private set; } = new List<EndowItemData>();
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            foreach (var keyValuePair in this.gotMailIds) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Inside an entry the key is field 1 (tag 8) and the value is field 2 (tag 16).
                // Zero parts are omitted and read back as 0.
                if (keyValuePair.Key != 0L) {
                    writer.WriteTag(8);
                    writer.WriteInt64(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0) {
                    writer.WriteTag(16);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach (var item in this.endowItems) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null item becomes an empty nested message and decodes as a default
                // EndowItemData.
                if (item != null) {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            this.errCode = 0;
            this.gotMailIds.Clear();
            this.endowItems.Clear();
            for (uint tag;(tag = reader.ReadTag()) != 0U; ) {
                uint num=tag;
                if (num != 10U) {
                    if (num != 18U) {
                        if (num != 8032U) {
                            reader.SkipLastField();
                        } else {
                            this.errCode = reader.ReadInt32();
                        }
                    } else {
                        EndowItemData endowItemData = null;
                        endowItemData = new EndowItemData();
                        // The item is appended even when ReadMessageStart returns false.
                        if (reader.ReadMessageStart()) {
                            endowItemData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.endowItems.Add(endowItemData);
                    }
                } else {
                    if (reader.ReadMessageStart()) {
                        long key = 0L;
                        int value = 0;
                        // Reading stops when ReadTag returns 0 at the end of the nested entry, and
                        // unknown inner tags are skipped.
                        for (uint innerTag;(innerTag = reader.ReadTag()) != 0U; ) {
                            uint num2=innerTag;
                            if (num2 != 8U) {
                                if (num2 != 16U) {
                                    reader.SkipLastField();
                                } else {
                                    value = reader.ReadInt32();
                                }
                            } else {
                                key = reader.ReadInt64();
                            }
                        }
                        // Dictionary.Add throws if two entries carry the same key, so each key may
                        // appear in one entry only.
                        this.gotMailIds.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }

        public void Reset() {
            this.errCode = 0;
            this.gotMailIds.Clear();
            this.endowItems.Clear();
        }
    }
}
