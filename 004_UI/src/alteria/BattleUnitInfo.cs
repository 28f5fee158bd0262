/*
 * Pairs one optional attacking BattleFightInfo (field 1) with a list of attacked BattleFightInfo
 * entries (repeated field 2), and BattleFightInfo.Encode writes each one as a nested section.
 * Decode clears both members, then builds a fresh instance for each section.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class BattleUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public BattleFightInfo attackFightInfo { get; set; }

		public System.Collections.Generic.List<BattleFightInfo> beAttackedFightInfo { get; private set; } = new System.Collections.Generic.List<BattleFightInfo>();

		public void Encode(CodedOutputStream writer){
			if (attackFightInfo != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (attackFightInfo != null) {
					attackFightInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			foreach(BattleFightInfo elem in beAttackedFightInfo) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				// A null list element is written as an empty section and decodes as a default
				// BattleFightInfo, not null.
				if (elem != null) {
					elem.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader){
			attackFightInfo = null;
			beAttackedFightInfo.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						// The instance is created before ReadMessageStart is checked, so a tag
						// whose section cannot be opened still leaves a non-null object that holds
						// no decoded data.
						attackFightInfo = new BattleFightInfo();
						if (reader.ReadMessageStart()) {
							attackFightInfo.Decode(reader);
							reader.ReadMessageEnd();
						}
					    break;
					case 0x12:
						BattleFightInfo v = null;
						v = new BattleFightInfo();
						if (reader.ReadMessageStart()) {
							v.Decode(reader);
							reader.ReadMessageEnd();
						}
						beAttackedFightInfo.Add(v);
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			attackFightInfo = null;
			beAttackedFightInfo.Clear();
		}

	}
}
