/*
 * Notifies a tower's upgrade start time and level as fields 1 and 2. Encode drops either one when
 * it is zero, and Decode and Reset both zero them, so a level of 0 is never sent explicitly.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateTowerLevelNtf : IMessage
	{
		public long upgradeStartTime { get; set; }
		public int level { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.upgradeStartTime != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.upgradeStartTime);
			}
			if (this.level != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.level);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			upgradeStartTime = 0L;
            level = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						upgradeStartTime = reader.ReadInt64();
						break;
					case 16:
						level = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			upgradeStartTime = 0L;
            level = 0;
		}
	}
}
