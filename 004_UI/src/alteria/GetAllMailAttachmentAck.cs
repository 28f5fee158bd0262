/*
 * Serializes the reply to a request for all mail attachments in a box: an error code, the box ID,
 * a map from long keys to int values, and a list of granted items. Encode writes errCode under
 * field 1004 (tag 8032) and boxId under field 1 (tag 8), each only when nonzero. It then writes
 * each map entry as its own nested message under field 2 (tag 18) and each item as a nested
 * message under field 3 (tag 26). Decode clears every member first and reads tags until ReadTag
 * returns 0, so one object can be refilled across messages. Reset does the same clearing without
 * reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class GetAllMailAttachmentAck : IResponse, IMessage {
        /// <summary>
        /// Each entry travels as a nested message with the key in field 1 (tag 8) and the value in
        /// field 2 (tag 16). Decode adds entries with Dictionary.Add, so a key repeated in the
        /// input throws.
        /// </summary>
        public Dictionary<long, int> gotMailIds { get; private set; } = new Dictionary<long, int>();
        public List<EndowItemData> endowItems { get; private set; } = new List<EndowItemData>();
        public int errCode { get; set; }
        public int boxId { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.errCode != 0) {
                // 8032 is field 1004 with wire type 0, since 1004 << 3 = 8032.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.boxId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(this.boxId);
            }
            foreach (var keyValuePair in this.gotMailIds) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // Zero keys and values are left out of the entry. Decode starts key and value at
                // 0, so they read back unchanged.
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
                writer.WriteTag(26);
                writer.WriteMessageStart();
                // A null item still gets an empty nested message, which Decode turns into a new
                // EndowItemData with default fields rather than null.
                if (item != null) {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            this.errCode = 0;
            this.boxId = 0;
            this.gotMailIds.Clear();
            this.endowItems.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    if (num != 18U) {
                        if (num != 26U) {
                            if (num != 8032U) {
                                reader.SkipLastField();
                            }
                            else {
                                this.errCode = reader.ReadInt32();
                            }
                        }
                        else {
                            EndowItemData endowItemData = null;
                            endowItemData = new EndowItemData();
                            // The item is added even when ReadMessageStart returns false, which
                            // leaves a default-constructed entry in the list.
                            if (reader.ReadMessageStart()) {
                                endowItemData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.endowItems.Add(endowItemData);
                        }
                    }
                    else {
                        if (reader.ReadMessageStart()) {
                            long key = 0L;
                            int value = 0;
                            uint num2;
                            while ((num2 = reader.ReadTag()) != 0U) {
                                if (num2 != 8U) {
                                    if (num2 != 16U) {
                                        reader.SkipLastField();
                                    }
                                    else {
                                        value = reader.ReadInt32();
                                    }
                                }
                                else {
                                    key = reader.ReadInt64();
                                }
                            }
                            // Reached once ReadTag returns 0 at the end of the nested entry. A
                            // missing key or value stays 0, so an entry holding only tag 16 with 3
                            // stores key 0 mapped to 3.
                            this.gotMailIds.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                    }
                }
                else {
                    this.boxId = reader.ReadInt32();
                }
            }
        }

        public void Reset() {
            this.errCode = 0;
            this.boxId = 0;
            this.gotMailIds.Clear();
            this.endowItems.Clear();
        }
    }
}
