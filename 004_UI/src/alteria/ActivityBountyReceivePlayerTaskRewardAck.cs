/*
 * Reply to receiving a player task reward, with errCode, activityId, index, taskId and an optional
 * nested UnionActivityItemInfo. Here taskId takes field 3, so the nested message moves to field 4
 * with tag 34, unlike the union-task replies, which use 26. Decode resets all five fields before
 * reading, leaving unionData null when tag 34 never appears.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyReceivePlayerTaskRewardAck : IResponse, IMessage {
		#region Properties
		
		public int errCode {get;set;}
		
		public long activityId {get;set;}
		
		public int index {get;set;}
		
		public int taskId {get;set;}
		
		public UnionActivityItemInfo unionData {get;set;}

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
			if (index != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(index);
			}
			if (taskId != 0) {
				writer.WriteTag(24);
				writer.WriteInt32(taskId);
			}
			if (unionData != null) {
				// 34 = 4 * 8 + 2, meaning field 4, length-delimited.
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (unionData != null)
					unionData.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader) {
			errCode = 0;
			activityId = 0L;
			index = 0;
			taskId = 0;
			unionData = null;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8032: errCode = reader.ReadInt32(); break;
					case 8: activityId = reader.ReadInt64(); break;
					case 16: index = reader.ReadInt32(); break;
					case 24: taskId = reader.ReadInt32(); break;
					case 34:{
						unionData = new UnionActivityItemInfo();
						// If ReadMessageStart returns false, Decode keeps the empty
						// UnionActivityItemInfo it just created, skips ReadMessageEnd and moves on
						// to the next tag.
						if (reader.ReadMessageStart()) {
							unionData.Decode(reader);
							reader.ReadMessageEnd();
						}
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			errCode = 0;
			activityId = 0L;
			index = 0;
			taskId = 0;
			unionData = null;
		}

		#endregion
	}
}
