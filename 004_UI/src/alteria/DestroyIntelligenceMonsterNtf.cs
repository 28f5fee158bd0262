/*
 * Carries a single monster unit ID as protobuf field 1, whose tag 8 is 1 << 3 with varint wire
 * type 0. Encode writes it only when nonzero, and Decode resets it to 0, so an absent field reads
 * back as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class DestroyIntelligenceMonsterNtf : IMessage {
        public long monsterUnitID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (this.monsterUnitID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(this.monsterUnitID);
            }
        }

        public void Decode(CodedInputStream reader) {
            this.monsterUnitID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U) {
                if (num != 8U) {
                    reader.SkipLastField();
                }
                else {
                    this.monsterUnitID = reader.ReadInt64();
                }
            }
        }

        public void Reset() {
            this.monsterUnitID = 0L;
        }
    }
}
