/*
 * Request with a stage id, a player id and a union id, tied by its ResponseType attribute to
 * ReceiveWorldTrendRewardAck. They map to varint fields 1, 2 and 3 (tags 8, 16 and 24). The stage
 * id is 32-bit while both other ids are 64-bit, and any value that is zero is left out of the
 * output.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	[ResponseType("ReceiveWorldTrendRewardAck")]
	public sealed class ReceiveWorldTrendRewardReq : IRequest, IMessage
	{
		public int stageID {get; set;}

		public long playerID {get; set;}

		public long unionID {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (stageID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(stageID);
			}
			if (playerID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(playerID);
			}
			if (unionID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(unionID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			stageID = 0;
			playerID = 0;
			unionID = 0;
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
					playerID = reader.ReadInt64();
					break;
				}
				case 24: {
					unionID = reader.ReadInt64();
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
			playerID = 0;
			unionID = 0;
		}
	}
}
