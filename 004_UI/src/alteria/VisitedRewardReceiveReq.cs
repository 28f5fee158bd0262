/*
 * Request carrying one 64-bit record id, tied by its ResponseType attribute to
 * VisitedRewardReceiveAck. The id is varint field 1 (tag 8), checked inside Decode's default
 * branch, and left out of the output when zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("VisitedRewardReceiveAck")]
	public sealed class VisitedRewardReceiveReq : IRequest, IMessage
	{
		public long recordID {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (recordID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(recordID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			recordID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				default: {
					if (tag == 8)
					{
						recordID = reader.ReadInt64();
					}
					else 
					{
						reader.SkipLastField();
					}
					break;
				}
				}
			}
		}

		public void Reset()
		{
			recordID = 0;
		}
	}
}
