/*
 * Carries one error code as the reply to the repeated-throne-unit removal request. The code
 * travels as field 1004 and is zero when it is absent or after Reset runs.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class RemoveRepeatedThroneUnitAck : IResponse
	{
		public int errCode { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
		}
	}
}
