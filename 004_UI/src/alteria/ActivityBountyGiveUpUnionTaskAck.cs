/*
 * Reply to giving up a union task, laid out exactly like the accept-union-task reply: errCode as
 * field 1004, activityId and index as fields 1 and 2, and an optional nested UnionActivityItemInfo
 * as field 3. Decode sets unionData to null first, so afterwards it is non-null only if tag 26
 * appeared.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyGiveUpUnionTaskAck : IResponse, IMessage {
		#region Properties
		
		public int errCode {get;set;}
		
		public long activityId {get;set;}
		
		public int index {get;set;}
		
		public UnionActivityItemInfo unionData {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (index != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(index);
			}
			if (unionData != null) {
				// 26 = 3 * 8 + 2, meaning field 3, length-delimited, framed by WriteMessageStart
				// and WriteMessageEnd.
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (unionData != null)
					unionData.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader) {
			errCode = 0;
			activityId = 0L;
			index = 0;
			unionData = null;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8032: errCode = reader.ReadInt32(); break;
					case 8: activityId = reader.ReadInt64(); break;
					case 16: index = reader.ReadInt32(); break;
					case 26:{
						unionData = new UnionActivityItemInfo();
						// If ReadMessageStart returns false, unionData remains a new empty
						// instance.
						if (reader.ReadMessageStart()) {
							unionData.Decode(reader);
							reader.ReadMessageEnd();
						}
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			errCode = 0;
			activityId = 0L;
			index = 0;
			unionData = null;
		}

		#endregion
	}
}
