/*
 * Notification that updates intelligence state with a list of task data, a list of task IDs, and
 * several counters and times. Encode writes each task in updateTasks as a nested message under
 * field 1 (tag 10) and the delTaskIDs as one packed int64 block under field 2 (tag 18). It then
 * writes the seven scalars as varint fields 3 to 9 (tags 24 to 72), each only when nonzero. Decode
 * clears every member before reading, so the object can be reused and any field absent from the
 * wire ends up empty or 0.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class UpdateIntelligenceNtf : IMessage {
        public int pirateLevel { get; set; }
        public List<IntelligenceTaskData> updateTasks { get; private set; } = new List<IntelligenceTaskData>();
        public List<long> delTaskIDs { get; private set; } = new List<long>();
        public int canRefreshTaskNum { get; set; }
        public int level { get; set; }
        public int receivedNum { get; set; }
        public long lastCalcStoreTaskNumTime { get; set; }
        public long remainingStoreTaskNumTime { get; set; }
        public int boughtStoreTaskNum { get; set; }

        public void Encode(CodedOutputStream writer) {
            foreach (var item in this.updateTasks) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null task still yields an empty nested message, which decodes as a default
                // IntelligenceTaskData.
                if (item != null) {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // The delTaskIDs block is written even when the list is empty, as an empty nested
            // block.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in this.delTaskIDs) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            // Scalar tags are the field number times 8 with wire type 0. For example, pirateLevel
            // is field 3, so 3 << 3 = 24, and boughtStoreTaskNum is field 9, giving 72.
            if (this.pirateLevel != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(this.pirateLevel);
            }
            if (this.canRefreshTaskNum != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(this.canRefreshTaskNum);
            }
            if (this.level != 0) {
                writer.WriteTag(40);
                writer.WriteInt32(this.level);
            }
            if (this.receivedNum != 0) {
                writer.WriteTag(48);
                writer.WriteInt32(this.receivedNum);
            }
            if (this.lastCalcStoreTaskNumTime != 0L) {
                writer.WriteTag(56);
                writer.WriteInt64(this.lastCalcStoreTaskNumTime);
            }
            if (this.remainingStoreTaskNumTime != 0L) {
                writer.WriteTag(64);
                writer.WriteInt64(this.remainingStoreTaskNumTime);
            }
            if (this.boughtStoreTaskNum != 0) {
                writer.WriteTag(72);
                writer.WriteInt32(this.boughtStoreTaskNum);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.updateTasks.Clear();
            this.delTaskIDs.Clear();
            this.pirateLevel = 0;
            this.canRefreshTaskNum = 0;
            this.level = 0;
            this.receivedNum = 0;
            this.lastCalcStoreTaskNumTime = 0L;
            this.remainingStoreTaskNumTime = 0L;
            this.boughtStoreTaskNum = 0;
            uint num;
            // Reading stops when ReadTag returns 0. A scalar seen twice keeps its last value,
            // while repeated task entries all accumulate.
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 10U) {
                    if (num != 18U) {
                        // Tags 24 through 72 map to the seven scalars, and any other tag is
                        // skipped.
                        switch (num) {
                            case 24U:
                                this.pirateLevel = reader.ReadInt32();
                                break;
                            case 32U:
                                this.canRefreshTaskNum = reader.ReadInt32();
                                break;
                            case 40U:
                                this.level = reader.ReadInt32();
                                break;
                            case 48U:
                                this.receivedNum = reader.ReadInt32();
                                break;
                            case 56U:
                                this.lastCalcStoreTaskNumTime = reader.ReadInt64();
                                break;
                            case 64U:
                                this.remainingStoreTaskNumTime = reader.ReadInt64();
                                break;
                            case 72U:
                                this.boughtStoreTaskNum = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                    }
                    else {
                        if (reader.ReadMessageStart()) {
                            // Appends each int64 until the block's limit, so the IDs keep their
                            // wire order.
                            while (!reader.ReachedLimit) {
                                this.delTaskIDs.Add(reader.ReadInt64());
                            }
                            reader.ReadMessageEnd(false);
                        }
                    }
                }
                else {
                    IntelligenceTaskData intelligenceTaskData = null;
                    intelligenceTaskData = new IntelligenceTaskData();
                    // The task is appended even if ReadMessageStart returns false, in which case
                    // it keeps default fields.
                    if (reader.ReadMessageStart()) {
                        intelligenceTaskData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    this.updateTasks.Add(intelligenceTaskData);
                }
            }
        }

        /// <summary>
        /// Clears the same members Decode clears before reading, leaving the lists empty and the
        /// scalars at 0.
        /// </summary>
        public void Reset() {
            this.updateTasks.Clear();
            this.delTaskIDs.Clear();
            this.pirateLevel = 0;
            this.canRefreshTaskNum = 0;
            this.level = 0;
            this.receivedNum = 0;
            this.lastCalcStoreTaskNumTime = 0L;
            this.remainingStoreTaskNumTime = 0L;
            this.boughtStoreTaskNum = 0;
        }
    }
}
