/*
 * Carries six integer values, an identifier, a config id, a position and a size, across the
 * protobuf wire format. Encode writes fields 1 to 6 as varints in order and skips any that are
 * zero, so an object whose values are all zero encodes to nothing. Decode first sets every
 * property to zero so that absent fields read back as zero, then handles each tag in turn. Reset
 * does the same zeroing without reading a stream.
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
	public sealed partial class FloorSkinData : GARBEZO.Google.Protobuf.IMessage
	{
		public int ID
		{
			get; set;
		}

		public int cfgID
		{
			get; set;
		}

		public int x
		{
			get; set;
		}

		public int y
		{
			get; set;
		}

		public int width
		{
			get; set;
		}

		public int height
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
			if(this.cfgID != 0)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.cfgID);
			}
			if(this.x != 0)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.x);
			}
			if(this.y != 0)
			{
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.y);
			}
			if(this.width != 0)
			{
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.width);
			}
			if(this.height != 0)
			{
				writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.height);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.cfgID = 0;
			this.x = 0;
			this.y = 0;
			this.width = 0;
			this.height = 0;
			uint tag;
			// ReadTag returns 0 at the end of input, which ends the loop. If a tag appears twice,
			// the later value overwrites the earlier one.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// ID
					this.ID = reader.ReadInt32();
					break;

					case 16:
					// cfgID
					this.cfgID = reader.ReadInt32();
					break;

					case 24:
					// x
					this.x = reader.ReadInt32();
					break;

					case 32:
					// y
					this.y = reader.ReadInt32();
					break;

					// Tag 40 is field 5 as a varint (5 << 3 = 40), which matches WriteTag(5,
					// Varint) in Encode.
					case 40:
					// width
					this.width = reader.ReadInt32();
					break;

					case 48:
					// height
					this.height = reader.ReadInt32();
					break;

					default:
					// A field with a tag this switch does not recognise is skipped, and decoding
					// carries on.
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.ID = 0;
			this.cfgID = 0;
			this.x = 0;
			this.y = 0;
			this.width = 0;
			this.height = 0;
		}
	}
}
