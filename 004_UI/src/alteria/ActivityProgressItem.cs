/*
 * Holds one progress entry's id and its finished and received flags, and converts them to and from
 * protobuf wire form as varint fields 1 to 3 (tags 8, 16 and 24). Encode writes only fields that
 * are not 0 or false.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ActivityProgressItem : IMessage
	{
		public int progressId {get; set;}

		public bool finished {get; set;}

		public bool received {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (progressId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(progressId);
			}
			if (finished)
			{
				writer.WriteTag(16);
				writer.WriteBool(finished);
			}
			if (received)
			{
				writer.WriteTag(24);
				writer.WriteBool(received);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			// Resetting before the loop means a field missing from the new input reads as 0 or
			// false instead of keeping the value from an earlier Decode.
			progressId = 0;
			finished = false;
			received = false;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					progressId = reader.ReadInt32();
					break;
				}
				case 16: {
					finished = reader.ReadBool();
					break;
				}
				case 24: {
					received = reader.ReadBool();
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
			progressId = 0;
			finished = false;
			received = false;
		}
	}
}
