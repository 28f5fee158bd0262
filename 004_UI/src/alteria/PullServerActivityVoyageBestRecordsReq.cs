/*
 * Asks for an activity's best-record list by activity id, and the attribute pairs it with
 * PullServerActivityVoyageBestRecordsAck. Only field 1 is read, and every other tag is skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// 玩法排行通用协议
	[ResponseType(nameof( PullServerActivityVoyageBestRecordsAck ))]
	public sealed class PullServerActivityVoyageBestRecordsReq : IRequest, IMessage
	{
		public long activityId{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				if( tag == 8 )
				{
					activityId = reader.ReadInt64();
				}
				else
				{
					reader.SkipLastField();
				}
			}
		}
		public void Reset()
		{
			activityId = 0;
		}
	}
}
