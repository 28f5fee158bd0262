/*
 * Reply with an error code and a 64-bit record id. The record id is field 1 (tag 8) and the error
 * code is field 1004 (tag 8032). The error code is caught in Decode's default branch because it
 * has no case label, and any other tag is skipped.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class VisitedRewardReceiveAck : IResponse, IMessage
	{
		public int errCode {get; set;}

		public long recordID {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (recordID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(recordID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			recordID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					recordID = reader.ReadInt64();
					break;
				}
				default: {
					if (tag == 8032)
					{
						errCode = reader.ReadInt32();
					}
					else 
					{
						reader.SkipLastField();
					}
					break;
				}
				}
			}
		}

		public void Reset()
		{
			errCode = 0;
			recordID = 0;
		}
	}
}
