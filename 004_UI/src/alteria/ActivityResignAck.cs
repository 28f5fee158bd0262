/*
 * Reply to a resign request: an error code, the activity id and the sub id, written and read in
 * protobuf form. Zero fields are skipped when writing and default to zero when reading.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class ActivityResignAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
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
			if (subId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(subId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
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
					// Field 1004 (tag 8032) has no case label, so it is picked out here before any
					// other unknown tag is skipped.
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
			subId = 0;
		}
	}
}
