/*
 * Notification describing a troop: hero IDs, a map of int keys to int values, and a power value.
 * Encode writes the hero IDs as one packed int64 block under field 1 (tag 10) and each soldiers
 * entry as its own nested message under field 2 (tag 18). It then writes power under field 3 (tag
 * 24) when nonzero. Decode clears all members first and accepts the fields in any order, skipping
 * unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class IntelligenceStrongestTroopNtf : IMessage {
        public List<long> heroIDs { get; private set; } = new List<long>();
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
        public long power { get; set; }

        public void Encode(CodedOutputStream writer) {
            // The hero block is written even when the list is empty, as an empty nested block.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var item in this.heroIDs) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            foreach (var keyValuePair in this.soldiers) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // Zero keys or values are omitted, and Decode starts both at 0. So an entry with
                // key 5 and value 0 is written with only tag 8 and reads back as 5 mapped to 0.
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
            if (this.power != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(this.power);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.heroIDs.Clear();
            this.soldiers.Clear();
            this.power = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 10U) {
                    if (num != 18U) {
                        if (num != 24U) {
                            reader.SkipLastField();
                        }
                        else {
                            this.power = reader.ReadInt64();
                        }
                    }
                    else {
                        int key = 0;
                        int value = 0;
                        if (reader.ReadMessageStart()) {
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
                                    key = reader.ReadInt32();
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so each key must appear in
                            // one entry only.
                            this.soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                    }
                }
                else {
                    if (reader.ReadMessageStart()) {
                        // Reads int64 values until the block's limit and appends them in wire
                        // order.
                        while (!reader.ReachedLimit) {
                            this.heroIDs.Add(reader.ReadInt64());
                        }
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }

        public void Reset() {
            this.heroIDs.Clear();
            this.soldiers.Clear();
            this.power = 0L;
        }
    }
}
