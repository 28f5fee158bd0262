/*
 * Notification with a single int32 level at field 1 (tag 8). A level of 0 is not written, so an
 * empty message decodes to level 0. Decode starts from 0 and skips unknown tags, and Reset puts
 * the same 0 back.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateLevelToCityNtf : IMessage
    {
        public int level { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (level != 0)
            {
                writer.WriteTag(8); writer.WriteInt32(level);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            level = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        level = reader.ReadInt32();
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
            level = 0;
        }
    }
}
