/*
 * Holds an exchange request naming the activity, sub-item, count, activity type and a discount
 * item, and serializes it as protobuf. The ResponseType attribute names ActivityExchangeAck as its
 * reply. Fields equal to zero are not written, and Decode treats missing ones as zero, so a zero
 * value and an absent field cannot be told apart.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("ActivityExchangeAck")]
	public sealed class ActivityExchangeReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public int subItemId
		{
			get; set;
		}
		public int num
		{
			get; set;
		}
		public int actvType
		{
			get; set;
		}
		public long discountItemId
		{
			get; set;
		}
		/// <summary>
		/// Each tag is the field number shifted left by three plus wire type 0. For example,
		/// discountItemId is field 5, and 5 &lt;&lt; 3 = 40.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (subItemId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(subItemId);
			}
			if (num != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(num);
			}
			if (actvType != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(actvType);
			}
			if (discountItemId != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(discountItemId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			subItemId = 0;
			num = 0;
			actvType = 0;
			discountItemId = 0L;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					subItemId = reader.ReadInt32();
					break;
				case 24u:
					num = reader.ReadInt32();
					break;
				case 32u:
					actvType = reader.ReadInt32();
					break;
				case 40u:
					discountItemId = reader.ReadInt64();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			activityId = 0L;
			subItemId = 0;
			num = 0;
			actvType = 0;
			discountItemId = 0L;
		}
	}
}
