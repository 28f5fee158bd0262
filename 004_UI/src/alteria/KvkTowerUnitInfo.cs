/*
 * Encodes a tower's upgradeStartTime, level and autoAttackStartTime as protobuf varint fields 1, 2
 * and 3, writing only nonzero values. Decode zeroes all three before reading, so an omitted field
 * reads back as 0, and Reset restores the same zero state without any input.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class KvkTowerUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public long upgradeStartTime { get; set; } = 0;

		public int level { get; set; } = 0;

		public long autoAttackStartTime { get; set; } = 0;

		public void Encode(CodedOutputStream writer){
			if (upgradeStartTime != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(upgradeStartTime);
			}
			if (level != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(level);
			}
			if (autoAttackStartTime != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(autoAttackStartTime);
			}
		}

		public void Decode(CodedInputStream reader){
			upgradeStartTime = 0;
			level = 0;
			autoAttackStartTime = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x08:
					    upgradeStartTime = reader.ReadInt64();
					    break;
					case 0x10:
					    // level is read with ReadInt32, which matches the WriteInt32 call on the
					    // encode side.
					    level = reader.ReadInt32();
					    break;
					case 0x18:
					    autoAttackStartTime = reader.ReadInt64();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			upgradeStartTime = 0;
			level = 0;
			autoAttackStartTime = 0;
		}

	}
}
