/*
 * Reply for wonder info of an activity: an error code, the activity id, a list of
 * ActivityWonderInfo messages and a map from int to long. Each list item is a nested message under
 * tag 18 that ActivityWonderInfo encodes and decodes itself. Each map pair is a nested message
 * under tag 26, with the key as field 1 and the value as field 2. Decode clears both collections
 * first, so a reused instance does not mix old and new entries.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class GetActivityWonderInfoAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
		public long activityId
		{
			get; set;
		}
		public List<ActivityWonderInfo> infos { get; private set; } = new List<ActivityWonderInfo>();
		public Dictionary<int, long> occupyWonderAffixInfo { get; private set; } = new Dictionary<int, long>();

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
			foreach (ActivityWonderInfo info in infos)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				// A null list item still produces tag 18 with an empty body, which the decoder
				// turns into a new ActivityWonderInfo rather than null.
				if (info != null)
				{
					info.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			foreach (KeyValuePair<int, long> item in occupyWonderAffixInfo)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (item.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != 0L)
				{
					writer.WriteTag(16);
					writer.WriteInt64(item.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			infos.Clear();
			occupyWonderAffixInfo.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8032u:
					errCode = reader.ReadInt32();
					break;
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 18u:
				{
					ActivityWonderInfo activityWonderInfo = null;
					activityWonderInfo = new ActivityWonderInfo();
					// The new item is added to infos even when ReadMessageStart returns false, so
					// the list length matches the number of tag 18 fields read.
					if (reader.ReadMessageStart())
					{
						activityWonderInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					infos.Add(activityWonderInfo);
					break;
				}
				case 26u:
					if (reader.ReadMessageStart())
					{
						int key = 0;
						long value = 0L;
						uint num2;
						while ((num2 = reader.ReadTag()) != 0)
						{
							switch (num2)
							{
							case 8u:
								key = reader.ReadInt32();
								break;
							case 16u:
								value = reader.ReadInt64();
								break;
							default:
								reader.SkipLastField();
								break;
							}
						}
						occupyWonderAffixInfo.Add(key, value);
						reader.ReadMessageEnd(false);
					}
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
			infos.Clear();
			occupyWonderAffixInfo.Clear();
		}
	}
}
