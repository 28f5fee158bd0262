/*
 * Round-trips one troop record through protobuf: five 64- and 32-bit integers, a direction enum
 * and an optional nested troop data message. Encode emits fields 1 to 7 in order, skipping zeros
 * and a null nested message. Decode resets everything, then reads tags until ReadTag returns 0 and
 * skips unknown ones. The nested message is framed under tag 26 and handled by its own Encode and
 * Decode.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class GvGTroopInfo : IMessage
    {
        public long playerID { get; set; }

        public long combatPower { get; set; }

        /// <summary>
        /// Optional: null means field 3 was absent. Decode sets it to a new instance whenever tag
        /// 26 appears, even if the frame cannot be started.
        /// </summary>
        public TroopInfoData troopInfoData { get; set; }

        public GvGDir dir { get; set; }

        public long unionShipCombatPower { get; set; }

        public int extraTroopBattleTimes { get; set; }

        public long troopID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (playerID != 0) 
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }

            if (combatPower != 0) 
            {
                writer.WriteTag(16);
                writer.WriteInt64(combatPower);
            }

            if (troopInfoData != null) 
            {
                writer.WriteTag(26);
                // Tag 26 has wire type 2 (26 & 7 = 2), so the nested fields go inside a
                // length-delimited frame. Decode reads that frame back with ReadMessageStart and
                // ReadMessageEnd.
                writer.WriteMessageStart();
                if (troopInfoData != null) 
                {
                    troopInfoData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // The enum is written as its integer value under tag 32 (field 4, varint), and only
            // when that value is nonzero. Decode casts it back without checking that it is a
            // defined member.
            if (dir != 0) 
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)dir);
            }

            if (unionShipCombatPower != 0) 
            {
                writer.WriteTag(40);
                writer.WriteInt64(unionShipCombatPower);
            }

            if (extraTroopBattleTimes != 0) 
            {
                writer.WriteTag(48);
                writer.WriteInt32(extraTroopBattleTimes);
            }

            if (troopID != 0) 
            {
                writer.WriteTag(56);
                writer.WriteInt64(troopID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            playerID = 0;
            combatPower = 0;
            troopInfoData = null;
            dir = GvGDir.Left;
            unionShipCombatPower = 0;
            extraTroopBattleTimes = 0;
            troopID = 0;
            uint tag;
            // Each tag is the field number shifted left by 3 plus the wire type; for example, 56 =
            // 7 << 3 | 0 for troopID. Any other tag is skipped.
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 8: 
                        playerID = reader.ReadInt64();
                        break;
                    case 16: 
                        combatPower = reader.ReadInt64();
                        break;
                    case 26: 
                        troopInfoData = new TroopInfoData();
                        if (reader.ReadMessageStart()) 
                        {
                            troopInfoData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 32: 
                        dir = (GvGDir)reader.ReadEnum();
                        break;
                    case 40: 
                        unionShipCombatPower = reader.ReadInt64();
                        break;
                    case 48: 
                        extraTroopBattleTimes = reader.ReadInt32();
                        break;
                    case 56: 
                        troopID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            playerID = 0;
            combatPower = 0;
            troopInfoData = null;
            dir = GvGDir.Left;
            unionShipCombatPower = 0;
            extraTroopBattleTimes = 0;
            troopID = 0;
        }
    }
}
