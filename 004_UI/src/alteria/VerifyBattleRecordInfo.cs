/*
 * Holds a battle's seed, troop data, damage, battle time, combat power and battle type, serialized
 * as protobuf. Encode writes fields 1 to 6 in order, leaving out zeros and a null troopInfo.
 * Decode resets all six properties and then reads tags in any order, and Reset returns the same
 * defaults.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class VerifyBattleRecordInfo : IMessage
{
    public int seed {
        get; 
        set; 
    }

    public TroopInfoData troopInfo {
        get; 
        set; 
    }

    public long damage {
        get; 
        set; 
    }

    public long battleTime {
        get; 
        set; 
    }

    public long combatPower {
        get; 
        set; 
    }

    public int battleType {
        get; 
        set; 
    }

    /// <summary>
    /// Tags 8, 24, 32, 40 and 48 are fields 1, 3, 4, 5 and 6 as varints, and tag 18 is field 2,
    /// length-delimited. A seed of 0 is not sent and decodes as 0, the same as a missing seed.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
		if (seed != default(int)) {
			writer.WriteTag(8);
			writer.WriteInt32(seed);
		}
		if (troopInfo != null) {
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if (troopInfo != null) {
				troopInfo.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (damage != default(long)) {
			writer.WriteTag(24);
			writer.WriteInt64(damage);
		}
		if (battleTime != default(long)) {
			writer.WriteTag(32);
			writer.WriteInt64(battleTime);
		}
		if (combatPower != default(long)) {
			writer.WriteTag(40);
			writer.WriteInt64(combatPower);
		}
		if (battleType != default(int)) {
			writer.WriteTag(48);
			writer.WriteInt32(battleType);
		}
    }

    public void Decode(CodedInputStream reader) {
		seed = default(int);
		troopInfo = default(TroopInfoData);
		damage = default(long);
		battleTime = default(long);
		combatPower = default(long);
		battleType = default(int);
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 8: {
                seed = reader.ReadInt32();
                break;
            }
            case 18: {
                // troopInfo is created before ReadMessageStart is checked, so it is an empty
                // TroopInfoData, not null, whenever tag 18 appears.
                troopInfo = new TroopInfoData();
				if (reader.ReadMessageStart()) {
					troopInfo.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 24: {
                damage = reader.ReadInt64();
                break;
            }
            case 32: {
                battleTime = reader.ReadInt64();
                break;
            }
            case 40: {
                combatPower = reader.ReadInt64();
                break;
            }
            case 48: {
                // battleType is a plain int, so any value read is stored without a range check.
                battleType = reader.ReadInt32();
                break;
            }
        }
    }

    
    public void Reset() {
        seed = default(int);
	    troopInfo = default(TroopInfoData);
	    damage = default(long);
	    battleTime = default(long);
	    combatPower = default(long);
	    battleType = default(int);
    }
}
}
