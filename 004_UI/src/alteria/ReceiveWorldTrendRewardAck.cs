/*
 * Reply with an error code and a stage id. The stage id is field 1 (tag 8) and the error code is
 * field 1004 (tag 8032). Tag 8032 has no case label, so Decode's default branch reads it there and
 * skips any other unknown tag.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class ReceiveWorldTrendRewardAck : IResponse, IMessage
	{
		public int errCode {get; set;}

		public int stageID {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (stageID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(stageID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			stageID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					stageID = reader.ReadInt32();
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
			stageID = 0;
		}
	}
}
