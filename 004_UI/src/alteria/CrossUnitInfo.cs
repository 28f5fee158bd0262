/*
 * Encodes crossServerID, crossActivityID and cleaned as protobuf varint fields 1, 3 and 4,
 * skipping zero or false values. Decode resets all three and reads them back; field 2 is not
 * handled, so like any unknown tag it is skipped.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class CrossUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public int crossServerID { get; set; } = 0;

		public long crossActivityID { get; set; } = 0;

		public bool cleaned { get; set; } = false;

		public void Encode(CodedOutputStream writer){
			if (crossServerID != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(crossServerID);
			}
			if (crossActivityID != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(crossActivityID);
			}
			// cleaned is written only when true, so false and absent decode the same way.
			if (cleaned != false) {
				writer.WriteTag(32);
				writer.WriteBool(cleaned);
			}
		}

		public void Decode(CodedInputStream reader){
			crossServerID = 0;
			crossActivityID = 0;
			cleaned = false;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x08:
					    crossServerID = reader.ReadInt32();
					    break;
					case 0x18:
					    crossActivityID = reader.ReadInt64();
					    break;
					case 0x20:
					    cleaned = reader.ReadBool();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			crossServerID = 0;
			crossActivityID = 0;
			cleaned = false;
		}

	}
}
