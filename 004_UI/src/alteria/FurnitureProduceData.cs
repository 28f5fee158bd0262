/*
 * Converts two 64-bit values, a list of nested EndowItemData messages and a level through the
 * protobuf wire format. Encode writes each list element as its own field-3 length-delimited
 * record, bracketed by WriteMessageStart and WriteMessageEnd. Decode rebuilds the list by
 * appending one new EndowItemData for each such record. Decode clears the list and zeroes the
 * other values before reading, so decoding into a reused object does not pile up old entries.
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
	public sealed partial class FurnitureProduceData : GARBEZO.Google.Protobuf.IMessage
	{
		public long receiveTs
		{
			get; set;
		}

		public long duration
		{
			get; set;
		}

		/// <summary>
		/// The setter is private, so callers fill or clear this same list instance rather than
		/// replacing it.
		/// </summary>
		public System.Collections.Generic.List<alteria.EndowItemData> endowItemData { get; private set; } = new System.Collections.Generic.List<alteria.EndowItemData>();


		public int produceLv
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.receiveTs != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.receiveTs);
			}
			if(this.duration != 0)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.duration);
			}
			{
				var iter = this.endowItemData.GetEnumerator();
				while (iter.MoveNext())
				{
					var item = iter.Current;
	                writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
	                writer.WriteMessageStart();
					// A null element still gets its tag and an empty body, so it decodes back as a
					// default EndowItemData instead of null.
					if (item != null)
						item.Encode(writer);
	                writer.WriteMessageEnd();
				}
			}
			if(this.produceLv != 0)
			{
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.produceLv);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.receiveTs = 0;
			this.duration = 0;
			this.endowItemData.Clear();
			this.produceLv = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// receiveTs
					this.receiveTs = reader.ReadInt64();
					break;

					case 16:
					// duration
					this.duration = reader.ReadInt64();
					break;

					// Tag 26 is field 3 with wire type 2 (3 << 3 | 2).
					case 26:
					{
						var __value_1 = new alteria.EndowItemData();
						if(reader.ReadMessageStart())
						{
							__value_1.Decode(reader);
							reader.ReadMessageEnd();
						}
						// The new instance is added to the list even when ReadMessageStart returns
						// false, so the list gains a default element.
						this.endowItemData.Add(__value_1);
					}
					break;

					case 32:
					// produceLv
					this.produceLv = reader.ReadInt32();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.receiveTs = 0;
			this.duration = 0;
			this.endowItemData.Clear();
			this.produceLv = 0;
		}
	}
}
