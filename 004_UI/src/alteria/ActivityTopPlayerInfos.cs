/*
 * Wraps a list of ActivityTopPlayerInfo entries as repeated field 1, writing each element as its
 * own nested section (tag 10 = 1 << 3 | 2). Decode clears the list and appends one element per
 * section, in input order.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class ActivityTopPlayerInfos : GARBEZO.Google.Protobuf.IMessage {
		public System.Collections.Generic.List<ActivityTopPlayerInfo> topPlayerInfo { get; private set; } = new System.Collections.Generic.List<ActivityTopPlayerInfo>();

		public void Encode(CodedOutputStream writer){
			foreach(ActivityTopPlayerInfo elem in topPlayerInfo) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				// A null element still produces an empty section, and that section decodes back as
				// a default instance rather than null.
				if (elem != null) {
					elem.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader){
			topPlayerInfo.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x0a:
						ActivityTopPlayerInfo v = null;
						v = new ActivityTopPlayerInfo();
						if (reader.ReadMessageStart()) {
							v.Decode(reader);
							reader.ReadMessageEnd();
						}
						topPlayerInfo.Add(v);
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			topPlayerInfo.Clear();
		}

	}
}
