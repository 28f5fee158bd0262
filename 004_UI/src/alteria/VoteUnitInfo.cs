/*
 * Serializes a map from int keys to VoteUnions lists (field 1), plus battleStartUtc and
 * voteEndTime as varint fields 3 and 4. Each map pair is written as an entry section holding the
 * key at inner field 1 and a value section at inner field 2. Inside that value section,
 * VoteUnions.Encode writes its own field 1 section of ids. Decode clears the map and both times,
 * then rebuilds each entry and hands the value to VoteUnions.Decode.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class VoteUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public System.Collections.Generic.Dictionary<int, VoteUnions> voteUnions { get; private set; } = new System.Collections.Generic.Dictionary<int, VoteUnions>();

		public long battleStartUtc { get; set; } = 0;

		public long voteEndTime { get; set; } = 0;

		public void Encode(CodedOutputStream writer){
			foreach(System.Collections.Generic.KeyValuePair<int, VoteUnions> elem in voteUnions) {
				writer.WriteTag(10);
				writer.WriteMessageStart();{
					if (elem.Key != 0) {
						writer.WriteTag(8);
						writer.WriteInt32(elem.Key);
					}
				}
				{
					// A null value leaves the entry with only its key, and decoding it stores that
					// key with a null value.
					if (elem.Value != null) {
						writer.WriteTag(18);
						writer.WriteMessageStart();{
							if (elem.Value != null) {
								elem.Value.Encode(writer);
							}
						}
						writer.WriteMessageEnd();
					}
				}
				writer.WriteMessageEnd();
			}
			if (battleStartUtc != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(battleStartUtc);
			}
			if (voteEndTime != 0) {
				writer.WriteTag(32);
				writer.WriteInt64(voteEndTime);
			}
		}

		public void Decode(CodedInputStream reader){
			voteUnions.Clear();
			battleStartUtc = 0;
			voteEndTime = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						if (reader.ReadMessageStart()) {
							int k = 0;
							VoteUnions v = null;
							uint inner_tag;
							while ((inner_tag = reader.ReadTag()) != 0) {
								switch (inner_tag) {
									case 0x08:
										k = reader.ReadInt32();
										break;
									case 0x12:
										v = new VoteUnions();
										if (reader.ReadMessageStart()) {
											v.Decode(reader);
											reader.ReadMessageEnd();
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// A key already seen in an earlier entry makes Add throw.
							voteUnions.Add(k, v);
							reader.ReadMessageEnd();
						}
					    break;
					case 0x18:
					    battleStartUtc = reader.ReadInt64();
					    break;
					case 0x20:
					    voteEndTime = reader.ReadInt64();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			voteUnions.Clear();
			battleStartUtc = 0;
			voteEndTime = 0;
		}

	}
}
