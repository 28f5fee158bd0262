/*
 * Notification with a stage id and a 64-bit progress value, sent as varint fields 1 and 2 (tags 8
 * and 16). Encode leaves out zero values, and Decode resets both to 0 first, so a missing field
 * reads as zero instead of keeping an earlier value.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class UpdateWorldTrendUnionProgressNtf : IMessage
	{
		public int stageID {get; set;}

		public long progress {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (stageID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(stageID);
			}
			if (progress != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(progress);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			stageID = 0;
			progress = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					stageID = reader.ReadInt32();
					break;
				}
				case 16: {
					progress = reader.ReadInt64();
					break;
				}
				default: {
					reader.SkipLastField();
					break;
				}
				}
			}
		}

		public void Reset()
		{
			stageID = 0;
			progress = 0;
		}
	}
}
