/*
 * Reply listing intelligence tasks together with an error code. Encode writes errCode under field
 * 1004 (tag 8032) when nonzero, then each task as a nested message under field 1 (tag 10). Decode
 * clears both members and rebuilds the list in wire order, skipping unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class GetIntelligenceTasksAck : IResponse, IMessage {
        public List<IntelligenceTaskData> tasks { get; private set; } = new List<IntelligenceTaskData>();
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            foreach (var item in this.tasks) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null task is written as an empty nested message, so it decodes as a new
                // IntelligenceTaskData with default fields.
                if (item != null) {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            this.errCode = 0;
            this.tasks.Clear();
            for (uint tag;(tag = reader.ReadTag()) != 0U; ) {
                uint num=tag;
                if (num != 10U) {
                    if (num != 8032U) {
                        reader.SkipLastField();
                    } else {
                        this.errCode = reader.ReadInt32();
                    }
                } else {
                    IntelligenceTaskData intelligenceTaskData = null;
                    intelligenceTaskData = new IntelligenceTaskData();
                    // The new task is added to the list even if ReadMessageStart returns false.
                    if (reader.ReadMessageStart()) {
                        intelligenceTaskData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    this.tasks.Add(intelligenceTaskData);
                }
            }
        }

        public void Reset() {
            this.errCode = 0;
            this.tasks.Clear();
        }
    }
}
