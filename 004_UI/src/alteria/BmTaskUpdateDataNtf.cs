/*
 * Carries a list of BmTaskData records and two flags, and converts them to and from the protobuf
 * wire format. Encode writes each list element as a nested message and then the flags. Decode
 * clears all state and rebuilds it from the stream. Reset leaves the object in the same empty
 * state that Decode starts from.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class BmTaskUpdateDataNtf : IMessage {
        /// <summary>
        /// The setter is private, so callers change this list in place rather than replace it, and
        /// Decode and Reset clear it.
        /// </summary>
        public List<BmTaskData> taskDatas { get; private set; } = new List<BmTaskData>();
        public bool weekRewardClaimed { get; set; }
        public bool isRefresh { get; set; }
        public void Encode(CodedOutputStream writer) {
            for (int i = 0; i < taskDatas.Count; i++) {
                var item = taskDatas[i];
                // Tag 10 is field 1 with wire type 2 (1 * 8 + 2), written once per element, so an
                // empty list writes nothing. A null element still writes an empty nested message,
                // because the ?. call skips only the body.
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
            // A false flag is omitted, and Decode's reset to false makes an absent flag read back
            // as false.
            if (weekRewardClaimed) {
                writer.WriteTag(16u);
                writer.WriteBool(weekRewardClaimed);
            }
            if (isRefresh) {
                writer.WriteTag(24u);
                writer.WriteBool(isRefresh);
            }
        }
        public void Decode(CodedInputStream reader) {
            taskDatas.Clear();
            weekRewardClaimed = false;
            isRefresh = false;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 10:
                        BmTaskData item = null;
                        item = new BmTaskData();
                        // If ReadMessageStart returns false, the element is still added, holding a
                        // freshly constructed BmTaskData.
                        if (reader.ReadMessageStart()) {
                            item.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        taskDatas.Add(item);
                        break;
                    case 16:
                        weekRewardClaimed = reader.ReadBool();
                        break;
                    case 24:
                        isRefresh = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            taskDatas.Clear();
            weekRewardClaimed = false;
            isRefresh = false;
            return;
        }
    }
}
