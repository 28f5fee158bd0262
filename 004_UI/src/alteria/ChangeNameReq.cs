/*
 * Request carrying one string name, paired with ChangeNameAck. Encode writes it under tag 10 only
 * when it is neither null nor empty. Decode starts from "", so a message without tag 10 leaves
 * name empty, never null; unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("ChangeNameAck")]
    public sealed class ChangeNameReq : IRequest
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
