/*
 * Reply with an error code plus a stage id and a task id. The ids are varint fields 1 and 2. The
 * error code uses field 1004 (tag 8032) and is handled in Decode's default branch, where other
 * unknown tags are skipped. Zero values are not written, and Decode restores them as 0 before
 * reading.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class ReceiveWorldTrendSelfRewardAck : IResponse, IMessage
	{
		public int errCode {get; set;}

		public int stageId {get; set;}

		public int taskId {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (stageId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(stageId);
			}
			if (taskId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(taskId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			stageId = 0;
			taskId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					stageId = reader.ReadInt32();
					break;
				}
				case 16: {
					taskId = reader.ReadInt32();
					break;
				}
				default: {
					if (tag == 8032)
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
		}

		public void Reset()
		{
			errCode = 0;
			stageId = 0;
			taskId = 0;
		}
	}
}
