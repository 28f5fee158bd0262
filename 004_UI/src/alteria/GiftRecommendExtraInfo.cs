/*
 * Converts a config id, a flag and an optional GiftRecommendShowInfo through the protobuf wire
 * format. Encode skips each field when it is at its default (0, false or null) and writes showInfo
 * as a nested field-3 message. Decode resets all three before reading and creates a new showInfo
 * only when tag 26 appears.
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
	public sealed partial class GiftRecommendExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public int cfgId
		{
			get; set;
		}

		public bool receivedFreeReward
		{
			get; set;
		}

		public alteria.GiftRecommendShowInfo showInfo
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if(this.cfgId != 0)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.cfgId);
			}
			if(this.receivedFreeReward != false)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.receivedFreeReward);
			}
			if(this.showInfo != null)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.showInfo != null)
					this.showInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.cfgId = 0;
			this.receivedFreeReward = false;
			// Setting showInfo to null first means that a stream without field 3 leaves it null,
			// instead of keeping an object from an earlier decode.
			this.showInfo = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					// cfgId
					this.cfgId = reader.ReadInt32();
					break;

					case 16:
					// receivedFreeReward
					this.receivedFreeReward = reader.ReadBool();
					break;

					// Tag 26 is field 3 with wire type 2 (3 << 3 | 2).
					case 26:
					// showInfo
					this.showInfo = new alteria.GiftRecommendShowInfo();
					if(reader.ReadMessageStart())
					{
						this.showInfo.Decode(reader);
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
			this.cfgId = 0;
			this.receivedFreeReward = false;
			this.showInfo = null;
		}
	}
}
