/*
 * Converts a config id, a map of integer pairs and a flag through the protobuf wire format. Encode
 * writes the id and the flag only when they are not at their default, and writes each map entry as
 * a nested field-2 message. Decode clears the map and resets the other two values first, then
 * rebuilds the map one entry per record. GiftExtraInfo holds an instance of this class as its
 * field 3.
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
	public sealed partial class GiftChainExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public int chainCfgID
		{
			get; set;
		}

		public System.Collections.Generic.Dictionary<int, int> purchaseNums { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();


		public bool isPackTrigger
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.chainCfgID != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.chainCfgID);
			}
			{
				var iter = this.purchaseNums.GetEnumerator();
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
					if (pair.Value != 0)
					{
						writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
						writer.WriteInt32(pair.Value);
					}
					writer.WriteMessageEnd();
				}
			}
			// false is the default, so only true is ever written, and a missing field 3 decodes as
			// false.
			if(this.isPackTrigger != false)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.isPackTrigger);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.chainCfgID = 0;
			this.purchaseNums.Clear();
			this.isPackTrigger = false;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// chainCfgID
					this.chainCfgID = reader.ReadInt32();
					break;

					// Tag 18 is field 2 with wire type 2 (2 << 3 | 2). Inside the entry, tag 8 is
					// the key and tag 16 is the value.
					case 18:
					if (reader.ReadMessageStart())
					{
						int tempkey = 0;
						int tempvalue = 0;
						uint temptag;
						while ((temptag = reader.ReadTag()) != 0)
						{
							switch (temptag)
							{
								case 8:
								tempkey = reader.ReadInt32();
								break;

								case 16:
								tempvalue = reader.ReadInt32();
								break;

								default:
								reader.SkipLastField();
								break;
							}
						}
						// An entry whose key was left out because it was 0 is stored under key 0.
						// A second entry with the same key makes Dictionary.Add throw.
						this.purchaseNums.Add(tempkey, tempvalue);
						reader.ReadMessageEnd();
					}
					break;

					case 24:
					// isPackTrigger
					this.isPackTrigger = reader.ReadBool();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.chainCfgID = 0;
			this.purchaseNums.Clear();
			this.isPackTrigger = false;
		}
	}
}
