/*
 * Serializes a map from int keys to ActivityTopPlayerInfos values in the protobuf wire format,
 * writing each pair as a nested entry under field 3. Encode walks the dictionary and lets the
 * value's own Encode fill the inner value section. Decode rebuilds the dictionary from nothing,
 * reading each entry's key and handing its value to ActivityTopPlayerInfos.Decode.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class ActivityTopInfo : GARBEZO.Google.Protobuf.IMessage {
		public System.Collections.Generic.Dictionary<int, ActivityTopPlayerInfos> activityTopInfos { get; private set; } = new System.Collections.Generic.Dictionary<int, ActivityTopPlayerInfos>();

		public void Encode(CodedOutputStream writer){
			foreach(System.Collections.Generic.KeyValuePair<int, ActivityTopPlayerInfos> elem in activityTopInfos) {
				// Tag 26 is field 3 with length-delimited wire type (3 << 3 | 2); Decode matches
				// the same value as 0x1a.
				writer.WriteTag(26);
				writer.WriteMessageStart();{
					// A zero key is left out, and Decode starts k at 0, so such a pair still comes
					// back with key 0.
					if (elem.Key != 0) {
						writer.WriteTag(8);
						writer.WriteInt32(elem.Key);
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
		}

		public void Decode(CodedInputStream reader){
			// Clearing first means a reused instance holds only the entries decoded from this
			// input.
			activityTopInfos.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x1a:
						if (reader.ReadMessageStart()) {
							int k = 0;
							ActivityTopPlayerInfos v = null;
							uint inner_tag;
							while ((inner_tag = reader.ReadTag()) != 0) {
								switch (inner_tag) {
									case 0x08:
										k = reader.ReadInt32();
										break;
									case 0x12:
										v = new ActivityTopPlayerInfos();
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
							// An entry with no value section is stored with a null value, and a
							// key already present makes Dictionary.Add throw.
							activityTopInfos.Add(k, v);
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
			activityTopInfos.Clear();
		}

	}
}
