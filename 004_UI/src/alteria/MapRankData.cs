/*
 * Serializes ranking data: rankType (field 1), a rankUniqueFlag string (field 2), seasonNum (field
 * 3), a scores map from long to long (field 4), a sendMailReward flag (field 5) and an
 * id2ServerIds map from long to int (field 6). Scalars and the string are written only when
 * non-default. Each map pair becomes its own nested entry, with the key at inner field 1 and the
 * value at inner field 2. Decode clears every member first, then fills scalars directly and
 * rebuilds each map entry from its inner tags.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class MapRankData : GARBEZO.Google.Protobuf.IMessage {
		public int rankType { get; set; } = 0;

		public string rankUniqueFlag { get; set; } = "";

		public int seasonNum { get; set; } = 0;

		public System.Collections.Generic.Dictionary<long, long> scores { get; private set; } = new System.Collections.Generic.Dictionary<long, long>();

		public bool sendMailReward { get; set; } = false;

		public System.Collections.Generic.Dictionary<long, int> id2ServerIds { get; private set; } = new System.Collections.Generic.Dictionary<long, int>();

		public void Encode(CodedOutputStream writer){
			if (rankType != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(rankType);
			}
			// IsNullOrEmpty keeps both a null and an empty flag off the wire, and either one
			// decodes back as an empty string.
			if (string.IsNullOrEmpty(rankUniqueFlag) == false) {
				writer.WriteTag(18);
				writer.WriteString(rankUniqueFlag);
			}
			if (seasonNum != 0) {
				writer.WriteTag(24);
				writer.WriteInt32(seasonNum);
			}
			// Tag 34 is field 4 with length-delimited wire type (4 << 3 | 2); for example, key 100
			// with score 250 becomes tag 34, then an entry holding tag 8 with 100 and tag 16 with
			// 250.
			foreach(System.Collections.Generic.KeyValuePair<long, long> elem in scores) {
				writer.WriteTag(34);
				writer.WriteMessageStart();{
					if (elem.Key != 0) {
						writer.WriteTag(8);
						writer.WriteInt64(elem.Key);
					}
				}
				{
					if (elem.Value != 0) {
						writer.WriteTag(16);
						writer.WriteInt64(elem.Value);
					}
				}
				writer.WriteMessageEnd();
			}
			if (sendMailReward != false) {
				writer.WriteTag(40);
				writer.WriteBool(sendMailReward);
			}
			foreach(System.Collections.Generic.KeyValuePair<long, int> elem in id2ServerIds) {
				writer.WriteTag(50);
				writer.WriteMessageStart();{
					if (elem.Key != 0) {
						writer.WriteTag(8);
						writer.WriteInt64(elem.Key);
					}
				}
				{
					if (elem.Value != 0) {
						writer.WriteTag(16);
						writer.WriteInt32(elem.Value);
					}
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader){
			rankType = 0;
			rankUniqueFlag = "";
			seasonNum = 0;
			scores.Clear();
			sendMailReward = false;
			id2ServerIds.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x08:
					    rankType = reader.ReadInt32();
					    break;
					case 0x12:
					    rankUniqueFlag = reader.ReadString();
					    break;
					case 0x18:
					    seasonNum = reader.ReadInt32();
					    break;
					case 0x22:
						if (reader.ReadMessageStart()) {
							long k = 0;
							long v = 0;
							uint inner_tag;
							while ((inner_tag = reader.ReadTag()) != 0) {
								switch (inner_tag) {
									case 0x08:
										k = reader.ReadInt64();
										break;
									case 0x10:
										v = reader.ReadInt64();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// A key repeated across entries makes Add throw, and an entry missing
							// its key or value stores 0 for the missing part.
							scores.Add(k, v);
							reader.ReadMessageEnd();
						}
					    break;
					case 0x28:
					    sendMailReward = reader.ReadBool();
					    break;
					case 0x32:
						if (reader.ReadMessageStart()) {
							long k = 0;
							int v = 0;
							uint inner_tag;
							while ((inner_tag = reader.ReadTag()) != 0) {
								switch (inner_tag) {
									case 0x08:
										k = reader.ReadInt64();
										break;
									case 0x10:
										// The value is read with ReadInt32 because this map holds
										// int values.
										v = reader.ReadInt32();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							id2ServerIds.Add(k, v);
							reader.ReadMessageEnd();
						}
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			rankType = 0;
			rankUniqueFlag = "";
			seasonNum = 0;
			scores.Clear();
			sendMailReward = false;
			id2ServerIds.Clear();
		}

	}
}
