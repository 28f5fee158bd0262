/*
 * Carries a single int64 plunder time as field 1. Encode omits it when zero, and Decode and Reset
 * return it to zero, so an absent field and a zero time cannot be told apart.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateExpdCrowdMonsterInfoNtf : IMessage
	{
		public long crowdPlunderTime { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.crowdPlunderTime != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.crowdPlunderTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			crowdPlunderTime = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						crowdPlunderTime = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			crowdPlunderTime = 0L;
		}
	}
}
