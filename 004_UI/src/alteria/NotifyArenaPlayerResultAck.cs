/*
 * Reply holding only an error code at field 1004 (tag 8032 = 1004 × 8). Encode writes nothing when
 * errCode is 0, so a zero errCode yields an empty message. Decode resets errCode to 0 and skips
 * every other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class NotifyArenaPlayerResultAck : IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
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
        }
    }
}
