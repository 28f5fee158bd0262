/*
 * Request naming a player, a union and a starting sea area, tied by its ResponseType attribute to
 * GetWorldTrendInfoAck. The sea area is sent as an enum varint in field 3 (tag 24) only when its
 * integer value is nonzero. On decode, the raw number is cast back to SeaAreaFlag as it is, and
 * Decode and Reset use SeaAreaFlag.None as the empty value.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	[ResponseType("GetWorldTrendInfoAck")]
	public sealed class GetWorldTrendInfoReq : IRequest, IMessage
	{
		public long playerID {get; set;}

		public long unionID {get; set;}

		public SeaAreaFlag originSeaArea {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (playerID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerID);
			}
			if (unionID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(unionID);
			}
			if ((int)originSeaArea != 0)
			{
				writer.WriteTag(24);
				writer.WriteEnum((int)originSeaArea);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			playerID = 0;
			unionID = 0;
			originSeaArea = SeaAreaFlag.None;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					playerID = reader.ReadInt64();
					break;
				}
				case 16: {
					unionID = reader.ReadInt64();
					break;
				}
				case 24: {
					originSeaArea = (SeaAreaFlag)reader.ReadEnum();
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
			playerID = 0;
			unionID = 0;
			originSeaArea = SeaAreaFlag.None;
		}
	}
}
