/*
 * Reply holding an error code, the activity id, a list of card ids and a nested
 * ActivityLuckyWheelData, in protobuf form. Card ids are packed into one block under tag 18 and
 * read back until the block's limit is reached. The wheel data is a nested message under tag 26
 * that its own type decodes.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class StartLuckyWheelAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
		public long activityId
		{
			get; set;
		}
		public List<int> cardIds { get; private set; } = new List<int>();
		public ActivityLuckyWheelData luckyWheelData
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
			// The card id block is written even when cardIds is empty, as tag 18 with no values.
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach (int cardId in cardIds)
			{
				writer.WriteInt32(cardId);
			}
			writer.WriteMessageEnd();
			if (luckyWheelData != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (luckyWheelData != null)
				{
					luckyWheelData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			cardIds.Clear();
			luckyWheelData = null;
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
					if (reader.ReadMessageStart())
					{
						while (!reader.ReachedLimit)
						{
							int item = reader.ReadInt32();
							cardIds.Add(item);
						}
						reader.ReadMessageEnd(false);
					}
					break;
				case 26u:
					// luckyWheelData is replaced for each tag 26 and is non-null afterwards even
					// when ReadMessageStart returns false. It is null only when the field is
					// absent.
					luckyWheelData = new ActivityLuckyWheelData();
					if (reader.ReadMessageStart())
					{
						luckyWheelData.Decode(reader);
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
			cardIds.Clear();
			luckyWheelData = null;
		}
	}
}
