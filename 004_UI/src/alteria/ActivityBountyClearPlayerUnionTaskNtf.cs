/*
 * Notification that implements only IMessage, with no request or reply interface, carrying
 * activityId as field 1 and score as field 2. Encode writes only nonzero values. Decode zeroes
 * both fields before reading tags and skips any tag it does not know.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyClearPlayerUnionTaskNtf : IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public int score {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (score != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(score);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			score = 0;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					case 16: score = reader.ReadInt32(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			score = 0;
		}

		#endregion
	}
}
