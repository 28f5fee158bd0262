/*
 * Request with one int32 clientTS that names C2MapHeartBeatAck as its reply type. It shares the
 * game heartbeat request's wire layout: clientTS is field 1 (tag 8) and is written only when
 * non-zero. Decode resets it to 0 before reading and skips unknown tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("C2MapHeartBeatAck")]
    public sealed class C2MapHeartBeatReq : IRequest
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
