/*
 * Notifies the defender occupying a monument, with the union id as field 1 and the start time as
 * field 2, both int64.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateMonumentOccupyInfoNtf : IMessage
	{
		public long defendUnionID { get; set; }
		public long defendStarTime { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.defendUnionID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.defendUnionID);
			}
			if (this.defendStarTime != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.defendStarTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Both fields are zeroed first, so a message that omits one of them, as Encode does
			// for zero values, reads back as 0 rather than as a stale value.
			defendUnionID = 0L;
            defendStarTime = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						defendUnionID = reader.ReadInt64();
						break;
					case 16:
						defendStarTime = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			defendUnionID = 0L;
            defendStarTime = 0L;
		}
	}
}
