/*
 * Converts a gift pack record through the protobuf wire format: two strings, price and count
 * numbers, an int-to-long map, a packed list of integers and a string-to-string map. Single values
 * and strings are written only when they are not at their default. Each map entry becomes a nested
 * message with the key as field 1 and the value as field 2. The integer list is written as one
 * packed length-delimited block. Decode clears every collection and sets strings back to empty
 * before reading, so missing fields come back empty rather than null.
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
	public sealed partial class GiftArkExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Starts as an empty string, and Decode and Reset set it back to empty, so it is null only
		/// if a caller assigns null. Encode treats null and empty the same way.
		/// </summary>
		public string packPriceId { get;  set; } = "";

		public long gemPrice
		{
			get; set;
		}

		public int buyCount
		{
			get; set;
		}

		public System.Collections.Generic.Dictionary<int, long> items { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();


		public int guildGift
		{
			get; set;
		}

		public System.Collections.Generic.List<int> itemTypeIds { get; private set; } = new System.Collections.Generic.List<int>();


		public string packTemplateId { get;  set; } = "";

		public System.Collections.Generic.Dictionary<string, string> giftNames { get; private set; } = new System.Collections.Generic.Dictionary<string, string>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(!string.IsNullOrEmpty(this.packPriceId))
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteString(this.packPriceId);
			}
			if(this.gemPrice != 0)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.gemPrice);
			}
			if(this.buyCount != 0)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.buyCount);
			}
			{
				var iter = this.items.GetEnumerator();
				while (iter.MoveNext())
				{
					var pair = iter.Current;
					// Each dictionary entry gets its own field-4 record. For example, {7: 300}
					// becomes tag 34 and a length, then tag 8 with 7 and tag 16 with 300.
					writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					if (pair.Key != 0)
					{
						writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
						writer.WriteInt32(pair.Key);
					}
					if (pair.Value != 0)
					{
						writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
						writer.WriteInt64(pair.Value);
					}
					writer.WriteMessageEnd();
				}
			}
			if(this.guildGift != 0)
			{
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.guildGift);
			}
            // This tag and block are written even when itemTypeIds is empty, which gives a field 6
            // of zero length. The values inside are bare varints with no tag in front of each one.
            writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
            writer.WriteMessageStart();
			foreach(var i in this.itemTypeIds)
			{
				writer.WriteInt32(i);
			}
            writer.WriteMessageEnd();
			if(!string.IsNullOrEmpty(this.packTemplateId))
			{
				writer.WriteTag(7, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteString(this.packTemplateId);
			}
			{
				var iter = this.giftNames.GetEnumerator();
				while (iter.MoveNext())
				{
					var pair = iter.Current;
					writer.WriteTag(8, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					// Empty keys and values are left out of the entry. Decode's temporary key and
					// value start as empty strings, so they come back as empty.
					if (pair.Key != "")
					{
						writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
						writer.WriteString(pair.Key);
					}
					if (pair.Value != "")
					{
						writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
						writer.WriteString(pair.Value);
					}
					writer.WriteMessageEnd();
				}
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.packPriceId = "";
			this.gemPrice = 0;
			this.buyCount = 0;
			this.items.Clear();
			this.guildGift = 0;
			this.itemTypeIds.Clear();
			this.packTemplateId = "";
			this.giftNames.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					// packPriceId
					this.packPriceId = reader.ReadString();
					break;

					case 16:
					// gemPrice
					this.gemPrice = reader.ReadInt64();
					break;

					case 24:
					// buyCount
					this.buyCount = reader.ReadInt32();
					break;

					// Tag 34 is field 4 with wire type 2 (4 << 3 | 2).
					case 34:
					if (reader.ReadMessageStart())
					{
						int tempkey = 0;
						long tempvalue = 0;
						uint temptag;
						while ((temptag = reader.ReadTag()) != 0)
						{
							switch (temptag)
							{
								case 8:
								tempkey = reader.ReadInt32();
								break;

								case 16:
								tempvalue = reader.ReadInt64();
								break;

								default:
								reader.SkipLastField();
								break;
							}
						}
						// Dictionary.Add throws when a key is already present, so a stream that
						// repeats a key makes the decode fail.
						this.items.Add(tempkey, tempvalue);
						reader.ReadMessageEnd();
					}
					break;

					case 40:
					// guildGift
					this.guildGift = reader.ReadInt32();
					break;

					// Tag 50 is field 6 in its packed form. Varints are read until ReachedLimit
					// reports that the nested length is used up. An unpacked field 6 would arrive
					// as tag 48, fall to default and be skipped.
					case 50:
					if (reader.ReadMessageStart())
					{
						while (!reader.ReachedLimit)
						{
							var value = reader.ReadInt32();
							this.itemTypeIds.Add(value);
						}
						reader.ReadMessageEnd();
					}
					break;

					case 58:
					// packTemplateId
					this.packTemplateId = reader.ReadString();
					break;

					// Tag 66 is field 8 (8 << 3 | 2).
					case 66:
					if (reader.ReadMessageStart())
					{
						string tempkey = "";
						string tempvalue = "";
						uint temptag;
						while ((temptag = reader.ReadTag()) != 0)
						{
							switch (temptag)
							{
								case 10:
								tempkey = reader.ReadString();
								break;

								case 18:
								tempvalue = reader.ReadString();
								break;

								default:
								reader.SkipLastField();
								break;
							}
						}
						this.giftNames.Add(tempkey, tempvalue);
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
			this.packPriceId = "";
			this.gemPrice = 0;
			this.buyCount = 0;
			this.items.Clear();
			this.guildGift = 0;
			this.itemTypeIds.Clear();
			this.packTemplateId = "";
			this.giftNames.Clear();
		}
	}
}
