/*
 * Converts a flag and a map from integer keys to GiftRewardItem messages through the protobuf wire
 * format. Each map entry is a nested field-2 message holding the key as field 1 and the reward
 * item as a further nested field 2. Encode and Decode therefore both work two levels deep. Decode
 * clears the map and resets the flag before reading.
 */
#pragma warning disable 0162
#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0168
#pragma warning disable 0169

using System.Collections.Generic;
using System.Collections.Concurrent;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed partial class GiftGrowthFoundExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public bool allRewardReceived
		{
			get; set;
		}

		public System.Collections.Generic.Dictionary<int, alteria.GiftRewardItem> rewardItems { get; private set; } = new System.Collections.Generic.Dictionary<int, alteria.GiftRewardItem>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.allRewardReceived != false)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.allRewardReceived);
			}
			{
				var iter = this.rewardItems.GetEnumerator();
				while (iter.MoveNext())
				{
					var pair = iter.Current;
					writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					if (pair.Key != 0)
					{
						writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
						writer.WriteInt32(pair.Key);
					}
					// A null value is left out of the entry. Decode's temporary value then stays
					// null, so the key is stored with a null GiftRewardItem.
					if (pair.Value != null)
					{
						writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
						writer.WriteMessageStart();
						if (pair.Value != null)
							pair.Value.Encode(writer);
						writer.WriteMessageEnd();
					}
					writer.WriteMessageEnd();
				}
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.allRewardReceived = false;
			this.rewardItems.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// allRewardReceived
					this.allRewardReceived = reader.ReadBool();
					break;

					// Tag 18 is field 2 with wire type 2. The inner tag 18 below is the item's
					// field 2 inside the entry.
					case 18:
					if (reader.ReadMessageStart())
					{
						int tempkey = 0;
						alteria.GiftRewardItem tempvalue = null;
						uint temptag;
						while ((temptag = reader.ReadTag()) != 0)
						{
							switch (temptag)
							{
								case 8:
								tempkey = reader.ReadInt32();
								break;

								case 18:
								tempvalue = new alteria.GiftRewardItem();
								if(reader.ReadMessageStart())
								{
									tempvalue.Decode(reader);
									reader.ReadMessageEnd();
								}
								break;

								default:
								reader.SkipLastField();
								break;
							}
						}
						// Dictionary.Add throws if a key repeats in the stream. An entry with no
						// key field is stored under key 0.
						this.rewardItems.Add(tempkey, tempvalue);
						reader.ReadMessageEnd();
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
			this.allRewardReceived = false;
			this.rewardItems.Clear();
		}
	}
}
