/*
 * Request for receiving a player task reward, identified by activityId (field 1, int64) and index
 * (field 2, int32). The attribute links it to ActivityBountyReceivePlayerTaskRewardAck. Encode
 * leaves out zero values, and Decode sets both fields to zero before reading, so omitted values
 * come back as zero.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("ActivityBountyReceivePlayerTaskRewardAck")]
	public sealed class ActivityBountyReceivePlayerTaskRewardReq : IRequest, IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public int index {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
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
			activityId = 0L;
			index = 0;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					case 16: index = reader.ReadInt32(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			index = 0;
		}

		#endregion
	}
}
