/*
 * Request carrying an activity id and a sub id, paired through ResponseType with ActivityResignAck
 * and encoded as two optional protobuf varints.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("ActivityResignAck")]
	public sealed class ActivityResignReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public int subId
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
			if (subId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(subId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			subId = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					subId = reader.ReadInt32();
					break;
				default:
					// Unknown tags are skipped, so input that contains extra fields can still be
					// read by this decoder.
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			activityId = 0L;
			subId = 0;
		}
	}
}
