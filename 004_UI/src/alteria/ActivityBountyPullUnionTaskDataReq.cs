/*
 * Request for pulling a union's task data by activityId (field 1) and unionId (field 2), both
 * int64. The attribute names ActivityBountyPullUnionTaskDataAck as its reply, whose fields 1 and 2
 * use the same tags.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("ActivityBountyPullUnionTaskDataAck")]
	public sealed class ActivityBountyPullUnionTaskDataReq : IRequest, IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public long unionId {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (unionId != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(unionId);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			unionId = 0L;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					case 16: unionId = reader.ReadInt64(); break;
					// SkipLastField passes over any tag not listed, so an unlisted field does not
					// stop decoding.
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			unionId = 0L;
		}

		#endregion
	}
}
