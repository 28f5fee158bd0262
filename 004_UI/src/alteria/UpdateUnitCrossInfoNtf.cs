/*
 * Wraps a single nested cross unit info message as field 1, which is written only when it is
 * non-null.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateUnitCrossInfoNtf : IMessage
	{
		public CrossUnitInfo crossInfo { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (null != crossInfo)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (null != crossInfo)
                {
                    crossInfo.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			crossInfo = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						// The object is allocated before the start bracket is read, so the
						// property is non-null whenever tag 10 appears. A repeated tag 10 replaces
						// the earlier object.
						crossInfo = new CrossUnitInfo();
						if (reader.ReadMessageStart())
						{
							crossInfo.Decode(reader);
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
			crossInfo = null;
		}
	}
}
