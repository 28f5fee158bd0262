/*
 * Converts a single integer-to-integer map through the protobuf wire format. Each entry is one
 * nested field-1 message, with the key as field 1 and the value as field 2. Decode clears the map
 * and adds each entry as it is read. An empty map writes no bytes at all.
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
	public sealed partial class GiftRecommendShowInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public System.Collections.Generic.Dictionary<int, int> suitInfo { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			{
				var iter = this.suitInfo.GetEnumerator();
				while (iter.MoveNext())
				{
					var pair = iter.Current;
					writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					// Zero keys and values are left out. Decode's temporary key and value start at
					// 0, so an entry {0, 0} is sent as an empty nested message and is still read
					// back.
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
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.suitInfo.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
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
						// If a key appears twice in the stream, Dictionary.Add throws.
						this.suitInfo.Add(tempkey, tempvalue);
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
			this.suitInfo.Clear();
		}
	}
}
