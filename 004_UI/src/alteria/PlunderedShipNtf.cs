/*
 * Reports a plundered ship using five int64 values: activity, troop, player, time and mail id.
 * These are fields 1 to 5, with tags 8 to 40 in steps of 8. Each zero value is omitted and comes
 * back as zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class PlunderedShipNtf : IMessage
	{
		public long activityId{ get; set; }
		public long troopId{ get; set; }
		public long playerId{ get; set; }
		public long time{ get; set; }
		public long mailId{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if( troopId != 0 )
			{
				writer.WriteTag(16);
				writer.WriteInt64(troopId);
			}
			if( playerId != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt64(playerId);
			}
			// time is an int64 like the ids, and a zero time is not sent at all.
			if( time != 0 )
			{
				writer.WriteTag(32);
				writer.WriteInt64(time);
			}
			if( mailId != 0 )
			{
				writer.WriteTag(40);
				writer.WriteInt64(mailId);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			troopId = 0;
			playerId = 0;
			time = 0;
			mailId = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 16:
						troopId = reader.ReadInt64();
						break;
					case 24:
						playerId = reader.ReadInt64();
						break;
					case 32:
						time = reader.ReadInt64();
						break;
					case 40:
						mailId = reader.ReadInt64();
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
			troopId = 0;
			playerId = 0;
			time = 0;
			mailId = 0;
		}
	}
}
