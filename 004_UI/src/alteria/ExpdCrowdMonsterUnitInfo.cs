/*
 * Serializes a monster entry as an ExpdMonsterUnitInfo section (field 1), a name string (field 2),
 * a Vec3 position section (field 3) and a typeID varint (field 4). Each nested object is encoded
 * by its own Encode and rebuilt by its own Decode inside a section. Decode resets every member
 * first, so missing fields end up null, empty or 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class ExpdCrowdMonsterUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public ExpdMonsterUnitInfo monsterInfo { get; set; }

		public string name { get; set; } = "";

		public Vec3 pos { get; set; }

		public int typeID { get; set; } = 0;

		public void Encode(CodedOutputStream writer){
			if (monsterInfo != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (monsterInfo != null) {
					monsterInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// A null name is skipped just like an empty one and decodes back as an empty string.
			if (string.IsNullOrEmpty(name) == false) {
				writer.WriteTag(18);
				writer.WriteString(name);
			}
			if (pos != null) {
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (pos != null) {
					pos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (typeID != 0) {
				writer.WriteTag(32);
				writer.WriteInt32(typeID);
			}
		}

		public void Decode(CodedInputStream reader){
			monsterInfo = null;
			name = "";
			pos = null;
			typeID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						monsterInfo = new ExpdMonsterUnitInfo();
						if (reader.ReadMessageStart()) {
							monsterInfo.Decode(reader);
							reader.ReadMessageEnd();
						}
					    break;
					case 0x12:
					    name = reader.ReadString();
					    break;
					case 0x1a:
						// pos is replaced by a new Vec3 each time the tag appears, so if the field
						// is repeated only the last one is kept.
						pos = new Vec3();
						if (reader.ReadMessageStart()) {
							pos.Decode(reader);
							reader.ReadMessageEnd();
						}
					    break;
					case 0x20:
					    typeID = reader.ReadInt32();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			monsterInfo = null;
			name = "";
			pos = null;
			typeID = 0;
		}

	}
}
