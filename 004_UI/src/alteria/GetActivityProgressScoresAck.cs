/*
 * Reply holding an error code and a map of long keys to long scores, encoded in protobuf. Each map
 * pair goes out as its own nested message under tag 10 (field 1, length-delimited), with the key
 * as field 1 and the value as field 2. Decode rebuilds the map from those entries.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class GetActivityProgressScoresAck : IResponse, IMessage
	{
		public int errCode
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
			foreach (KeyValuePair<long, long> item in scores)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				// A zero key or value is left out of the entry, and the decoder fills it back in
				// as 0, so a pair such as (0, 5) still round-trips.
				if (item.Key != 0L)
				{
					writer.WriteTag(8);
					writer.WriteInt64(item.Key);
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
			scores.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 10u:
					if (reader.ReadMessageStart())
					{
						long result = 0L;
						long result2 = 0L;
						uint num2;
						while ((num2 = reader.ReadTag()) != 0)
						{
							switch (num2)
							{
							case 8u:
								result = reader.ReadInt64();
								break;
							case 16u:
								result2 = reader.ReadInt64();
								break;
							default:
								reader.SkipLastField();
								break;
							}
						}
						scores.Add(result, result2);
						reader.ReadMessageEnd(false);
					}
					break;
				case 8032u:
					errCode = reader.ReadInt32();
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
			scores.Clear();
		}

		public Dictionary<long, long> scores { get; private set; } = new Dictionary<long, long>();
	}
}
