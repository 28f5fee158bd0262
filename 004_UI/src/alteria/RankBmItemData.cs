/*
 * Holds an item ID and a price for a ranking-related item, both 32-bit varints written only when
 * not zero. Decode zeroes both before reading, and Reset zeroes them without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：排行榜相关物品数据
    /// </summary>
    public sealed class RankBmItemData : IMessage
    {
        public int id { get; set; } /// <summary>物品ID</summary>
        public int price { get; set; } /// <summary>价格</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // id
            if (id != 0)
            {
                // Tags 16 and 24 are fields 2 and 3. This message has no field 1, so a tag 8 in
                // the stream goes to the default branch and is skipped.
                writer.WriteTag(16);
                writer.WriteInt32(id);
            }

            // price
            if (price != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(price);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // default value
            id = 0;
            price = 0;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 16:
                    {
                        // id
                        id = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        // price
                        price = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown tags, including field 1, are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            id = 0;
            price = 0;
        }
    }
}
