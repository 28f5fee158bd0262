/*
 * Serializes and parses the reply to accepting a player task. Encode writes only the fields that
 * are nonzero. Decode first zeroes all three fields, then reads tags until ReadTag returns 0, so a
 * field left out of the stream reads back as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyAcceptPlayerTaskAck : IResponse, IMessage {
		#region Properties
		
		public int errCode {get;set;}
		
		public long activityId {get;set;}
		
		public int index {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				// 8032 is field 1004 with the varint wire type, since 1004 * 8 + 0 = 8032.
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
		}
		
		public void Decode(CodedInputStream reader) {
			errCode = 0;
			activityId = 0L;
			index = 0;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8032: errCode = reader.ReadInt32(); break;
					case 8: activityId = reader.ReadInt64(); break;
					case 16: index = reader.ReadInt32(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			errCode = 0;
			activityId = 0L;
			index = 0;
		}

		#endregion
	}
}
