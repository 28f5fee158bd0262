/*
 * Wraps one nested monument unit info message as field 1. Encode writes nothing when it is null,
 * and Decode sets it to null before reading.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateExpdMonumentUnitInfoNtf : IMessage
	{
		public ExpdMonumentUnitInfo info { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (null != info)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (null != info)
                {
                    info.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			info = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						// The info is allocated before ReadMessageStart, so a tag 10 always yields
						// a non-null info even if its body is not read.
						info = new ExpdMonumentUnitInfo();
						if (reader.ReadMessageStart())
						{
							info.Decode(reader);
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
			info = null;
		}
	}
}
