/*
 * Reports a successful monster kill with a level as field 1 and a crowd flag as field 2.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateKillExpdMonsterSuccessNtf : IMessage
	{
		public int level { get; set; }
		public bool isCrowd { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.level != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.level);
			}
			// A false flag is never written, so the receiver relies on Decode's reset to false.
			// Only true reaches the wire, as tag 16.
			if (this.isCrowd != false)
			{
				writer.WriteTag(16);
				writer.WriteBool(this.isCrowd);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			level = 0;
            isCrowd = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						level = reader.ReadInt32();
						break;
					case 16:
						isCrowd = reader.ReadBool();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			level = 0;
            isCrowd = false;
		}
	}
}
