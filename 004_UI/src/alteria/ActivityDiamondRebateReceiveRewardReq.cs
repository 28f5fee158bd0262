/*
 * Request for receiving a diamond rebate reward, paired by attribute with
 * ActivityDiamondRebateReceiveRewardAck. activityId and day use tags 8 and 16, matching the
 * reply's fields 1 and 2. A day of 0 is not written and decodes as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("ActivityDiamondRebateReceiveRewardAck")]
	public sealed class ActivityDiamondRebateReceiveRewardReq : IRequest, IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public int day {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (day != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(day);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			day = 0;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					case 16: day = reader.ReadInt32(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			day = 0;
		}

		#endregion
	}
}
