/*
 * Serializes a notification that holds only a union id as field 1. Encode omits the id when it is
 * zero, and Decode zeroes it before reading tags, matching Reset.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class RemoveDisperseStormEndTimeNtf : IMessage
	{
		public long unionID { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.unionID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.unionID);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			unionID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						unionID = reader.ReadInt64();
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
		}
	}
}
