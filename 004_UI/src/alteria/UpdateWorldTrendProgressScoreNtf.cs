/*
 * Notification carrying a stage id, a 64-bit progress score, a sea area and a finished value, with
 * no error code and no ResponseType link. The fields use varint tags 8, 16, 24 and 32 (fields 1 to
 * 4) and are skipped on write when zero.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class UpdateWorldTrendProgressScoreNtf : IMessage
	{
		public int stageID {get; set;}

		public long progressScore {get; set;}

		public SeaAreaFlag seaArea {get; set;}

		/// <summary>
		/// This is an int rather than a bool, so values other than 0 and 1 pass through encode and
		/// decode unchanged.
		/// </summary>
		public int finished {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (stageID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(stageID);
			}
			if (progressScore != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(progressScore);
			}
			if ((int)seaArea != 0)
			{
				writer.WriteTag(24);
				writer.WriteEnum((int)seaArea);
			}
			if (finished != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(finished);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			stageID = 0;
			progressScore = 0;
			seaArea = SeaAreaFlag.None;
			finished = 0;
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
					progressScore = reader.ReadInt64();
					break;
				}
				case 24: {
					seaArea = (SeaAreaFlag)reader.ReadEnum();
					break;
				}
				case 32: {
					finished = reader.ReadInt32();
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
			progressScore = 0;
			seaArea = SeaAreaFlag.None;
			finished = 0;
		}
	}
}
