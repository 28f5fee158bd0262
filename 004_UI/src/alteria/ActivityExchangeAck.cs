/*
 * Carries the reply to an activity exchange: an error code plus the activity, sub-item and count,
 * converted to and from protobuf wire format. Encode writes only non-zero fields. Decode resets
 * every field before reading, so an absent field reads as zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class ActivityExchangeAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
		public long activityId
		{
			get; set;
		}
		public int subItemId
		{
			get; set;
		}
		public int num
		{
			get; set;
		}
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				// 8032 is 1004 << 3 | 0, which is field 1004 with varint wire type.
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (subItemId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(subItemId);
			}
			if (num != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(num);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			subItemId = 0;
			num = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8032u:
					errCode = reader.ReadInt32();
					break;
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					subItemId = reader.ReadInt32();
					break;
				case 24u:
					num = reader.ReadInt32();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			errCode = 0;
			activityId = 0L;
			subItemId = 0;
			num = 0;
		}
	}
}
