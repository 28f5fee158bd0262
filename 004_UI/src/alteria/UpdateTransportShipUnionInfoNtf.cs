/*
 * Sends a player's id and union id to the escort activity. Both fields are int64 at fields 1 and
 * 2, a zero id is omitted, and it decodes back as zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// 推送玩家联盟信息给护送活动(拉取联盟不在线时使用)
	public sealed class UpdateTransportShipUnionInfoNtf : IMessage
	{
		// 玩家id
		public long playerId{ get; set; }
		// 玩家军团id
		public long unionId{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( playerId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerId);
			}
			if( unionId != 0 )
			{
				writer.WriteTag(16);
				writer.WriteInt64(unionId);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			playerId = 0;
			unionId = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						playerId = reader.ReadInt64();
						break;
					case 16:
						unionId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			playerId = 0;
			unionId = 0;
		}
	}
}
