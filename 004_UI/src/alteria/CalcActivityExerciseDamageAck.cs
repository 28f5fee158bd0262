/*
 * Reply holding an error code, the activity id and a nested ReplayInfos message, converted to and
 * from protobuf. The nested message is written as field 2 with length-delimited wire type (2 << 3
 * | 2 = 18), and ReplayInfos decodes it itself.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class CalcActivityExerciseDamageAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
		public long activityId
		{
			get; set;
		}
		public ReplayInfos replayInfos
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
			if (replayInfos != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (replayInfos != null)
				{
					replayInfos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			replayInfos = null;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 18u:
					// The object is created before ReadMessageStart is checked. If that call
					// returns false, replayInfos stays an empty, non-null instance rather than
					// null.
					replayInfos = new ReplayInfos();
					if (!reader.ReadMessageStart())
					{
						break;
					}
					replayInfos.Decode(reader);
					reader.ReadMessageEnd(false);
					break;
				default:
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
			replayInfos = null;
		}
	}
}
