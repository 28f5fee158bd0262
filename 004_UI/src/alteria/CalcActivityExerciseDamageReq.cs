/*
 * Request carrying an activity id, a list of hero ids, a soldier map from int to int, a ship id
 * and an exercise config id, paired by ResponseType with CalcActivityExerciseDamageAck. heroIDs is
 * written as one packed block under tag 18. Each soldier entry is its own nested message under tag
 * 26, with the key as field 1 and the value as field 2. The collections have private setters and
 * are cleared in place, so a caller's reference to them stays valid across Decode and Reset.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("CalcActivityExerciseDamageAck")]
	public sealed class CalcActivityExerciseDamageReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public List<long> heroIDs { get; private set; } = new List<long>();
		public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
		public int shipID
		{
			get; set;
		}
		public int exreciseCfgID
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
			// The hero list block is written even when heroIDs is empty, giving tag 18 with an
			// empty body.
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach (long heroID in heroIDs)
			{
				writer.WriteInt64(heroID);
			}
			writer.WriteMessageEnd();
			foreach (KeyValuePair<int, int> soldier in soldiers)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (soldier.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(soldier.Key);
				}
				if (soldier.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(soldier.Value);
				}
				writer.WriteMessageEnd();
			}
			if (shipID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(shipID);
			}
			if (exreciseCfgID != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(exreciseCfgID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			heroIDs.Clear();
			soldiers.Clear();
			shipID = 0;
			exreciseCfgID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 18u:
					if (reader.ReadMessageStart())
					{
						// Values are read until the nested limit is reached, so one block may
						// carry any number of ids.
						while (!reader.ReachedLimit)
						{
							long item = reader.ReadInt64();
							heroIDs.Add(item);
						}
						reader.ReadMessageEnd(false);
					}
					break;
				case 26u:
					if (reader.ReadMessageStart())
					{
						int key = 0;
						int value = 0;
						uint num2;
						while ((num2 = reader.ReadTag()) != 0)
						{
							switch (num2)
							{
							case 8u:
								key = reader.ReadInt32();
								break;
							case 16u:
								value = reader.ReadInt32();
								break;
							default:
								reader.SkipLastField();
								break;
							}
						}
						// An entry missing its key or value gets 0 for it, and a key already in
						// the map makes Dictionary.Add throw.
						soldiers.Add(key, value);
						reader.ReadMessageEnd(false);
					}
					break;
				case 32u:
					shipID = reader.ReadInt32();
					break;
				case 40u:
					exreciseCfgID = reader.ReadInt32();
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
			heroIDs.Clear();
			soldiers.Clear();
			shipID = 0;
			exreciseCfgID = 0;
		}
	}
}
