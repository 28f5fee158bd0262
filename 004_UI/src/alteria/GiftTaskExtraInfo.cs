/*
 * Converts task state through the protobuf wire format: a map from integer ids to 64-bit progress
 * values, and two lists of integer ids. Map entries become nested field-1 messages, with the key
 * as field 1 and the value as field 2. Both lists are written as packed blocks of bare varints, as
 * fields 2 and 3. Decode clears all three collections before reading, and Reset clears them
 * without reading a stream.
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
	public sealed partial class GiftTaskExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public System.Collections.Generic.Dictionary<int, long> progress { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();

		public System.Collections.Generic.List<int> receivedIds { get; private set; } = new System.Collections.Generic.List<int>();

		public System.Collections.Generic.List<int> finishedIds { get; private set; } = new System.Collections.Generic.List<int>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			{
				var iter = this.progress.GetEnumerator();
				while (iter.MoveNext())
				{
					var pair = iter.Current;
					writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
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
            // Both packed blocks are written even when a list is empty, which gives a tag followed
            // by an empty block.
            writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
            writer.WriteMessageStart();
			foreach(var i in this.receivedIds)
			{
				// The varints sit back to back in the block, so the list [3, 300] becomes the
				// bytes 03 AC 02.
				writer.WriteInt32(i);
			}
            writer.WriteMessageEnd();
            writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
            writer.WriteMessageStart();
			foreach(var i in this.finishedIds)
			{
				writer.WriteInt32(i);
			}
            writer.WriteMessageEnd();
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.progress.Clear();
			this.receivedIds.Clear();
			this.finishedIds.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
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
						// Dictionary.Add throws when a progress key repeats in one stream.
						this.progress.Add(tempkey, tempvalue);
						reader.ReadMessageEnd();
					}
					break;

					// Tag 18 is field 2 in packed form, and values are read until ReachedLimit
					// reports the end of the block. Tag 26 below does the same for field 3.
					case 18:
					if (reader.ReadMessageStart())
					{
						while (!reader.ReachedLimit)
						{
							var value = reader.ReadInt32();
							this.receivedIds.Add(value);
						}
						reader.ReadMessageEnd();
					}
					break;

					case 26:
					if (reader.ReadMessageStart())
					{
						while (!reader.ReachedLimit)
						{
							var value = reader.ReadInt32();
							this.finishedIds.Add(value);
						}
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
			this.progress.Clear();
			this.receivedIds.Clear();
			this.finishedIds.Clear();
		}
	}
}
