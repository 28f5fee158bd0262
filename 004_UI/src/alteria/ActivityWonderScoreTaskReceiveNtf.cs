/*
 * Carries the activity id and the task id of a task submission. It is an IMessage only, with no
 * request or response role, and zero values are omitted when encoding and restored as zero when
 * decoding.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// 提交自己组织度的任务通知
	public sealed class ActivityWonderScoreTaskReceiveNtf : IMessage
	{
		public long activityId{ get; set; }
		public int taskId{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if( taskId != 0 )
			{
				writer.WriteTag(16);
				writer.WriteInt32(taskId);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			taskId = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 16:
						taskId = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			activityId = 0;
			taskId = 0;
		}
	}
}
