/*
 * Reply to starting autocomplete, holding an error code, an end time, a ship ID, hero IDs and a
 * soldiers map. Encode writes errCode (field 1004, tag 8032), endTime (field 1, tag 8) and shipID
 * (field 2, tag 16) when nonzero. It then writes the hero IDs as one packed block under field 3
 * (tag 26) and each soldiers entry as a nested message under field 4 (tag 34). Decode clears every
 * member, then switches on each tag until ReadTag returns 0, so fields may arrive in any order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class StartIntelligenceAutocompleteAck : IResponse, IMessage {
        public int errCode { get; set; }
        public long endTime { get; set; }
        public List<long> heroIDs { get; private set; } = new List<long>();
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
        public int shipID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.endTime != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(this.endTime);
            }
            if (this.shipID != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(this.shipID);
            }
            // Tag 26 is field 3 with wire type 2 (3 << 3 | 2). The block is written even for an
            // empty list.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var item in this.heroIDs) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            foreach (var keyValuePair in this.soldiers) {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                // Within an entry the key is field 1 (tag 8) and the value is field 2 (tag 16),
                // each omitted when 0.
                if (keyValuePair.Key != 0) {
                    writer.WriteTag(8);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0) {
                    writer.WriteTag(16);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            this.errCode = 0;
            this.endTime = 0L;
            this.shipID = 0;
            this.heroIDs.Clear();
            this.soldiers.Clear();
            for (uint tag;(tag = reader.ReadTag()) != 0U; ) {
                uint num=tag;
                switch (num) {
                    case 8U:
                        this.endTime = reader.ReadInt64();
                        break;
                    case 16U:
                        this.shipID = reader.ReadInt32();
                        break;
                    case 26U: {
                        if (reader.ReadMessageStart()) {
                            // All int64 values up to the block's limit are appended, so a block
                            // holding three IDs adds three list items in wire order.
                            while (!reader.ReachedLimit) {
                                this.heroIDs.Add(reader.ReadInt64());
                            }
                            reader.ReadMessageEnd(false);
                        }
                    }
                    break;
                    case 34U: {
                        // Both start at 0, so an entry with an omitted key or value stores 0 for
                        // it.
                        int key = 0;
                        int value = 0;
                        if (reader.ReadMessageStart()) {
                            for (uint innerTag;(innerTag = reader.ReadTag()) != 0U; ) {
                                uint num2=innerTag;
                                if (num2 != 8U) {
                                    if (num2 != 16U) {
                                        reader.SkipLastField();
                                    } else {
                                        value = reader.ReadInt32();
                                    }
                                } else {
                                    key = reader.ReadInt32();
                                }
                            }
                            // Dictionary.Add throws on a key already present, so each key may
                            // appear in one entry only.
                            this.soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 8032U:
                        this.errCode = reader.ReadInt32();
                        break;
                    // Any other tag, including one for a field this class does not read, is
                    // skipped rather than failing.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset() {
            this.errCode = 0;
            this.endTime = 0L;
            this.shipID = 0;
            this.heroIDs.Clear();
            this.soldiers.Clear();
        }
    }
}
