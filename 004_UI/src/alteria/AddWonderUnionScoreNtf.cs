/*
 * Sends a score increase for a union to another server, along with the player it came from. All
 * three fields are int64, so large score deltas fit, and each zero field is omitted.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// 因为跨服数据不走Redis同步，需要发送远程推送在指定服加其他服征程的增加的分数
	public sealed class AddWonderUnionScoreNtf : IMessage
	{
		public long unionID{ get; set; }
		public long addScore{ get; set; }
		public long playerID{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( unionID != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(unionID);
			}
			if( addScore != 0 )
			{
				// addScore is a signed int64, so a negative delta would also encode. A zero delta
				// is never written.
				writer.WriteTag(16);
				writer.WriteInt64(addScore);
			}
			if( playerID != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt64(playerID);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			unionID = 0;
			addScore = 0;
			playerID = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						unionID = reader.ReadInt64();
						break;
					case 16:
						addScore = reader.ReadInt64();
						break;
					case 24:
						playerID = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			unionID = 0;
			addScore = 0;
			playerID = 0;
		}
	}
}
