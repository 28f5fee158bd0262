/*
 * Request for activity wonder info, with ids for the activity, union and unit, a sea area, and two
 * flags, paired by ResponseType with GetActivityWonderInfoAck. Encode writes fields 1 to 6 in
 * order, each only when it differs from its default. Decode resets every property, including
 * seaArea to SeaAreaFlag.None, before reading.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("GetActivityWonderInfoAck")]
	public sealed class GetActivityWonderInfoReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public bool skipCheckActivity
		{
			get; set;
		}
		public long unionId
		{
			get; set;
		}
		public long unitId
		{
			get; set;
		}
		public SeaAreaFlag seaArea
		{
			get; set;
		}
		public bool isMap
		{
			get; set;
		}
		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			// Booleans are written only when true, so false is sent as an absent field and read
			// back as the reset value.
			if (skipCheckActivity)
			{
				writer.WriteTag(16);
				writer.WriteBool(skipCheckActivity);
			}
			if (unionId != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(unionId);
			}
			if (unitId != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(unitId);
			}
			// The enum is compared and written through its int value. Decode casts the read int
			// straight back, so a number with no named SeaAreaFlag member is kept as is.
			if ((int)seaArea != 0)
			{
				writer.WriteTag(40);
				writer.WriteEnum((int)seaArea);
			}
			if (isMap)
			{
				writer.WriteTag(48);
				writer.WriteBool(isMap);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			skipCheckActivity = false;
			unionId = 0L;
			unitId = 0L;
			seaArea = SeaAreaFlag.None;
			isMap = false;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					skipCheckActivity = reader.ReadBool();
					break;
				case 24u:
					unionId = reader.ReadInt64();
					break;
				case 32u:
					unitId = reader.ReadInt64();
					break;
				case 40u:
					seaArea = (SeaAreaFlag)reader.ReadEnum();
					break;
				case 48u:
					isMap = reader.ReadBool();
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
			skipCheckActivity = false;
			unionId = 0L;
			unitId = 0L;
			seaArea = SeaAreaFlag.None;
			isMap = false;
		}
	}
}
