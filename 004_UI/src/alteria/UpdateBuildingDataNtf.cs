/*
 * Notice carrying a list of unlocked IDs and a map of int keys to int values. The list is sent as
 * packed int32 field 1 and the map as repeated entry messages in field 2. Decode clears both
 * collections before reading, and Reset clears them without reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class UpdateBuildingDataNtf : IMessage {
        public List<int> unlocks { get; private set; } = new List<int>();
        public Dictionary<int, int> levels { get; private set; } = new Dictionary<int, int>();
        public void Encode(CodedOutputStream writer) {
            // The packed list is always written, so even an empty unlocks list produces tag 10
            // (field 1, wire type 2) with an empty body.
            writer.WriteTag(10u);
            writer.WriteMessageStart();
            for (int i = 0; i < unlocks.Count; i++) {
                var item = unlocks[i];
                // The values are written back to back with no tag per element, and the
                // ReachedLimit loop in Decode reads them the same way.
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
            foreach (var item in levels) {
                // Each pair becomes a tag-18 entry (field 2, wire type 2), with the key as field 1
                // and the value as field 2. Entries follow the dictionary's enumeration order.
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                // A zero key or value is left out of its entry, and Decode's default of 0 restores
                // it.
                if (item.Key != 0) {
                    writer.WriteTag(8u);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != 0) {
                    writer.WriteTag(16u);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader) {
            unlocks.Clear();
            levels.Clear();
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 10:
                        if (reader.ReadMessageStart()) {
                            // The loop ends when the packed block is used up, so an empty block
                            // adds nothing.
                            while (!reader.ReachedLimit) {
                                var item = reader.ReadInt32();
                                unlocks.Add(item);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart()) {
                            var key = 0;
                            var value = 0;
                            uint val1;
                            // The inner loop reads one entry until ReadTag returns 0. If a key or
                            // value tag repeats inside an entry, the last one counts.
                            while ((val1 = reader.ReadTag()) != 0) {
                                switch (val1) {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when two entries carry the
                            // same key, so a duplicate key stops Decode with that exception.
                            levels.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            unlocks.Clear();
            levels.Clear();
            return;
        }
    }
}
