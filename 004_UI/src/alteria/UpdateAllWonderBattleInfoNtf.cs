/*
 * Replaces the client's whole set of wonder battles with the entries of one message. Each
 * WonderBattleInfo is a length-delimited field 1 under tag 10. Decode empties the list first, so
 * the list never mixes entries from two messages. Tags other than 10 are skipped, and the entries
 * keep their wire order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Every wonder battle the player can see, replacing the earlier set.
    /// </summary>
    public sealed class UpdateAllWonderBattleInfoNtf : IMessage
    {
        public List<WonderBattleInfo> infos { get; private set; } = new List<WonderBattleInfo>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var it in infos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null info still writes its tag and an empty nested message.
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
                        var item = new WonderBattleInfo();
                        // When ReadMessageStart returns false, the item is still added with its
                        // defaults and not decoded.
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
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
