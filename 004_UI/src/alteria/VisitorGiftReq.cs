/*
 * Request carrying the id of the visited player, tied by its ResponseType attribute to
 * VisitorGiftAck. The id is a 64-bit varint in field 1 (tag 8), handled in Decode's default branch
 * and left out of the output when zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("VisitorGiftAck")]
	public sealed class VisitorGiftReq : IRequest, IMessage
	{
		public long visitedPlayerID {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (visitedPlayerID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(visitedPlayerID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			visitedPlayerID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				default: {
					if (tag == 8)
					{
						visitedPlayerID = reader.ReadInt64();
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
			visitedPlayerID = 0;
		}
	}
}
