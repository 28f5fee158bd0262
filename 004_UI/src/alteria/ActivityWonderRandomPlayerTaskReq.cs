/*
 * Asks for random tasks for one activity, and the attribute pairs it with
 * ActivityWonderRandomPlayerTaskAck. Only field 1 (tag 8) is read and any other field is skipped.
 * A zero activityId is not written, and it decodes back as zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType(nameof( ActivityWonderRandomPlayerTaskAck ))]
	public sealed class ActivityWonderRandomPlayerTaskReq : IRequest, IMessage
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
