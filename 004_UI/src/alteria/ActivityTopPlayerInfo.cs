/*
 * Carries topPlayerId, index and score as protobuf varint fields 1, 2 and 3. Encode writes only
 * nonzero values, and Decode resets all three to 0 before reading, so an omitted field comes back
 * as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class ActivityTopPlayerInfo : GARBEZO.Google.Protobuf.IMessage {
		public long topPlayerId { get; set; } = 0;

		public int index { get; set; } = 0;

		public long score { get; set; } = 0;

		public void Encode(CodedOutputStream writer){
			if (topPlayerId != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(topPlayerId);
			}
			if (index != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(index);
			}
			if (score != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(score);
			}
		}

		public void Decode(CodedInputStream reader){
			// Resetting before the loop keeps values from an earlier decode out of the result when
			// the input omits a field.
			topPlayerId = 0;
			index = 0;
			score = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x08:
					    topPlayerId = reader.ReadInt64();
					    break;
					case 0x10:
					    index = reader.ReadInt32();
					    break;
					case 0x18:
					    score = reader.ReadInt64();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			topPlayerId = 0;
			index = 0;
			score = 0;
		}

	}
}
