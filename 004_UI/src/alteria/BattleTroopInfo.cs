/*
 * Holds two lists of troop ids and six scalar settings for a battle in the protobuf wire format.
 * The id lists are fields 1 and 2, each written as one section of back-to-back int64 values. The
 * scalars are varint fields 3 to 8 and are written only when nonzero. Decode first clears
 * everything to the same defaults Reset sets, then fills fields as their tags arrive.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class BattleTroopInfo : GARBEZO.Google.Protobuf.IMessage {
		public System.Collections.Generic.List<long> defendTroopIds { get; private set; } = new System.Collections.Generic.List<long>();

		public System.Collections.Generic.List<long> attackTroopIds { get; private set; } = new System.Collections.Generic.List<long>();

		public long defendLeaderTroopID { get; set; } = 0;

		public int attackIndex { get; set; } = 0;

		public long defendUnionId { get; set; } = 0;

		public long defendStartTime { get; set; } = 0;

		public long soldierCapacity { get; set; } = 0;

		public int memberCapacity { get; set; } = 0;

		public void Encode(CodedOutputStream writer){
			// Both id lists are written even when empty, which gives a tag followed by an empty
			// section; Decode then reads no values and leaves the list empty.
			writer.WriteTag(10);
			writer.WriteMessageStart();
			foreach(long elem in defendTroopIds) {
				writer.WriteInt64(elem);
			}
			writer.WriteMessageEnd();
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach(long elem in attackTroopIds) {
				writer.WriteInt64(elem);
			}
			writer.WriteMessageEnd();
			// Scalar tags are (field << 3) with varint wire type 0, so 24, 32, 40, 48, 56 and 64
			// are fields 3 through 8, matched in Decode as 0x18 to 0x40.
			if (defendLeaderTroopID != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(defendLeaderTroopID);
			}
			if (attackIndex != 0) {
				writer.WriteTag(32);
				writer.WriteInt32(attackIndex);
			}
			if (defendUnionId != 0) {
				writer.WriteTag(40);
				writer.WriteInt64(defendUnionId);
			}
			if (defendStartTime != 0) {
				writer.WriteTag(48);
				writer.WriteInt64(defendStartTime);
			}
			if (soldierCapacity != 0) {
				writer.WriteTag(56);
				writer.WriteInt64(soldierCapacity);
			}
			if (memberCapacity != 0) {
				writer.WriteTag(64);
				writer.WriteInt32(memberCapacity);
			}
		}

		public void Decode(CodedInputStream reader){
			defendTroopIds.Clear();
			attackTroopIds.Clear();
			defendLeaderTroopID = 0;
			attackIndex = 0;
			defendUnionId = 0;
			defendStartTime = 0;
			soldierCapacity = 0;
			memberCapacity = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						if (reader.ReadMessageStart()) {
							// Values are read until the section's limit, so a section holding two
							// ids yields two Add calls and an empty section adds none.
							while (!reader.ReachedLimit) {
								long v = reader.ReadInt64();
								defendTroopIds.Add(v);
							}
							reader.ReadMessageEnd();
						}
					    break;
					case 0x12:
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								long v = reader.ReadInt64();
								attackTroopIds.Add(v);
							}
							reader.ReadMessageEnd();
						}
					    break;
					case 0x18:
					    defendLeaderTroopID = reader.ReadInt64();
					    break;
					case 0x20:
					    attackIndex = reader.ReadInt32();
					    break;
					case 0x28:
					    defendUnionId = reader.ReadInt64();
					    break;
					case 0x30:
					    defendStartTime = reader.ReadInt64();
					    break;
					case 0x38:
					    soldierCapacity = reader.ReadInt64();
					    break;
					case 0x40:
					    memberCapacity = reader.ReadInt32();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			defendTroopIds.Clear();
			attackTroopIds.Clear();
			defendLeaderTroopID = 0;
			attackIndex = 0;
			defendUnionId = 0;
			defendStartTime = 0;
			soldierCapacity = 0;
			memberCapacity = 0;
		}

	}
}
