/*
 * Describes one battle direction: which side, how many players were sent and their total combat
 * power. These are written as varint fields 1 to 3 (tags 8, 16, 24). Zero values are omitted, and
 * Decode resets all fields before reading, so missing fields become defaults. Reset applies the
 * same defaults.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：增益barrier方向可带全出兵的军队数量
    /// </summary>
    public sealed class GvGDirSimpleTroopInfos : IMessage
    {
        public GvGDir dir { get; set; } /// <summary>增益barrier的方向</summary>
        public int playerNum { get; set; } /// <summary>增分barrier方向上的出兵数量</summary>
        public long totalCombatPower { get; set; } /// <summary>对应方向上的总战力</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // dir
            if (dir != 0)
            {
                // dir goes out through WriteEnum only when its raw value is not 0.
                writer.WriteTag(8);
                writer.WriteEnum((int)dir);
            }

            // playerNum
            if (playerNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(playerNum);
            }

            // totalCombatPower
            if (totalCombatPower != 0L)
            {
                // Combat power is 64-bit, while playerNum is 32-bit, and the write and read calls
                // differ to match.
                writer.WriteTag(24);
                writer.WriteInt64(totalCombatPower);
            }
        }

        /// <summary>
        /// dir defaults to GvGDir.Left here and in Reset, while Encode skips the raw value 0. Left
        /// survives a round trip only if it is the zero value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            dir = GvGDir.Left;
            playerNum = 0;
            totalCombatPower = 0L;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // dir
                        dir = (GvGDir)reader.ReadEnum();
                        break;
                    }
                    case 16:
                    {
                        // playerNum
                        playerNum = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        // totalCombatPower
                        totalCombatPower = reader.ReadInt64();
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

        public void Reset()
        {
            dir = GvGDir.Left;
            playerNum = 0;
            totalCombatPower = 0L;
        }
    }
}
