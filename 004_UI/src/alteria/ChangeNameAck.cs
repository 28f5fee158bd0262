/*
 * Reply with an error code and a string name. Encode writes errCode at tag 8032 and name at tag 10
 * (field 1, length-delimited), each only when it is non-zero or non-empty. Decode resets name to
 * "" rather than null and fills both fields from the stream.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ChangeNameAck : IResponse
    {
        public int errCode { get; set; }
        public string name { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
            // IsNullOrEmpty covers a name set to null as well as "", so neither is written and
            // both decode back as "".
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(10); writer.WriteString(name);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            name = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10:
                    {
                        name = reader.ReadString();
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
            name = "";
        }
    }
}
