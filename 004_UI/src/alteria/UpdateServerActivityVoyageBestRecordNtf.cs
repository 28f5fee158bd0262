/*
 * Pushes one updated best record for an activity. The record is a nested message at field 2 (tag
 * 18) and is written only when it is non-null. When tag 18 is absent, Decode leaves record as
 * null.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// 通用更新排行
	public sealed class UpdateServerActivityVoyageBestRecordNtf : IMessage
	{
		public long activityId{ get; set; }
		public ServerActivityVoyageBestRecordItem record{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if( record != null )
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if( record != null )
				{
					record.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			record = null;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 18:
						// A new record is created as soon as tag 18 is seen, so an empty nested
						// block still yields a non-null record with default values.
						record = new ServerActivityVoyageBestRecordItem();
						if( reader.ReadMessageStart() )
						{
							record.Decode(reader);
							reader.ReadMessageEnd(false);
						}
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
			record = null;
		}
	}
}
