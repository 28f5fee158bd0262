/*
 * Request that sends an activity id and a skip flag, paired by ResponseType with
 * SkipLuckyWheelAnimAck. It uses the same field numbers 1 and 2 as that reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("SkipLuckyWheelAnimAck")]
	public sealed class SkipLuckyWheelAnimReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public bool isSkip
		{
			get; set;
		}
		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			// isSkip is sent only when true, so a request with false carries just the activity id.
			if (isSkip)
			{
				writer.WriteTag(16);
				writer.WriteBool(isSkip);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			isSkip = false;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					isSkip = reader.ReadBool();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			activityId = 0L;
			isSkip = false;
		}
	}
}
