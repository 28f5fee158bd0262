/*
 * Holds a sub-item id, a 64-bit progress count and a finished flag, encoded as protobuf varint
 * fields 1, 2 and 3 (tags 8, 16 and 24). Zero and false values are left out on write and restored
 * by the resets at the start of Decode.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ActivitySubProgressItem : IMessage
	{
		public int subId {get; set;}

		public long progress {get; set;}

		public bool finished {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (subId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(subId);
			}
			if (progress != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(progress);
			}
			if (finished)
			{
				writer.WriteTag(24);
				writer.WriteBool(finished);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			subId = 0;
			progress = 0;
			finished = false;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					subId = reader.ReadInt32();
					break;
				}
				case 16: {
					progress = reader.ReadInt64();
					break;
				}
				case 24: {
					finished = reader.ReadBool();
					break;
				}
				default: {
					// Unknown tags are skipped, so a stream carrying extra fields still decodes.
					reader.SkipLastField();
					break;
				}
				}
			}
		}

		public void Reset()
		{
			subId = 0;
			progress = 0;
			finished = false;
		}
	}
}
