/*
 * Carries a list of HeroData as protobuf-style wire data. Encode writes each hero as its own
 * nested record under one repeated field. Decode clears the list and rebuilds it from such
 * records, so one instance can be decoded again and again.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Heroes the player gained or whose data changed; each is stored by its id.
    /// </summary>
    public sealed class AddHeroNtf : IMessage
    {
        public List<HeroData> heroes { get; private set; } = new List<HeroData>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var it in heroes)
            {
                // 10 is (1 << 3) | 2, field 1 with the length-delimited wire type, written once
                // per hero.
                writer.WriteTag(10);
                writer.WriteMessageStart();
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
                        var item = new HeroData();
                        // If no nested record opens, the empty HeroData is still added to the
                        // list.
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        heroes.Add(item);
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
            heroes.Clear();
        }
    }
}
