/*
 * The request carries a map from long ids to TroopFinishInfo, and the reply carries an error code
 * and a list of longs. The request writes each map item as a nested entry whose value is itself a
 * nested message, and reads it back with an inner tag loop. The reply writes its longs as one
 * packed block under tag 10 and reads them until that block's limit is reached.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("M2GFinishTroopsAck")]
	public sealed class M2GFinishTroopsReq : IRequest, IMessage
	{
		public Dictionary<long, TroopFinishInfo> troopFinishInfos { get; private set; } = new Dictionary<long, TroopFinishInfo>();

		public void Encode(CodedOutputStream writer)
		{
			foreach (var item in troopFinishInfos)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (item.Key != default)
				{
					writer.WriteTag(8);
					writer.WriteInt64(item.Key);
				}
				// A null value writes no value field, so the decoder rebuilds that entry with a
				// null TroopFinishInfo.
				if (item.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (item.Value != null)
					{
						item.Value.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			troopFinishInfos.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					if (reader.ReadMessageStart())
					{
						long __key = default;
						// The value starts as null and is created only if tag 18 appears inside
						// the entry.
						TroopFinishInfo __value = default;
						while ((tag = reader.ReadTag()) != 0)
						{
							switch (tag)
							{
								case 8:
								__key = reader.ReadInt64();
								continue;
								case 18:
								__value = new TroopFinishInfo();
								if (reader.ReadMessageStart())
								{
									__value.Decode(reader);
									reader.ReadMessageEnd(false);
								}
								continue;
								default:
								reader.SkipLastField();
								continue;
							}
						}
						troopFinishInfos.Add(__key, __value);
						reader.ReadMessageEnd(false);
					}
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			troopFinishInfos.Clear();
		}
	}

	public sealed class M2GFinishTroopsAck : IResponse, IMessage
	{
		public int errCode { get; set; }
		public List<long> troopIds { get; private set; } = new List<long>();

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != default)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			// Tag 10 and its block are written even when the list is empty, and that block decodes
			// back to an empty list.
			writer.WriteTag(10);
			writer.WriteMessageStart();
			foreach (var item in troopIds)
			{
				writer.WriteInt64(item);
			}
			writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			this.errCode = default;
			this.troopIds.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
					this.errCode = reader.ReadInt32();
					continue;
					case 10:
					if (reader.ReadMessageStart())
					{
						// Longs are read back to back, with no tag before each item, until
						// ReachedLimit reports the end of the block.
						while (!reader.ReachedLimit)
						{
							var item = reader.ReadInt64();
							this.troopIds.Add(item);
						}
						reader.ReadMessageEnd(false);
					}
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			errCode = default;
			troopIds.Clear();
		}
	}
}
