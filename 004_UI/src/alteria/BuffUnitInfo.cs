/*
 * Serializes a start time and two long-keyed maps in the protobuf wire format: passiveSkillData as
 * field 1 with PassiveSkillCityData values, autoAttackStartTime as varint field 2, and
 * disperseStormEndTimes as field 3 with long values. Each map pair becomes its own nested entry,
 * with the key at field 1 and the value at field 2 inside it. Decode clears all three members,
 * then rebuilds each entry from its inner tags before adding it.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class BuffUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public long autoAttackStartTime { get; set; } = 0;

		public System.Collections.Generic.Dictionary<long, PassiveSkillCityData> passiveSkillData { get; private set; } = new System.Collections.Generic.Dictionary<long, PassiveSkillCityData>();

		public System.Collections.Generic.Dictionary<long, long> disperseStormEndTimes { get; private set; } = new System.Collections.Generic.Dictionary<long, long>();

		public void Encode(CodedOutputStream writer){
			foreach(System.Collections.Generic.KeyValuePair<long, PassiveSkillCityData> elem in passiveSkillData) {
				writer.WriteTag(10);
				writer.WriteMessageStart();{
					// Zero keys and null values are left out of the entry, and decoding sets them
					// back to 0 and null.
					if (elem.Key != 0) {
						writer.WriteTag(8);
						writer.WriteInt64(elem.Key);
					}
				}
				{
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
			if (autoAttackStartTime != 0) {
				writer.WriteTag(16);
				writer.WriteInt64(autoAttackStartTime);
			}
			// A pair such as key 7 with value 0 is written as an entry holding only the key, and
			// it decodes back as key 7 with value 0.
			foreach(System.Collections.Generic.KeyValuePair<long, long> elem in disperseStormEndTimes) {
				writer.WriteTag(26);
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
		}

		public void Decode(CodedInputStream reader){
			passiveSkillData.Clear();
			autoAttackStartTime = 0;
			disperseStormEndTimes.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						if (reader.ReadMessageStart()) {
							long k = 0;
							PassiveSkillCityData v = null;
							uint inner_tag;
							while ((inner_tag = reader.ReadTag()) != 0) {
								switch (inner_tag) {
									case 0x08:
										k = reader.ReadInt64();
										break;
									case 0x12:
										v = new PassiveSkillCityData();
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
							// Add throws if the same key appears in two entries.
							passiveSkillData.Add(k, v);
							reader.ReadMessageEnd();
						}
					    break;
					case 0x10:
					    autoAttackStartTime = reader.ReadInt64();
					    break;
					case 0x1a:
						// The inner tags 0x08 and 0x10 belong to the entry section only, so they
						// do not clash with the outer autoAttackStartTime tag 0x10.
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
							disperseStormEndTimes.Add(k, v);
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
			passiveSkillData.Clear();
			autoAttackStartTime = 0;
			disperseStormEndTimes.Clear();
		}

	}
}
