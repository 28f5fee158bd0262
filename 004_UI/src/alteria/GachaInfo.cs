/*
 * Converts a gacha record of four integer counters and one 64-bit time value through the protobuf
 * wire format. Encode writes fields 1 to 5 as varints and leaves out any that are zero. Decode
 * zeroes everything, reads tags until ReadTag returns 0, and skips fields it does not know. Reset
 * restores the same zero state without reading a stream.
 */
#pragma warning disable 0162
#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0168
#pragma warning disable 0169

using System.Collections.Concurrent;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed partial class GachaInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public int gachaID
		{
			get; set;
		}

		public int totalCount
		{
			get; set;
		}

		public int purpleCount
		{
			get; set;
		}

		public int orangeCount
		{
			get; set;
		}

		public long lastFreeTime
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.gachaID != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.gachaID);
			}
			if(this.totalCount != 0)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.totalCount);
			}
			if(this.purpleCount != 0)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.purpleCount);
			}
			if(this.orangeCount != 0)
			{
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.orangeCount);
			}
			// lastFreeTime is a long and uses WriteInt64, while the other four fields use
			// WriteInt32. Changing the type of any field here needs the matching Read call changed
			// in Decode.
			if(this.lastFreeTime != 0)
			{
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.lastFreeTime);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.gachaID = 0;
			this.totalCount = 0;
			this.purpleCount = 0;
			this.orangeCount = 0;
			this.lastFreeTime = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// gachaID
					this.gachaID = reader.ReadInt32();
					break;

					case 16:
					// totalCount
					this.totalCount = reader.ReadInt32();
					break;

					case 24:
					// purpleCount
					this.purpleCount = reader.ReadInt32();
					break;

					case 32:
					// orangeCount
					this.orangeCount = reader.ReadInt32();
					break;

					// Tag 40 is field 5 as a varint (5 << 3 | 0). It must be read with ReadInt64
					// to match how Encode writes it.
					case 40:
					// lastFreeTime
					this.lastFreeTime = reader.ReadInt64();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.gachaID = 0;
			this.totalCount = 0;
			this.purpleCount = 0;
			this.orangeCount = 0;
			this.lastFreeTime = 0;
		}
	}
}
