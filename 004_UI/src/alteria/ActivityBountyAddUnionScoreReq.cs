/*
 * Request for adding score to a union, sent as activityId, unionId and score in fields 1 to 3,
 * each written only when nonzero. The attribute pairs it with ActivityBountyAddUnionScoreAck.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("ActivityBountyAddUnionScoreAck")]
	public sealed class ActivityBountyAddUnionScoreReq : IRequest, IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public long unionId {get;set;}
		
		public int score {get;set;}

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
			if (score != 0) {
				writer.WriteTag(24);
				// score is an int32 while both ids are int64. A score of 0 is never sent, and it
				// reads back as 0 from the default that Decode sets.
				writer.WriteInt32(score);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			unionId = 0L;
			score = 0;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					case 16: unionId = reader.ReadInt64(); break;
					case 24: score = reader.ReadInt32(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			unionId = 0L;
			score = 0;
		}

		#endregion
	}
}
