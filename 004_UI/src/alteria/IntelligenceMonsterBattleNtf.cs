/*
 * Notification pairing a task ID (field 1, tag 8) with a battle result enum (field 2, tag 16).
 * Encode omits the result when its integer value is 0. Decode and Reset set it to
 * IntelligenceMonsterBattleResult.Win before reading, so an absent field decodes as Win.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class IntelligenceMonsterBattleNtf : IMessage {
        public long taskID { get; set; }
        public IntelligenceMonsterBattleResult result { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.taskID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(this.taskID);
            }
            if ((int) this.result != 0) {
                writer.WriteTag(16);
                writer.WriteEnum((int) this.result);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.taskID = 0L;
            this.result = IntelligenceMonsterBattleResult.Win;
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    if (num != 16U) {
                        reader.SkipLastField();
                    }
                    else {
                        // ReadEnum returns an int that is cast straight to the enum, so a number
                        // without a named member is kept as it is.
                        this.result = (IntelligenceMonsterBattleResult) reader.ReadEnum();
                    }
                }
                else {
                    this.taskID = reader.ReadInt64();
                }
            }
        }

        public void Reset() {
            this.taskID = 0L;
            this.result = IntelligenceMonsterBattleResult.Win;
        }
    }
}
