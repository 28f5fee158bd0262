/*
 * Donates an item toward a task's score, and the attribute pairs it with
 * ActivityWonderScoreDonateAck. Tags 8, 16, 24 and 32 are fields 1 to 4, all varint. Any field
 * left at zero is omitted, so it reads back as zero after Decode.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType(nameof( ActivityWonderScoreDonateAck ))]
	public sealed class ActivityWonderScoreDonateReq : IRequest, IMessage
	{
		public long activityId{ get; set; }
		public int taskId{ get; set; }
		public int itemId{ get; set; }
		public int itemNum{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if( taskId != 0 )
			{
				writer.WriteTag(16);
				writer.WriteInt32(taskId);
			}
			if( itemId != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt32(itemId);
			}
			// itemNum is sent only when it is non-zero. A count of zero therefore looks the same
			// on the wire as an unset count.
			if( itemNum != 0 )
			{
				writer.WriteTag(32);
				writer.WriteInt32(itemNum);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			taskId = 0;
			itemId = 0;
			itemNum = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 16:
						taskId = reader.ReadInt32();
						break;
					case 24:
						itemId = reader.ReadInt32();
						break;
					case 32:
						itemNum = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			activityId = 0;
			taskId = 0;
			itemId = 0;
			itemNum = 0;
		}
	}
}
