/*
 * Request carrying an activity id, a nested ReplayInfos message and a flag, paired by ResponseType
 * with M2GCalcActivityExerciseDamageAck. The replay data is nested as field 2 under tag 18, and
 * ReplayInfos handles its own encoding and decoding.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("M2GCalcActivityExerciseDamageAck")]
	public sealed class M2GCalcActivityExerciseDamageReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public ReplayInfos replayInfos
		{
			get; set;
		}
		public bool includeTryOutHero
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
			if (includeTryOutHero)
			{
				writer.WriteTag(24);
				writer.WriteBool(includeTryOutHero);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			replayInfos = null;
			includeTryOutHero = false;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 18u:
					// A fresh ReplayInfos is made for each tag 18, so if the field appears twice
					// only the last one is kept. It stays non-null even if ReadMessageStart
					// returns false.
					replayInfos = new ReplayInfos();
					if (reader.ReadMessageStart())
					{
						replayInfos.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 24u:
					includeTryOutHero = reader.ReadBool();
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
			replayInfos = null;
			includeTryOutHero = false;
		}
	}
}
