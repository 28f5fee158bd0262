/*
 * Holds the reply to a random task request: an error code, an activity id, a list of task ids and
 * a score multiplier, which it writes to and reads from a protobuf-style coded stream. Encode
 * leaves out scalar fields that are zero. Decode first clears every field, the same way Reset
 * does, so a reused instance keeps no stale values. It then reads tags until the stream returns 0.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ActivityWonderRandomPlayerTaskAck : IResponse, IMessage
	{
		// 输出参数
		public int errCode{ get; set; }
		public long activityId{ get; set; }
		public List<int> taskIds{ get; private set; } = new List<int>();
		public int scoreMulti{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( errCode != 0 )
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			// Tag 26 is field 3 with length-delimited wire type. All task ids go into one packed
			// block, and that block is written even when the list is empty.
			writer.WriteTag(26);
			writer.WriteMessageStart();
			foreach( int item in taskIds )
			{
				writer.WriteInt32(item);
			}
			writer.WriteMessageEnd();
			if( scoreMulti != 0 )
			{
				writer.WriteTag(32);
				writer.WriteInt32(scoreMulti);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0;
			taskIds.Clear();
			scoreMulti = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 26:
						if( reader.ReadMessageStart() )
						{
							// Reads ints until the block's limit and appends them, so the ids keep
							// their wire order.
							while( !reader.ReachedLimit )
							{
								int item_2 = reader.ReadInt32();
								taskIds.Add(item_2);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					case 32:
						scoreMulti = reader.ReadInt32();
						break;
					default:
						// Unknown tags are skipped rather than rejected, so a message with extra
						// fields still decodes.
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			errCode = 0;
			activityId = 0;
			taskIds.Clear();
			scoreMulti = 0;
		}
	}
}
