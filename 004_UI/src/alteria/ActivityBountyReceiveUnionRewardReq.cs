/*
 * Request for receiving a union reward, carrying only activityId as field 1. The attribute pairs
 * it with ActivityBountyReceiveUnionRewardAck. An activityId of 0 produces an empty encoding,
 * which Decode reads back as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("ActivityBountyReceiveUnionRewardAck")]
	public sealed class ActivityBountyReceiveUnionRewardReq : IRequest, IMessage {
		#region Properties
		
		public long activityId {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
		}

		#endregion
	}
}
