/*
 * Request giving an activity id, a free flag, a wheel config id and a count, paired by
 * ResponseType with StartLuckyWheelAck and encoded as optional protobuf varints.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("StartLuckyWheelAck")]
	public sealed class StartLuckyWheelReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public bool isFree
		{
			get; set;
		}
		public int luckyWheelCfgID
		{
			get; set;
		}
		public int count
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
			// isFree is field 3 (3 << 3 = 24), so the tags here run 8, 24, 32, 40 with no tag 16.
			// The writer and the reader must use the same numbers.
			if (isFree)
			{
				writer.WriteTag(24);
				writer.WriteBool(isFree);
			}
			if (luckyWheelCfgID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(luckyWheelCfgID);
			}
			if (count != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(count);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			isFree = false;
			luckyWheelCfgID = 0;
			count = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 24u:
					isFree = reader.ReadBool();
					break;
				case 32u:
					luckyWheelCfgID = reader.ReadInt32();
					break;
				case 40u:
					count = reader.ReadInt32();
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
			isFree = false;
			luckyWheelCfgID = 0;
			count = 0;
		}
	}
}
