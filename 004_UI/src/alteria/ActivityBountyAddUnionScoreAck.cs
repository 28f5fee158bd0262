/*
 * Reply to adding union score, holding errCode, activityId and an optional nested
 * UnionActivityItemInfo. Unlike in the task replies, the nested message is field 2 here, so its
 * tag is 18 rather than 26. Decode sets unionData to null before the loop, so it stays null when
 * the tag is absent.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyAddUnionScoreAck : IResponse, IMessage {
		#region Properties
		
		public int errCode {get;set;}
		
		public long activityId {get;set;}
		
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
			if (unionData != null) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (unionData != null)
					unionData.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader) {
			errCode = 0;
			activityId = 0L;
			unionData = null;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8032: errCode = reader.ReadInt32(); break;
					case 8: activityId = reader.ReadInt64(); break;
					case 18:{
						unionData = new UnionActivityItemInfo();
						// When ReadMessageStart returns false, unionData is left as an empty new
						// object rather than null.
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
			unionData = null;
		}

		#endregion
	}
}
