/*
 * Holds a list of union ids, serialized as one section under field 1 that contains back-to-back
 * int64 values. The section is always written, so an empty list still produces tag 10 and an empty
 * section. Decode clears the list and reads values until the section limit.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class VoteUnions : GARBEZO.Google.Protobuf.IMessage {
		public System.Collections.Generic.List<long> unionIDs { get; private set; } = new System.Collections.Generic.List<long>();

		public void Encode(CodedOutputStream writer){
			writer.WriteTag(10);
			writer.WriteMessageStart();
			foreach(long elem in unionIDs) {
				writer.WriteInt64(elem);
			}
			writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader){
			unionIDs.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								long v = reader.ReadInt64();
								unionIDs.Add(v);
							}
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
			unionIDs.Clear();
		}

	}
}
