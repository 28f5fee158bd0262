/*
 * Converts two integer settings to and from the protobuf wire format. Encode writes each one as a
 * varint field only when it is non-zero. Decode sets both to zero first, then reads tags until the
 * stream ends, and Reset clears them to the same zero values.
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
	public sealed partial class BuyGiftPiggyExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public int piggyCfgId
		{
			get; set;
		}

		public int level
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.piggyCfgId != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.piggyCfgId);
			}
			if(this.level != 0)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.level);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.piggyCfgId = 0;
			this.level = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					// Tag 8 is field 1 with wire type 0 (1 << 3 | 0), and tag 16 below is field 2.
					case 8:
					// piggyCfgId
					this.piggyCfgId = reader.ReadInt32();
					break;

					case 16:
					// level
					this.level = reader.ReadInt32();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.piggyCfgId = 0;
			this.level = 0;
		}
	}
}
