/*
 * Encodes and decodes one int32, maxNum, as varint field 1 with tag 8; a value of 0 is not written
 * and reads back as 0 because Decode resets it first.
 */
namespace alteria
{
    public sealed class UpdateUnionMaxNumNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public int maxNum { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.maxNum != (int) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.maxNum);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.maxNum = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.maxNum = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        // Any other tag is skipped, so extra fields from a sender do not break
                        // decoding.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.maxNum = 0;
        }
    }
}
