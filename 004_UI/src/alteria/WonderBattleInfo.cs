/*
 * Holds the battle data shown for a unit hidden by fog of war: unit ID and type, battle end time,
 * defending union, defence start time, surrounding sea area and unit type. These are written as
 * varint fields 1 to 7 (tags 8 to 56). Fields equal to zero are omitted. Decode resets all seven
 * fields before reading, so omitted ones come back as defaults, and Reset applies the same
 * defaults without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// ! @brief：单位被战争迷雾遮挡时显示的战争相关信息
    /// </summary>
    public sealed class WonderBattleInfo : IMessage
    {
        /// <summary>
        /// The unit ID, the two times and the union ID are 64-bit. typeID and unitType are 32-bit,
        /// and the write and read calls match these widths.
        /// </summary>
        public long unitID { get; set; } /// <summary>单位唯一ID</summary>
        public int typeID { get; set; } /// <summary>单位类型</summary>
        public long battleEndTime { get; set; } /// <summary>攻防结束时间</summary>
        public long defendUnionID { get; set; } /// <summary>防守方联盟ID</summary>
        public long defendStartTime { get; set; } /// <summary>防守方开始时间</summary>
        public SeaAreaFlag seaArea { get; set; } /// <summary>周身海域</summary>
        public int unitType { get; set; } /// <summary>单位类型UnitType</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // unitID
            if (unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }

            // typeID
            if (typeID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(typeID);
            }

            // battleEndTime
            if (battleEndTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(battleEndTime);
            }

            // defendUnionID
            if (defendUnionID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(defendUnionID);
            }

            // defendStartTime
            if (defendStartTime != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(defendStartTime);
            }

            // seaArea
            if (seaArea != 0)
            {
                // seaArea goes out through WriteEnum as tag 48 (field 6), only when its raw value
                // is not 0.
                writer.WriteTag(48);
                writer.WriteEnum((int)seaArea);
            }

            // unitType
            if (unitType != 0)
            {
                // unitType is a plain int in field 7 (tag 56), separate from typeID in field 2.
                writer.WriteTag(56);
                writer.WriteInt32(unitType);
            }
        }

        /// <summary>
        /// Every field is reset before reading, so a reused object never keeps an earlier unit's
        /// data.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            unitID = 0L;
            typeID = 0;
            battleEndTime = 0L;
            defendUnionID = 0L;
            defendStartTime = 0L;
            // SeaAreaFlag.None is the default here, while Encode skips the raw value 0. None
            // round-trips only if it has the value 0.
            seaArea = SeaAreaFlag.None;
            unitType = 0;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // unitID
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        // typeID
                        typeID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        // battleEndTime
                        battleEndTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        // defendUnionID
                        defendUnionID = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        // defendStartTime
                        defendStartTime = reader.ReadInt64();
                        break;
                    }
                    // The cast from ReadEnum does not check the range. Any int read is kept as it
                    // is, including values not named in SeaAreaFlag.
                    case 48:
                    {
                        // seaArea
                        seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    }
                    case 56:
                    {
                        // unitType
                        unitType = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped.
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
            unitID = 0L;
            typeID = 0;
            battleEndTime = 0L;
            defendUnionID = 0L;
            defendStartTime = 0L;
            seaArea = SeaAreaFlag.None;
            unitType = 0;
        }
    }
}
