/*
 * Request naming an activity and a count, paired by ResponseType with StartActivityCraftingAck and
 * encoded as protobuf fields 1 and 2.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("StartActivityCraftingAck")]
	public sealed class StartActivityCraftingReq : IRequest, IMessage
	{
		public long activityId
		{
			get; set;
		}
		public int num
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
			if (num != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(num);
			}
		}

		/// <summary>
		/// Both properties are reset before the loop, so Decode on a reused instance does not keep
		/// a value the new input leaves out.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			num = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					num = reader.ReadInt32();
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
			num = 0;
		}
	}
}
