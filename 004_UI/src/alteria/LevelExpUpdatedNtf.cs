/*
 * Notification carrying an int32 level, an int32 oldLevel and a bool isTips as fields 1 to 3 (tags
 * 8, 16 and 24). Encode writes each field only when it is non-zero or true. Decode resets them to
 * 0 and false before reading, so an absent field reads as its default.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class LevelExpUpdatedNtf : IMessage
    {
        public int level { get; set; }  // 角色等级
        public int oldLevel { get; set; }
        public bool isTips { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (level != 0)
            {
                writer.WriteTag(8); writer.WriteInt32(level);
            }
            if (oldLevel != 0)
            {
                writer.WriteTag(16); writer.WriteInt32(oldLevel);
            }
            // A false isTips is never written, so a receiver cannot tell false from absent.
            if (isTips)
            {
                writer.WriteTag(24); writer.WriteBool(isTips);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Both levels are reset to 0, so a message that sends only level leaves oldLevel at 0
            // rather than at a value from an earlier decode.
            level = 0;
            oldLevel = 0;
            isTips = false;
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
                    case 16:
                    {
                        oldLevel = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        isTips = reader.ReadBool();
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
            oldLevel = 0;
            isTips = false;
        }
    }
}
