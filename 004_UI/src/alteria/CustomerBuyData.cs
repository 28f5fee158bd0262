/*
 * Carries one customer purchase event: the item bought, the quantity, the item the player
 * suggested, the closing operation state and a furniture ID. These are written as varint fields 1
 * to 5 (tags 8 to 40). Encode leaves out any field whose value is zero. Decode resets all fields
 * before reading, so left-out fields come back as their defaults, and Reset applies those same
 * defaults.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：顾客买入事件数据
    /// </summary>
    public sealed class CustomerBuyData : IMessage
    {
        public long itemID { get; set; } /// <summary>买入的物品ID</summary>
        public int itemNum { get; set; } /// <summary>买入的物品数量</summary>
        public long suggestItemID { get; set; } /// <summary>玩家推荐给顾客的物品</summary>
        public TradeCostOpState opState { get; set; } /// <summary>关闭时的操作...</summary>
        public long furnitureID { get; set; } /// <summary>放置的家具ID</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // itemID
            if (itemID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(itemID);
            }

            // itemNum
            if (itemNum != 0)
            {
                // itemNum is 32-bit and goes through WriteInt32, while the three IDs are 64-bit
                // and go through WriteInt64. Encode and Decode must use the same width for each
                // field.
                writer.WriteTag(16);
                writer.WriteInt32(itemNum);
            }

            // suggestItemID
            if (suggestItemID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(suggestItemID);
            }

            // opState
            if (opState != 0)
            {
                // opState goes out through WriteEnum as tag 32 (field 4, varint), and only when
                // its numeric value is not 0.
                writer.WriteTag(32);
                writer.WriteEnum((int)opState);
            }

            // furnitureID
            if (furnitureID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(furnitureID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // default value
            itemID = 0L;
            itemNum = 0;
            suggestItemID = 0L;
            // Decode and Reset use TradeCostOpState.None as the default, while Encode compares the
            // raw value with 0. An unset state round-trips as None only if None has the value 0.
            opState = TradeCostOpState.None;
            furnitureID = 0L;
            // decode data
            uint tag;
            // The loop ends when ReadTag returns 0. A repeated tag overwrites the earlier value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // itemID
                        itemID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        // itemNum
                        itemNum = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        // suggestItemID
                        suggestItemID = reader.ReadInt64();
                        break;
                    }
                    // ReadEnum returns an int that is cast with no range check. A number that
                    // TradeCostOpState does not declare is kept as that number.
                    case 32:
                    {
                        // opState
                        opState = (TradeCostOpState)reader.ReadEnum();
                        break;
                    }
                    case 40:
                    {
                        // furnitureID
                        furnitureID = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        // Undeclared tags are skipped, so extra fields in the stream are ignored.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Must match the defaults in Decode.
        /// </summary>
        public void Reset()
        {
            itemID = 0L;
            itemNum = 0;
            suggestItemID = 0L;
            opState = TradeCostOpState.None;
            furnitureID = 0L;
        }
    }
}
