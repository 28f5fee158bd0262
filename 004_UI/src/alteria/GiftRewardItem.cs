/*
 * Converts a config id and two flags through the protobuf wire format, and serves as the map value
 * inside GiftGrowthFoundExtraInfo. Encode writes the id as varint field 1, and each flag as varint
 * field 2 or 3 only when it is true. Decode resets all three and fills in whichever fields appear.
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
	public sealed partial class GiftRewardItem : GARBEZO.Google.Protobuf.IMessage
	{
		public int cfgID
		{
			get; set;
		}

		public bool finished
		{
			get; set;
		}

		public bool received
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.cfgID != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.cfgID);
			}
			if(this.finished != false)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.finished);
			}
			if(this.received != false)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.received);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.cfgID = 0;
			this.finished = false;
			this.received = false;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// cfgID
					this.cfgID = reader.ReadInt32();
					break;

					// Tag 16 is field 2 as a varint, and ReadBool reads the value that WriteBool
					// wrote in Encode. Tag 24 is field 3.
					case 16:
					// finished
					this.finished = reader.ReadBool();
					break;

					case 24:
					// received
					this.received = reader.ReadBool();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			this.cfgID = 0;
			this.finished = false;
			this.received = false;
		}
	}
}
