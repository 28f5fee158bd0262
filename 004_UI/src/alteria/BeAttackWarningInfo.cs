/*
 * Holds the warning shown when a city is attacked, and converts it to and from the tagged wire
 * format of the GARBEZO protobuf stream types. Encode writes each field whose value is not the
 * default as a tag followed by the value, in field-number order. The attacker mailbox is nested
 * between WriteMessageStart and WriteMessageEnd. Decode first resets every field, then reads tags
 * until ReadTag returns 0, so a field missing from the stream keeps its default. Reset applies the
 * same defaults without reading any input, so one instance can be reused.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// ! @brief：城市被攻击时警报信息
    /// </summary>
    public sealed class BeAttackWarningInfo : IMessage
    {
        public long attackerUnitId { get; set; } /// <summary>攻击者单位唯一ID</summary>
        public long attackerOwnerId { get; set; } /// <summary>攻击者拥有者ID</summary>
        public long startTime { get; set; } /// <summary>行军开始时间</summary>
        public long endTime { get; set; } /// <summary>预计到达时间</summary>
        public int attackerUnitType { get; set; } /// <summary>攻击者UnitType：Client.GameLogic.UnitType type</summary>
        public int attackerTypeId { get; set; } /// <summary>攻击者类型ID：玩家类型ID=玩家VIP等级，城市类型ID=城市等级/联盟兵城ID</summary>
        public EntityUnitMailBox attackerMailbox { get; set; } /// <summary>攻击者的邮箱</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // attackerUnitId
            if (attackerUnitId != 0L)
            {
                // Tag 8 is field 1 with the varint wire type (1 << 3 | 0). A zero ID is not
                // written, and Decode turns the missing field back into 0 because it clears all
                // fields first.
                writer.WriteTag(8);
                writer.WriteInt64(attackerUnitId);
            }

            // attackerOwnerId
            if (attackerOwnerId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(attackerOwnerId);
            }

            // startTime
            if (startTime != 0L)
            {
                // Tags 24 and 32 carry the two 64-bit times as fields 3 and 4. A time of 0 is not
                // sent, so a receiver cannot tell an unset time from one that is 0.
                writer.WriteTag(24);
                writer.WriteInt64(startTime);
            }

            // endTime
            if (endTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(endTime);
            }

            // attackerUnitType
            if (attackerUnitType != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(attackerUnitType);
            }

            // attackerTypeId
            if (attackerTypeId != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(attackerTypeId);
            }

            // attackerMailbox
            if (attackerMailbox != null)
            {
                // Tag 58 is field 7 with the length-delimited wire type (7 << 3 | 2), which nested
                // messages use. A null mailbox writes nothing and decodes back as null.
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (attackerMailbox != null)
                {
                    attackerMailbox.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Decode replaces the contents instead of merging into them: every field is reset before
        /// reading, so values from an earlier message never remain. If a tag appears twice, the
        /// later value overwrites the earlier one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            attackerUnitId = 0L;
            attackerOwnerId = 0L;
            startTime = 0L;
            endTime = 0L;
            attackerUnitType = 0;
            attackerTypeId = 0;
            attackerMailbox = null;
            // decode data
            uint tag;
            // ReadTag returning 0 marks the end of input and ends the loop.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // attackerUnitId
                        attackerUnitId = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        // attackerOwnerId
                        attackerOwnerId = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        // startTime
                        startTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        // endTime
                        endTime = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        // attackerUnitType
                        attackerUnitType = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        // attackerTypeId
                        attackerTypeId = reader.ReadInt32();
                        break;
                    }
                    case 58:
                    {
                        // attackerMailbox
                        attackerMailbox = new();
                        // The mailbox object is created before ReadMessageStart is checked. If
                        // that call returns false, the field holds a new empty mailbox instead of
                        // null.
                        if (reader.ReadMessageStart())
                        {
                            attackerMailbox.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        // Any tag not handled here is skipped, so fields this class does not
                        // declare do not stop decoding.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same defaults as the start of Decode. When a field is added, both lists must
        /// change together.
        /// </summary>
        public void Reset()
        {
            attackerUnitId = 0L;
            attackerOwnerId = 0L;
            startTime = 0L;
            endTime = 0L;
            attackerUnitType = 0;
            attackerTypeId = 0;
            attackerMailbox = null;
        }
    }
}
