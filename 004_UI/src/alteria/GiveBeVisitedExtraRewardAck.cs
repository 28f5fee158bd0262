/*
 * Reply carrying only an error code, sent as field 1004 with varint wire type (tag 8032) and left
 * out when zero. Decode has no case labels, so its default branch reads tag 8032 and skips every
 * other field.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class GiveBeVisitedExtraRewardAck : IResponse, IMessage
	{
		public int errCode {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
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
		}
	}
}
