/*
 * Notification that implements only IMessage and carries activityId, taskId, unionId, playerId and
 * index as fields 1 to 5, using the same tags as the union-task requests. Encode writes the
 * nonzero values in field order. Decode zeroes all five fields, then fills them from tags in
 * whatever order they arrive, skipping unknown ones.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	
	
	public sealed class ActivityBountyUnionTaskComplateNtf : IMessage {
		#region Properties
		
		public long activityId {get;set;}
		
		public int taskId {get;set;}
		
		public long unionId {get;set;}
		
		public long playerId {get;set;}
		
		public int index {get;set;}

		#endregion
		
		#region Methods

		public void Encode(CodedOutputStream writer) {
			if (activityId != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (taskId != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(taskId);
			}
			if (unionId != 0L) {
				writer.WriteTag(24);
				writer.WriteInt64(unionId);
			}
			if (playerId != 0L) {
				writer.WriteTag(32);
				writer.WriteInt64(playerId);
			}
			if (index != 0) {
				writer.WriteTag(40);
				writer.WriteInt32(index);
			}
		}
		
		/// <summary>
		/// Zeroing first matters because an absent field means zero on the wire. Without it, a
		/// reused instance would keep values from a previous message.
		/// </summary>
		public void Decode(CodedInputStream reader) {
			activityId = 0L;
			taskId = 0;
			unionId = 0L;
			playerId = 0L;
			index = 0;
			uint tag;
			while(( tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: activityId = reader.ReadInt64(); break;
					case 16: taskId = reader.ReadInt32(); break;
					case 24: unionId = reader.ReadInt64(); break;
					case 32: playerId = reader.ReadInt64(); break;
					case 40: index = reader.ReadInt32(); break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		
		public void Reset() {
			activityId = 0L;
			taskId = 0;
			unionId = 0L;
			playerId = 0L;
			index = 0;
		}

		#endregion
	}
}
