/*
 * Groups six optional sub-messages and a building id into one protobuf message. Each sub-message
 * is written as a length-delimited field, numbered 1 to 6, only when it is not null. Its own
 * Encode call is bracketed by WriteMessageStart and WriteMessageEnd, and the building id is field
 * 7 as a varint. Decode sets every sub-message to null first, then creates a fresh instance for
 * each field it meets and decodes into it. A null property after Decode therefore means that field
 * was absent from the stream.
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
	public sealed partial class GiftExtraInfo : GARBEZO.Google.Protobuf.IMessage
	{
		public alteria.GiftWeeklyCardExtraInfo weeklyInfo
		{
			get; set;
		}

		public alteria.GiftGrowthFoundExtraInfo growthFoundInfo
		{
			get; set;
		}

		public alteria.GiftChainExtraInfo chainInfo
		{
			get; set;
		}

		/// <summary>
		/// The attribute gives this property the Client serialization target. Encode and Decode
		/// below handle it like the other sub-messages, as field 4.
		/// </summary>
		[MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.Client)]
		public alteria.ArkGiftTemplateInfo arkGiftTemplateInfo
		{
			get; set;
		}

		public alteria.GiftRecommendExtraInfo recommendInfo
		{
			get; set;
		}

		public alteria.GiftTaskExtraInfo taskInfo
		{
			get; set;
		}

		public int buildingId
		{
			get; set;
		}


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// A null sub-message is left out entirely, so after a round trip it is still null.
			if(this.weeklyInfo != null)
			{
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.weeklyInfo != null)
					this.weeklyInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(this.growthFoundInfo != null)
			{
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.growthFoundInfo != null)
					this.growthFoundInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(this.chainInfo != null)
			{
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.chainInfo != null)
					this.chainInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(this.arkGiftTemplateInfo != null)
			{
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.arkGiftTemplateInfo != null)
					this.arkGiftTemplateInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(this.recommendInfo != null)
			{
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.recommendInfo != null)
					this.recommendInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(this.taskInfo != null)
			{
				writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (this.taskInfo != null)
					this.taskInfo.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(this.buildingId != 0)
			{
				writer.WriteTag(7, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.buildingId);
			}
		}

		/// <summary>
		/// If a sub-message field repeats in the stream, the new instance replaces the earlier one
		/// rather than merging with it, because each tag creates a new object.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.weeklyInfo = null;
			this.growthFoundInfo = null;
			this.chainInfo = null;
			this.arkGiftTemplateInfo = null;
			this.recommendInfo = null;
			this.taskInfo = null;
			this.buildingId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					// Tag 10 is field 1 with wire type 2 (1 << 3 | 2). The object is created
					// before ReadMessageStart, so it is not null even when that call returns
					// false.
					case 10:
					// weeklyInfo
					this.weeklyInfo = new alteria.GiftWeeklyCardExtraInfo();
					if(reader.ReadMessageStart())
					{
						this.weeklyInfo.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;

					case 18:
					// growthFoundInfo
					this.growthFoundInfo = new alteria.GiftGrowthFoundExtraInfo();
					if(reader.ReadMessageStart())
					{
						this.growthFoundInfo.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;

					case 26:
					// chainInfo
					this.chainInfo = new alteria.GiftChainExtraInfo();
					if(reader.ReadMessageStart())
					{
						this.chainInfo.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;

					// Tag 34 is field 4 (4 << 3 | 2).
					case 34:
					// arkGiftTemplateInfo
					this.arkGiftTemplateInfo = new alteria.ArkGiftTemplateInfo();
					if(reader.ReadMessageStart())
					{
						this.arkGiftTemplateInfo.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;

					case 42:
					// recommendInfo
					this.recommendInfo = new alteria.GiftRecommendExtraInfo();
					if(reader.ReadMessageStart())
					{
						this.recommendInfo.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;

					case 50:
					// taskInfo
					this.taskInfo = new alteria.GiftTaskExtraInfo();
					if(reader.ReadMessageStart())
					{
						this.taskInfo.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;

					// Tag 56 is field 7 as a varint (7 << 3 | 0).
					case 56:
					// buildingId
					this.buildingId = reader.ReadInt32();
					break;

					default:
					reader.SkipLastField();
					break;
				}
			}
		}

		/// <summary>
		/// Reset drops the references to the sub-messages instead of resetting those objects, so
		/// any object a caller still holds keeps its values.
		/// </summary>
		public void Reset()
		{
			this.weeklyInfo = null;
			this.growthFoundInfo = null;
			this.chainInfo = null;
			this.arkGiftTemplateInfo = null;
			this.recommendInfo = null;
			this.taskInfo = null;
			this.buildingId = 0;
		}
	}
}
