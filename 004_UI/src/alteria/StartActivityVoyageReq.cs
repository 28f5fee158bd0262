/*
 * Starts a voyage with an item, the activity, a count and a step, and the attribute pairs it with
 * StartActivityVoyageAck. Unlike the other requests here, itemId is field 1 (tag 8) and activityId
 * is field 2 (tag 16), so the tag-to-field mapping must stay as written. Zero values are omitted.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType(nameof( StartActivityVoyageAck ))]
	public sealed class StartActivityVoyageReq : IRequest, IMessage
	{
		public int itemId{ get; set; }
		public long activityId{ get; set; }
		public int num{ get; set; }
		public int step{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( itemId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt32(itemId);
			}
			if( activityId != 0 )
			{
				writer.WriteTag(16);
				writer.WriteInt64(activityId);
			}
			if( num != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt32(num);
			}
			// step is sent only when it is non-zero. A step of zero cannot be told apart from an
			// unset step.
			if( step != 0 )
			{
				writer.WriteTag(32);
				writer.WriteInt32(step);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			itemId = 0;
			activityId = 0;
			num = 0;
			step = 0;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						itemId = reader.ReadInt32();
						break;
					case 16:
						activityId = reader.ReadInt64();
						break;
					case 24:
						num = reader.ReadInt32();
						break;
					case 32:
						step = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			itemId = 0;
			activityId = 0;
			num = 0;
			step = 0;
		}
	}
}
