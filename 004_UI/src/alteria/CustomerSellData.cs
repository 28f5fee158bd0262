/*
 * Carries one customer sell event: an event config ID, an item config ID, a quantity, a quality
 * and a level. These are written as varint fields 1 to 5 (tags 8 to 40). Encode omits zero-valued
 * fields. Decode resets every field before reading, so omitted fields come back as defaults. Reset
 * applies the same defaults without input, so the object can be reused.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：顾客卖出事件数据
    /// </summary>
    public sealed class CustomerSellData : IMessage
    {
        public int sellEventCfgID { get; set; } /// <summary>售卖事件配置ID</summary>
        public int itemCfgID { get; set; } /// <summary>物品配置id</summary>
        public int itemNum { get; set; } /// <summary>物品数量</summary>
        public ItemQualityType itemQuality { get; set; } /// <summary>物品品质类型</summary>
        public int level { get; set; } /// <summary>物品等级</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // sellEventCfgID
            if (sellEventCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(sellEventCfgID);
            }

            // itemCfgID
            if (itemCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(itemCfgID);
            }

            // itemNum
            if (itemNum != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(itemNum);
            }

            // itemQuality
            if (itemQuality != 0)
            {
                // Quality goes out through WriteEnum as tag 32 (field 4), and only when its
                // numeric value is not 0.
                writer.WriteTag(32);
                writer.WriteEnum((int)itemQuality);
            }

            // level
            if (level != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(level);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // default value
            sellEventCfgID = 0;
            itemCfgID = 0;
            itemNum = 0;
            // The default is ItemQualityType.White, while Encode skips the raw value 0. White
            // round-trips only if it is the enum's zero value.
            itemQuality = ItemQualityType.White;
            level = 0;
            // decode data
            uint tag;
            // Reading stops when ReadTag returns 0. For a duplicated tag, the last value wins.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // sellEventCfgID
                        sellEventCfgID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // itemCfgID
                        itemCfgID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        // itemNum
                        itemNum = reader.ReadInt32();
                        break;
                    }
                    // The cast from ReadEnum does not check the range. An undeclared quality
                    // number is kept as read.
                    case 32:
                    {
                        // itemQuality
                        itemQuality = (ItemQualityType)reader.ReadEnum();
                        break;
                    }
                    case 40:
                    {
                        // level
                        level = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Undeclared tags are skipped instead of causing an error.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            sellEventCfgID = 0;
            itemCfgID = 0;
            itemNum = 0;
            itemQuality = ItemQualityType.White;
            level = 0;
        }
    }
}
