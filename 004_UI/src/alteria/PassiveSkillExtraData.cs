/*
 * Carries data about a passive skill: the owner's mailbox, the skill config ID, a flag saying
 * whether the owner is the local side, and the owner's name. The mailbox is nested as field 1, the
 * ID and flag are varint fields 2 and 3, and the name is a length-delimited string in field 4.
 * Default values are not written. Decode resets every field before reading, and Reset restores the
 * same defaults.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：被动技能信息相关额外数据
    /// </summary>
    public sealed class PassiveSkillExtraData : IMessage
    {
        public EntityMailBox player { get; set; } /// <summary>--技能拥有者邮箱</summary>
        public int skillCfgId { get; set; } /// <summary>--技能ID</summary>
        public bool isSelf { get; set; } /// <summary>--是否是自己</summary>
        public string playerName { get; set; } = ""; /// <summary>玩家名字</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // player
            if (player != null)
            {
                // Tag 10 is field 1 with wire type 2. A null mailbox writes nothing and decodes
                // back as null.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (player != null)
                {
                    player.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // skillCfgId
            if (skillCfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(skillCfgId);
            }

            // isSelf
            if (isSelf)
            {
                // The flag is written only when true, so false and missing both decode as false.
                writer.WriteTag(24);
                writer.WriteBool(isSelf);
            }

            // playerName
            if (!string.IsNullOrEmpty(playerName))
            {
                // Null and empty names are both skipped. Because Decode resets playerName to an
                // empty string, a null name comes back as empty. Tag 34 is field 4 with wire type
                // 2.
                writer.WriteTag(34);
                writer.WriteString(playerName);
            }
        }

        /// <summary>
        /// Each field is reset before reading, so the object never mixes two messages.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            player = null;
            skillCfgId = 0;
            isSelf = false;
            playerName = "";
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        // player
                        player = new();
                        // player is created before ReadMessageStart is checked. If that call
                        // returns false, the field holds an empty mailbox, not null.
                        if (reader.ReadMessageStart())
                        {
                            player.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16:
                    {
                        // skillCfgId
                        skillCfgId = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        // isSelf
                        isSelf = reader.ReadBool();
                        break;
                    }
                    case 34:
                    {
                        // playerName
                        playerName = reader.ReadString();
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
        /// Same defaults as Decode.
        /// </summary>
        public void Reset()
        {
            player = null;
            skillCfgId = 0;
            isSelf = false;
            playerName = "";
        }
    }
}
