/*
 * Reply holding an error code, a 32-bit clientTS and a 64-bit serverTS. Encode writes the non-zero
 * fields with tags 8032, 8 and 16. Decode resets all three, fills them from matching tags in any
 * order, and skips unknown tags until ReadTag returns 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class C2GameHeartBeatAck : IResponse
    {
        public int errCode { get; set; }
        public int clientTS { get; set; }
        public long serverTS { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
            if (clientTS != 0)
            {
                // clientTS is int32 here while serverTS is int64, so the two fields do not cover
                // the same range of values.
                writer.WriteTag(8); writer.WriteInt32(clientTS);
            }
            if (serverTS != 0L)
            {
                writer.WriteTag(16); writer.WriteInt64(serverTS);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Because of this reset, a field absent from the stream reads back as 0, the same
            // value Encode leaves out.
            errCode = 0;
            clientTS = 0;
            serverTS = 0L;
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
                    case 16:
                    {
                        serverTS = reader.ReadInt64();
                        break;
                    }
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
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
            errCode = 0;
            clientTS = 0;
            serverTS = 0L;
        }
    }
}
