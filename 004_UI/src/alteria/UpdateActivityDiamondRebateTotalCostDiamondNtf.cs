/*
 * Notification that implements only IMessage and carries activityId and totalCostDiamond as int64
 * varints in fields 1 and 2. Encode omits zeros, and Decode resets both fields before reading, so
 * a missing total decodes as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class UpdateActivityDiamondRebateTotalCostDiamondNtf : IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public long totalCostDiamond {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (totalCostDiamond != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(totalCostDiamond);
			}
		}
		
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			totalCostDiamond = 0L;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					// Tag 16 is read with ReadInt64 here, unlike the int32 day field that uses the
					// same tag in the rebate messages.
					case 16: totalCostDiamond = reader.ReadInt64(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			totalCostDiamond = 0L;
		}

		#endregion
	}
}
