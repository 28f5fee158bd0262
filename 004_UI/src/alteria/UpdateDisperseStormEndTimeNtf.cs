/*
 * Notifies a union's storm end time as two int64 fields: the union id is field 1 and the end time
 * is field 2. Either is omitted when zero, and Decode zeroes both before reading, so an absent
 * field reads back as 0.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateDisperseStormEndTimeNtf : IMessage
	{
		public long unionID { get; set; }
		public long endTime { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.unionID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.unionID);
			}
			if (this.endTime != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.endTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			unionID = 0L;
            endTime = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						unionID = reader.ReadInt64();
						break;
					case 16:
						endTime = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			unionID = 0L;
            endTime = 0L;
		}
	}
}
