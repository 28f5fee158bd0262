/*
 * Request for accepting a player task, carrying activityId as field 1 and index as field 2. The
 * attribute names ActivityBountyAcceptPlayerTaskAck as the type of its reply, whose fields 1 and 2
 * use the same tags and types.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("ActivityBountyAcceptPlayerTaskAck")]
	public sealed class ActivityBountyAcceptPlayerTaskReq : IRequest, IMessage {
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
			// Unknown tags are skipped, and a tag that appears twice overwrites the earlier value.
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
