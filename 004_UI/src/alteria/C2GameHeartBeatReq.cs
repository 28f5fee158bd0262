/*
 * Request carrying a single int32 clientTS; its ResponseType attribute names C2GameHeartBeatAck as
 * the reply. Encode writes clientTS as field 1 (tag 8) only when it is non-zero, so a zero value
 * yields an empty message. Decode resets it to 0 and skips any other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("C2GameHeartBeatAck")]
    public sealed class C2GameHeartBeatReq : IRequest
    {
        public int clientTS { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (clientTS != 0)
            {
                writer.WriteTag(8); writer.WriteInt32(clientTS);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            clientTS = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        clientTS = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
            clientTS = 0;
        }
    }
}
