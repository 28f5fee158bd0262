/*
 * Response to starting a union trap battle, holding the error code (field 1004), the unit ID
 * (field 1), the battle start time (field 2) and the boss unit ID (field 8). All four are plain
 * varints written only when nonzero. Decode clears all four first, so any missing field reads as
 * 0.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
//// 陷阱开启战争响应

namespace alteria
{
    public sealed class UnionTrapStartBattleAck : IResponse
    {


        public int errCode { get; set; }

        public long unitID { get; set; }

        public long trapBattleStartTime { get; set; }

        public long bossUnitID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            if (unitID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unitID);
            }
            if (trapBattleStartTime != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.trapBattleStartTime);
            }
            // Tag 64 is field 8 with varint wire type (8 << 3 | 0 = 64). Tags for fields 3 to 7
            // fall to the default branch and are skipped.
            if (bossUnitID != 0L)
            {
                writer.WriteTag(64u);
                writer.WriteInt64(this.bossUnitID);
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.errCode = 0;
            this.unitID = 0L;
            this.trapBattleStartTime = 0L;
            this.bossUnitID = 0L;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        unitID = reader.ReadInt64();
                        break;
                    case 16u:
                        trapBattleStartTime = reader.ReadInt64();
                        break;
                    case 64u:
                        bossUnitID = reader.ReadInt64();
                        break;
                    default:
                        // Field 1004 is handled in the default branch before the fallback to
                        // SkipLastField.
                        if (num == 8032u)
                        {
                            errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }


        }

        /// <summary>
        /// Clears the same four fields that Decode clears before reading.
        /// </summary>
        public void Reset()
        {

            this.errCode = 0;
            this.unitID = 0L;
            this.trapBattleStartTime = 0L;
            this.bossUnitID = 0L;


        }


    }

}
