/*
 * Replies to a score donation with an error code, the activity id and the task id. Each value is
 * written only when it is non-zero, and Decode restores zero for any field that is absent.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ActivityWonderScoreDonateAck : IResponse, IMessage
	{
		// 输出参数
		public int errCode{ get; set; }
		public long activityId{ get; set; }
		public int taskId{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( errCode != 0 )
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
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
			errCode = 0;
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
						// Tag 8032 is field 1004 (1004 << 3, varint), the same error-code field
						// the other replies use. Matching it here has the same effect as a case
						// label.
						if( tag == 8032 )
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
				}
			}
		}
		public void Reset()
		{
			errCode = 0;
			activityId = 0;
			taskId = 0;
		}
	}
}
