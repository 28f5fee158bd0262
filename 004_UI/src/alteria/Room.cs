/*
 * Converts a room id and two 64-bit time values through the protobuf wire format. Encode writes
 * each one as a varint field, numbered 1 to 3, only when it is non-zero. Decode zeroes all three,
 * then reads tags until ReadTag returns 0, and skips any field it does not recognise.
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
	public sealed partial class Room : GARBEZO.Google.Protobuf.IMessage
	{
		public int ID
		{
			get; set;
		}

		public long startExpansionTime
		{
			get; set;
		}

		public long extensionKeepTime
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.ID != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.ID);
			}
			// These two values are longs and are written with WriteInt64, so Decode must read them
			// with ReadInt64 to match.
			if(this.startExpansionTime != 0)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.startExpansionTime);
			}
			if(this.extensionKeepTime != 0)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.extensionKeepTime);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.startExpansionTime = 0;
			this.extensionKeepTime = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// ID
					this.ID = reader.ReadInt32();
					break;

					// Tag 16 is field 2 as a varint (2 << 3 | 0), and tag 24 is field 3.
					case 16:
					// startExpansionTime
					this.startExpansionTime = reader.ReadInt64();
					break;

					case 24:
					// extensionKeepTime
					this.extensionKeepTime = reader.ReadInt64();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.ID = 0;
			this.startExpansionTime = 0;
			this.extensionKeepTime = 0;
		}
	}
}
