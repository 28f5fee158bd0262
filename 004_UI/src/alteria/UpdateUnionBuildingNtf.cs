/*
 * Carries an update about one union building: a flag, a unit ID, long values named as the trap
 * battle-start and last-remove times, and an unlocked flag. These are encoded as fields 1 to 5. A
 * value is written only when it is nonzero or true. Decode resets every property before reading,
 * so anything missing from the message reads as None, 0 or false.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UpdateUnionBuildingNtf : IMessage
    {
        public UpdateUnionBuildDataFlag flag
        {
            get;set;
        }
        public long unitID
        {
            get;set;
        }
        public long trapBattleStartTime
        {
            get;set;
        }
        public long trapLastRemoveTime
        {
            get;set;
        }
        public bool unlockedTrap
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            // Tag 8 is field 1, varint. The enum is tested against its numeric value 0, so a flag
            // equal to 0 is omitted and decodes back as UpdateUnionBuildDataFlag.None.
            if(flag != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)flag);
            }
            if(unitID != 0L)
            {
                // These fields use different numbers from the same-named fields in
                // GetUnionTrapInfoAck, where unitID is field 1 rather than field 2. Keep each
                // class's tags as they stand.
                writer.WriteTag(16);
                writer.WriteInt64(unitID);
            }
            if(trapBattleStartTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(trapBattleStartTime);
            }
            if(trapLastRemoveTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(trapLastRemoveTime);
            }
            // Tag 40 is field 5, varint. False is not sent, and Decode's reset supplies false when
            // the field is missing.
            if(unlockedTrap != false)
            {
                writer.WriteTag(40);
                writer.WriteBool(unlockedTrap);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            flag = global::alteria.UpdateUnionBuildDataFlag.None;
            unitID = 0L;
            trapBattleStartTime = 0L;
            trapLastRemoveTime = 0L;
            unlockedTrap = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        // The raw int is cast without a range check, so values with no named
                        // member pass through as unnamed enum values.
                        flag = (global::alteria.UpdateUnionBuildDataFlag)reader.ReadEnum();
                        break;
                    }
                    case 16:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        trapBattleStartTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        trapLastRemoveTime = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        unlockedTrap = reader.ReadBool();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            flag = global::alteria.UpdateUnionBuildDataFlag.None;
            unitID = 0L;
            trapBattleStartTime = 0L;
            trapLastRemoveTime = 0L;
            unlockedTrap = false;
        }
    }
}
