/*
 * Converts an activity notification between its fields and a protobuf-style stream. Encode writes
 * only non-default fields, Decode clears every field before reading tags, and Reset restores those
 * same defaults.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class CreateActivityUnitNtf : IMessage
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
				// Tag 18 is field 2 with the length-delimited wire type, and the nested message is
				// written between the start and end brackets.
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
						// The object is created before ReadMessageStart is checked, so a failed
						// start leaves an empty object instead of null.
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
