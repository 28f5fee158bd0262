/*
 * Holds a sub-item id with finished and received flags and converts them to and from protobuf wire
 * form. ActivityStageItem stores these as the values of its finishSubItems map. Fields equal to 0
 * or false are not written, and Decode resets all three before reading, so absent fields come back
 * as defaults.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ActivitySubItem : IMessage
	{
		public int subId {get; set;}

		public bool finished {get; set;}

		public bool received {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (subId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(subId);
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
			subId = 0;
			finished = false;
			received = false;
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
			subId = 0;
			finished = false;
			received = false;
		}
	}
}
