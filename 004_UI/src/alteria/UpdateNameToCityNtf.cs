/*
 * Notification carrying one string name under tag 10, which is field 1 with length-delimited wire
 * type. Encode skips a null or empty name. Decode starts from "", so the property is never left
 * null after decoding; other tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateNameToCityNtf : IMessage
    {
        public string name { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(10); writer.WriteString(name);
            }
        }

        public void Decode(CodedInputStream reader)
        {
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
                    default:
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
            name = "";
        }
    }
}
