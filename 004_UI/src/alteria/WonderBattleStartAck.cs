/*
 * Replies to a wonder battle start with an error code (field 1004) and the activity id (field 1).
 * The switch matches on the tag value, so the order of the cases has no effect, and an unknown tag
 * is skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class WonderBattleStartAck : IResponse, IMessage
	{
		public int errCode{ get; set; }
		public long activityID{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( errCode != 0 )
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if( activityID != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityID);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityID = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						activityID = reader.ReadInt64();
						break;
					case 8032:
						errCode = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			errCode = 0;
			activityID = 0;
		}
	}
}
