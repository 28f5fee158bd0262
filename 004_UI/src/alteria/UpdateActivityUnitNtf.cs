/*
 * Uses the same wire layout as the activity creation notification: the activity config id is field
 * 1 and the nested player info is field 2. Zero and null values are omitted, and Decode resets
 * both fields before reading.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateActivityUnitNtf : IMessage
	{
		public int activityCfgId { get; set; }
		public ActivityTopPlayerInfo activityTopInfo { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.activityCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.activityCfgId);
			}
			if (null != activityTopInfo)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (null != activityTopInfo)
                {
                    activityTopInfo.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityCfgId = 0;
            activityTopInfo = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						activityCfgId = reader.ReadInt32();
						break;
					case 18:
						// A fresh ActivityTopPlayerInfo replaces any earlier one, so if tag 18
						// repeats, only the last occurrence is kept.
						activityTopInfo = new ActivityTopPlayerInfo();
						if (reader.ReadMessageStart())
						{
							activityTopInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			activityCfgId = 0;
            activityTopInfo = null;
		}
	}
}
