/*
 * Pushes an activity's current task id list together with a score multiplier. The class is
 * notify-only and uses field numbers one lower than the random-task reply, which puts task ids at
 * field 2 (tag 18) and the multiplier at field 3 (tag 24).
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// 刷新活跃度
	public sealed class ActivityWonderScoreTaskUpdateNtf : IMessage
	{
		public long activityId{ get; set; }
		public List<int> taskIds{ get; private set; } = new List<int>();
		public int scoreMulti{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			// The packed id block is always written. An empty list still sends tag 18 followed by
			// an empty block.
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach( int item in taskIds )
			{
				writer.WriteInt32(item);
			}
			writer.WriteMessageEnd();
			if( scoreMulti != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt32(scoreMulti);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			taskIds.Clear();
			scoreMulti = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 18:
						if( reader.ReadMessageStart() )
						{
							// Reads int32 values until the block's limit, appending each one to
							// taskIds in order.
							while( !reader.ReachedLimit )
							{
								int item_2 = reader.ReadInt32();
								taskIds.Add(item_2);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					case 24:
						scoreMulti = reader.ReadInt32();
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
			taskIds.Clear();
			scoreMulti = 0;
		}
	}
}
