/*
 * Reply to pulling union task data, carrying errCode, activityId, unionId, an optional nested
 * UnionActivityItemInfo and roundNum. After errCode, Encode writes the fields in number order 1 to
 * 4. Decode accepts them in any order because it dispatches on each tag inside a loop. Every field
 * is reset first, so missing ones read as 0 or null.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyPullUnionTaskDataAck : IResponse, IMessage {
		#region Properties
		
		public int errCode {get;set;}
		
		public long activityId {get;set;}
		
		public long unionId {get;set;}
		
		public UnionActivityItemInfo unionData {get;set;}
		
		public long roundNum {get;set;}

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
			if (unionId != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(unionId);
			}
			if (unionData != null) {
				// Tag 26 marks field 3 as length-delimited. The output of the nested Encode sits
				// between WriteMessageStart and WriteMessageEnd.
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (unionData != null)
					unionData.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (roundNum != 0L) {
				writer.WriteTag(32);
				writer.WriteInt64(roundNum);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			errCode = 0;
			activityId = 0L;
			unionId = 0L;
			unionData = null;
			roundNum = 0L;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8032: errCode = reader.ReadInt32(); break;
					case 8: activityId = reader.ReadInt64(); break;
					case 16: unionId = reader.ReadInt64(); break;
					case 26:{
						unionData = new UnionActivityItemInfo();
						if (reader.ReadMessageStart()) {
							unionData.Decode(reader);
							reader.ReadMessageEnd();
						}
					} break;
					// 32 is field 4 as a varint, read as an int64 into roundNum.
					case 32: roundNum = reader.ReadInt64(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			errCode = 0;
			activityId = 0L;
			unionId = 0L;
			unionData = null;
			roundNum = 0L;
		}

		#endregion
	}
}
