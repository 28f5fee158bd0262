/*
 * Notification with a stop flag, the current task ID, the current troop ID and a completed task
 * config ID, sent as protobuf fields 1 to 4 with varint tags 8, 16, 24 and 32. Encode omits a
 * false flag and zero numbers. Decode resets all four before reading, so an omitted field reads
 * back as false or 0, and unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class IntelligenceAutocompleteInfoNtf : IMessage {
        public bool stop { get; set; }
        public long curTaskID { get; set; }
        public long curTroopID { get; set; }
        public int completedTaskCfgID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.stop) {
                // Tag 8 is field 1 with wire type 0 (1 << 3 | 0). The other tags follow as field
                // number times 8; for example, field 4 gives 32.
                writer.WriteTag(8);
                writer.WriteBool(this.stop);
            }
            if (this.curTaskID != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(this.curTaskID);
            }
            if (this.curTroopID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(this.curTroopID);
            }
            if (this.completedTaskCfgID != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(this.completedTaskCfgID);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.stop = false;
            this.curTaskID = 0L;
            this.curTroopID = 0L;
            this.completedTaskCfgID = 0;
            uint num;
            // The loop ends when ReadTag returns 0. A field that appears twice keeps its last
            // value.
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    if (num != 16U) {
                        if (num != 24U) {
                            if (num != 32U) {
                                reader.SkipLastField();
                            }
                            else {
                                this.completedTaskCfgID = reader.ReadInt32();
                            }
                        }
                        else {
                            this.curTroopID = reader.ReadInt64();
                        }
                    }
                    else {
                        this.curTaskID = reader.ReadInt64();
                    }
                }
                else {
                    this.stop = reader.ReadBool();
                }
            }
        }

        public void Reset() {
            this.stop = false;
            this.curTaskID = 0L;
            this.curTroopID = 0L;
            this.completedTaskCfgID = 0;
        }
    }
}
