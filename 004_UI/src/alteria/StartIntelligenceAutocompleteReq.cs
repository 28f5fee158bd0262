/*
 * Request to start autocomplete with a ship ID, hero IDs and a soldiers map, paired with
 * StartIntelligenceAutocompleteAck. Encode writes shipID under field 1 (tag 8) when nonzero and
 * the hero IDs as one packed int64 block under field 2 (tag 18). It then writes each soldiers
 * entry as a nested message under field 3 (tag 26). Decode clears all three members first and
 * accepts the fields in any order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    [ResponseType("StartIntelligenceAutocompleteAck")]
    public sealed class StartIntelligenceAutocompleteReq : IRequest, IMessage {
        public int shipID { get; set; }
        public List<long> heroIDs { get; private set; } = new List<long>();
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

        public void Encode(CodedOutputStream writer) {
            if (this.shipID != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(this.shipID);
            }
            // The packed block is emitted even when heroIDs is empty; Decode then reads an empty
            // block and adds nothing.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in this.heroIDs) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            // Entries follow Dictionary enumeration order. Each holds the key as field 1 (tag 8)
            // and the value as field 2 (tag 16), leaving out zeros.
            foreach (var keyValuePair in this.soldiers) {
                writer.WriteTag(26);
                writer.WriteMessageStart();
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
            this.shipID = 0;
            this.heroIDs.Clear();
            this.soldiers.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    if (num != 18U) {
                        if (num != 26U) {
                            reader.SkipLastField();
                        }
                        else {
                            // Both start at 0, so missing parts of an entry decode as 0; for
                            // example, an entry holding only tag 16 with 7 stores key 0 mapped to
                            // 7.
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
                                // Dictionary.Add throws when the key is already present, so each
                                // key must appear once.
                                this.soldiers.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                    }
                    else {
                        if (reader.ReadMessageStart()) {
                            // Reads int64 values until the block's limit and appends them in
                            // order.
                            while (!reader.ReachedLimit) {
                                this.heroIDs.Add(reader.ReadInt64());
                            }
                            reader.ReadMessageEnd(false);
                        }
                    }
                }
                else {
                    this.shipID = reader.ReadInt32();
                }
            }
        }

        public void Reset() {
            this.shipID = 0;
            this.heroIDs.Clear();
            this.soldiers.Clear();
        }
    }
}
