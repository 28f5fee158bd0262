/*
 * Same field layout as the game heartbeat reply: errCode at field 1004 (tag 8032), clientTS as
 * int32 field 1 and serverTS as int64 field 2. Encode leaves out zero values. Decode zeroes all
 * three, then reads tags in any order until ReadTag returns 0, skipping any it does not know.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class C2MapHeartBeatAck : IResponse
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
                writer.WriteTag(8); writer.WriteInt32(clientTS);
            }
            if (serverTS != 0L)
            {
                writer.WriteTag(16); writer.WriteInt64(serverTS);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first lets one instance be decoded again without keeping values from an
            // earlier message when the new one lacks a field.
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
                    // If errCode appears more than once, the last value read wins, as with every
                    // scalar field here.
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
