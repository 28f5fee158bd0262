/*
 * Reply to accepting a union task: the scalars of the player-task reply plus a nested
 * UnionActivityItemInfo as field 3. Encode writes the nested message between WriteMessageStart and
 * WriteMessageEnd, and only when unionData is set. Decode resets every field, including setting
 * unionData to null, before reading.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyAcceptUnionTaskAck : IResponse, IMessage {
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
				// 26 is field 3 with wire type 2, length-delimited, since 3 * 8 + 2 = 26.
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
						// If ReadMessageStart returns false, unionData stays a fresh empty
						// instance rather than null.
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
