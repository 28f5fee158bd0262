/*
 * Carries a batch of skill trigger states as repeated nested messages in field 1, tag 10 = 1 << 3
 * | 2. Encode frames each SkillTriggerData with message start and end. Decode clears the list
 * through Reset, then appends one entry per tag-10 field and skips every other field.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Skill trigger states to add or update, keyed by skill on the client.
    /// </summary>
    public sealed class UpdateSkillTriggerInfosNtf : IMessage
    {
        public List<SkillTriggerData> infos { get; private set; } = new List<SkillTriggerData>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var it in infos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null entry produces an empty nested message, not a gap.
                it?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        var item = new SkillTriggerData();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        // The item is added even if its message start could not be read, so it
                        // keeps its defaults.
                        infos.Add(item);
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
            infos.Clear();
        }
    }
}
