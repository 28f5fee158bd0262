/*
 * Reply carrying an activity id and a skip flag along with an error code, read and written as
 * protobuf varints. False and zero are not written and are read back as defaults.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class SkipLuckyWheelAnimAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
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
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (isSkip)
			{
				writer.WriteTag(16);
				writer.WriteBool(isSkip);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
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
					// The error code tag 8032 (field 1004) is matched here, because only fields 1
					// and 2 have their own case labels. Any other tag is skipped.
					if (num == 8032)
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
			activityId = 0L;
			isSkip = false;
		}
	}
}
