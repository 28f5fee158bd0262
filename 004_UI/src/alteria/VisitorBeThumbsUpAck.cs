/*
 * Reply carrying only an error code at field 1004 (tag 8032), written only when nonzero. Decode
 * reads that tag in its default branch and skips all others, so an empty stream yields errCode 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class VisitorBeThumbsUpAck : IResponse, IMessage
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
