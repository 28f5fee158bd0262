/*
 * Request naming a stage id and a task id, tied by its ResponseType attribute to
 * ReceiveWorldTrendSelfRewardAck. Both go out as varint fields 1 and 2 when nonzero, and the ack
 * class declares the same two ids under the same field numbers.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	[ResponseType("ReceiveWorldTrendSelfRewardAck")]
	public sealed class ReceiveWorldTrendSelfRewardReq : IRequest, IMessage
	{
		public int stageId {get; set;}

		public int taskId {get; set;}

		public void Encode(CodedOutputStream writer)
		{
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
					reader.SkipLastField();
					break;
				}
				}
			}
		}

		public void Reset()
		{
			stageId = 0;
			taskId = 0;
		}
	}
}
