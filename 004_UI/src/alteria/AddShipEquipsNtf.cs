/*
 * Carries gained ShipEquipData records and a score as wire data. Encode writes each equip as a
 * nested record under field 1, then the score under field 2. Decode clears both through Reset
 * before reading, so a reused instance keeps nothing from an earlier message.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Ship equipment the player gained, with the collection score after the gain.
    /// </summary>
    public sealed class AddShipEquipsNtf : IMessage
    {
        public List<ShipEquipData> equips { get; private set; } = new List<ShipEquipData>();
        public long collectScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            foreach (var it in equips)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                it?.Encode(writer);
                writer.WriteMessageEnd();
            }
            // A zero score is left out, and the decoder then keeps the 0 that Reset set.
            if (collectScore != 0)
            {
                // 16 is (2 << 3) | 0, field 2 as a varint.
                writer.WriteTag(16);
                writer.WriteInt64(collectScore);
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
                        var item = new ShipEquipData();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        equips.Add(item);
                        break;
                    }
                    case 16:
                        collectScore = reader.ReadInt64();
                        break;
                    // Any other tag is skipped, so extra fields in the input do not stop decoding.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            equips.Clear();
            collectScore = 0;
        }
    }
}
