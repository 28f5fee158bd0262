/*
 * Carries an error code, unit and boss-unit IDs, long values named as battle-start and last-remove
 * times, an unlocked flag, an optional UnionTrapInfo, and player and total damage figures. These
 * are encoded as protobuf-style fields 1 to 8, plus field 1004 for the error code. A scalar is
 * written only when it is nonzero or true. Decode resets all nine properties before reading, so
 * any field missing from the stream comes back as 0, false or null.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class GetUnionTrapInfoAck : IResponse, IMessage
    {
        public int errCode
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
        public UnionTrapInfo trapInfo
        {
            get;set;
        }
        public long playerTrapDamage
        {
            get;set;
        }
        public long totalTrapDamage
        {
            get;set;
        }
        public long bossUnitID
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(trapBattleStartTime != 0L)
            {
                // Tag 16 is field 2, varint, and tag 24 below is field 3. A zero time is not sent
                // at all.
                writer.WriteTag(16);
                writer.WriteInt64(trapBattleStartTime);
            }
            if(trapLastRemoveTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(trapLastRemoveTime);
            }
            // Tag 32 is field 4, varint. False is not written, so a false flag reads back as false
            // only because Decode resets it first.
            if(unlockedTrap != false)
            {
                writer.WriteTag(32);
                writer.WriteBool(unlockedTrap);
            }
            if(trapInfo != null)
            {
                // Tag 42 is field 5, length-delimited. The trap info writes its own fields inside
                // the bracket.
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if(trapInfo != null)
                {
                    trapInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(playerTrapDamage != 0L)
            {
                // Player damage is field 6 (tag 48) and total damage is field 7 (tag 56). These
                // are independent fields, and nothing here compares or limits one against the
                // other.
                writer.WriteTag(48);
                writer.WriteInt64(playerTrapDamage);
            }
            if(totalTrapDamage != 0L)
            {
                writer.WriteTag(56);
                writer.WriteInt64(totalTrapDamage);
            }
            if(bossUnitID != 0L)
            {
                // Tag 64 is field 8, varint.
                writer.WriteTag(64);
                writer.WriteInt64(bossUnitID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // The loop only assigns fields that appear in the stream, so this reset is what makes
            // an absent field read as its default on a reused instance.
            errCode = 0;
            unitID = 0L;
            trapBattleStartTime = 0L;
            trapLastRemoveTime = 0L;
            unlockedTrap = false;
            trapInfo = null;
            playerTrapDamage = 0L;
            totalTrapDamage = 0L;
            bossUnitID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                // Tags may arrive in any order. Each case is handled on its own, and a later
                // duplicate overwrites the earlier value.
                switch(tag)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        trapBattleStartTime = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        trapLastRemoveTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        unlockedTrap = reader.ReadBool();
                        break;
                    }
                    case 42:
                    {
                        // The trap info is created before ReadMessageStart is called, so a false
                        // return leaves an empty UnionTrapInfo rather than null.
                        trapInfo = new global::alteria.UnionTrapInfo();
                        if(reader.ReadMessageStart())
                        {
                            trapInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 48:
                    {
                        playerTrapDamage = reader.ReadInt64();
                        break;
                    }
                    case 56:
                    {
                        totalTrapDamage = reader.ReadInt64();
                        break;
                    }
                    case 64:
                    {
                        bossUnitID = reader.ReadInt64();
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
            errCode = 0;
            unitID = 0L;
            trapBattleStartTime = 0L;
            trapLastRemoveTime = 0L;
            unlockedTrap = false;
            trapInfo = null;
            playerTrapDamage = 0L;
            totalTrapDamage = 0L;
            bossUnitID = 0L;
        }
    }
}
