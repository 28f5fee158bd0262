/*
 * Converts a map from 64-bit keys to integer values, plus one integer, through the protobuf wire
 * format. Each map entry travels as its own field-1 nested message, with the key as field 1 and
 * the value as field 2. Decode clears the dictionary and then rebuilds it one entry at a time.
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
	public sealed partial class FurnitureSkin : GARBEZO.Google.Protobuf.IMessage
	{
		public System.Collections.Generic.Dictionary<long, int> skins { get; private set; } = new System.Collections.Generic.Dictionary<long, int>();

		public int mostSkinID
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			{
				var iter = this.skins.GetEnumerator();
				while (iter.MoveNext())
				{
					var pair = iter.Current;
					writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					// Zero keys and values are left out of the entry. Decode's temporary key and
					// value start at 0, so an entry {0, 5} comes back as key 0 with value 5.
					if (pair.Key != 0)
					{
						writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
						writer.WriteInt64(pair.Key);
					}
					if (pair.Value != 0)
					{
						writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
						writer.WriteInt32(pair.Value);
					}
					writer.WriteMessageEnd();
				}
			}
			if(this.mostSkinID != 0)
			{
				// Field number 2 is used again here at the outer level. It does not clash with the
				// entry's inner field 2, because that one is read inside the nested message.
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.mostSkinID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.skins.Clear();
			this.mostSkinID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					if (reader.ReadMessageStart())
					{
						long tempkey = 0;
						int tempvalue = 0;
						uint temptag;
						while ((temptag = reader.ReadTag()) != 0)
						{
							switch (temptag)
							{
								case 8:
								tempkey = reader.ReadInt64();
								break;

								case 16:
								tempvalue = reader.ReadInt32();
								break;

								default:
								reader.SkipLastField();
								break;
							}
						}
						// Dictionary.Add throws when the same key arrives twice in one stream, so
						// a repeated map key makes Decode fail.
						this.skins.Add(tempkey, tempvalue);
						reader.ReadMessageEnd();
					}
					break;

					case 16:
					// mostSkinID
					this.mostSkinID = reader.ReadInt32();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.skins.Clear();
			this.mostSkinID = 0;
		}
	}
}
