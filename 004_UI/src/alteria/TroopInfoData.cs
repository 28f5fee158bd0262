/*
 * Holds one troop's march record as a protobuf-style message and derives a few read-only figures
 * from it. Encode writes each field under its wire tag, which is the field number times eight plus
 * the wire type. It skips scalars at their default value and nested messages that are null. Decode
 * first resets every field to those same defaults, then fills them from whichever tags arrive and
 * skips unknown ones; Reset repeats that reset block. The capitalized properties at the top are
 * views over the nested target record and the soldier dictionaries, and the attributes keep them
 * out of Bson and Json output. Adding a field means changing Encode, both reset blocks and the
 * Decode switch together.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    /// <summary>
    /// Implements IMessage through Encode, Decode and Reset. The collection properties have private
    /// setters, so each list and dictionary instance lasts for the object's lifetime and is only
    /// cleared and refilled, never replaced.
    /// </summary>
    public sealed class TroopInfoData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// When target is null this getter yields 0 and the setter does nothing, so a value set
        /// before a target exists is lost.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public int UnitType
        {
            get { return target?.unitType ?? 0; }
            set
            {
                if (target != null)
                {
                    target.unitType = value;
                }
            }
        }

        /// <summary>
        /// The getter prefers target.expdTpUnitID when it is positive and otherwise falls back to
        /// target.unitID, but the setter only writes unitID. Example: with expdTpUnitID 500 and
        /// unitID 7 this reads 500, and after setting 9 it still reads 500 until expdTpUnitID is 0
        /// or below.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public long UnitID
        {
            get
            {
                if (target == null)
                {
                    return 0;
                }

                return (target.expdTpUnitID > 0 ? target.expdTpUnitID : target.unitID);
            }
            set
            {
                if (target != null)
                {
                    target.unitID = value;
                }
            }
        }

        /// <summary>
        /// Same null-target rule as UnitType: reads 0, and writes are dropped.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public int TypeID
        {
            get { return target?.typeID ?? 0; }
            set
            {
                if (target != null)
                {
                    target.typeID = value;
                }
            }
        }

        /// <summary>
        /// Same null-target rule: reads 0, and writes are dropped.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public long OwnerID
        {
            get { return target?.ownerID ?? 0; }
            set
            {
                if (target != null)
                {
                    target.ownerID = value;
                }
            }
        }

        /// <summary>
        /// Returns the target's own Vec3 reference, or null when there is no target, so callers
        /// reading it must handle null.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public Vec3 TargetPos
        {
            get { return target?.targetPos; }
            set
            {
                if (target != null)
                {
                    target.targetPos = value;
                }
            }
        }

        /// <summary>
        /// Falls back to -1 rather than 0 when there is no target, and has no setter.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public int ResIndex
        {
            get { return target?.resIndex ?? -1; }
        }

        /// <summary>
        /// Read-only view; 0 without a target.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public long ResTroopID
        {
            get { return target?.resTroopID ?? 0; }
        }

        /// <summary>
        /// Without a target this reports TargetRelationType.Enemy rather than a neutral value.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public TargetRelationType Relation
        {
            get { return target?.relation ?? TargetRelationType.Enemy; }
        }

        /// <summary>
        /// Counts both dictionaries: each one's values are summed as int, and the two sums are
        /// added before widening to long. Example: soldiers {101: 300, 102: 200} and
        /// minorHurtSoldiers {101: 50} give 550, and two empty dictionaries give 0.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public long SoldierCount
        {
            get { return soldiers.Values.Sum() + minorHurtSoldiers.Values.Sum(); }
        }

        /// <summary>
        /// Only the second dictionary, so SoldierCount minus this equals the total of soldiers
        /// alone.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public long MinorHurtSoldierCount
        {
            get { return minorHurtSoldiers.Values.Sum(); }
        }

        // 行军队列ID
        public long ID { get; set; }
        // 行军开始时间
        public long startTime { get; set; }
        // 目标信息，部分
        public TargetInfoData target { get; set; }
        // 武将ID列表, config中的配置id，根据UnitType不同有不同含义。
        public List<long> heroIDs { get; private set; } = new List<long>();

        /// <summary>
        /// Encoded as field 5 only when true, and read back as false otherwise.
        /// </summary>
        public bool isTemporary { get; set; }

        /// <summary>
        /// Keyed by a long id. A value can be null when a decoded entry had no value field, and
        /// Encode then writes that entry with its key alone.
        /// </summary>
        public Dictionary<long, MapHeroData> heroDatas { get; private set; } = new Dictionary<long, MapHeroData>();

        /// <summary>
        /// Counts keyed by an int id. Each pair is written as its own map-entry message, and both
        /// this dictionary and the next one feed SoldierCount.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
        public Dictionary<int, int> minorHurtSoldiers { get; private set; } = new Dictionary<int, int>();
        public bool isRallyTroop { get; set; }
        
        /// <summary>
        /// RallyStateIdle is the default: Encode omits it, and Decode and Reset restore it.
        /// </summary>
        public RallyState rallyState { get; set; }
        public long temporaryInheritID { get; set; }
        /// <summary>
        /// Nested message under field 13; it is written only when non-null.
        /// </summary>
        public ShipMapData ship { get; set; }
        public int recommendSceneType { get; set; }
        public int skillTriggerScene { get; set; }
        public int numericEffectType { get; set; }
        public long battleDamageFactor { get; set; }
        public TroopSoulData soulData { get; set; }
        /// <summary>
        /// Written as one packed block under tag 170, even when the list is empty.
        /// </summary>
        public List<int> autoUseSkillIDs { get; private set; } = new List<int>();

        /// <summary>
        /// Tags 8, 16, 40 and the other multiples of eight are varint fields (wire type 0), while
        /// 26, 34, 50 and the other tags ending in 2 are length-delimited (wire type 2). Fields go
        /// out in ascending field-number order, and defaults are omitted so the receiver's reset
        /// values stand in for them.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (ID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(ID);
            }

            if (startTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(startTime);
            }

            // The target record is nested between WriteMessageStart and WriteMessageEnd as field
            // 3.
            if (target != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (target != null)
                {
                    target.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            // Unlike the scalars, heroIDs is always written: an empty list still produces tag 34
            // and an empty block, which decodes back to an empty list.
            writer.WriteTag(34);
            writer.WriteMessageStart();

            foreach (var element in heroIDs)
            {
                writer.WriteInt64(element);
            }

            writer.WriteMessageEnd();
            
            if (isTemporary != false)
            {
                writer.WriteTag(40);
                writer.WriteBool(isTemporary);
            }
            
            // Each pair becomes its own entry message under tag 50, with the key as field 1 and
            // the value as field 2. Entries follow the dictionary's enumeration order.
            foreach (var element in heroDatas)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();

                if (element.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(element.Key);
                }

                if (element.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (element.Value != null)
                    {
                        element.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }

            // A zero key or count is left out of its entry, and Decode's per-entry default of 0
            // restores it. Example: {0: 5} writes only the value and reads back as {0: 5}.
            foreach (var element in soldiers)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();

                if (element.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(element.Key);
                }

                if (element.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(element.Value);
                }

                writer.WriteMessageEnd();
            }

            // Same entry layout as soldiers, under tag 66.
            foreach (var element in minorHurtSoldiers)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();

                if (element.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(element.Key);
                }

                if (element.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(element.Value);
                }

                writer.WriteMessageEnd();
            }
            
            if (isRallyTroop != false)
            {
                writer.WriteTag(80);
                writer.WriteBool(isRallyTroop);
            }
            
            // The enum goes out as its integer value, only when it is not Idle.
            if (rallyState != RallyState.RallyStateIdle)
            {
                writer.WriteTag(88);
                writer.WriteEnum((int)rallyState);
            }
            
            if (temporaryInheritID != 0)
            {
                writer.WriteTag(96);
                writer.WriteInt64(temporaryInheritID);
            }
            
            if (ship != null)
            {
                writer.WriteTag(106);
                writer.WriteMessageStart();
                if (ship != null)
                {
                    ship.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (recommendSceneType != 0)
            {
                writer.WriteTag(112);
                writer.WriteInt32(recommendSceneType);
            }
            
            if (skillTriggerScene != 0)
            {
                writer.WriteTag(120);
                writer.WriteInt32(skillTriggerScene);
            }

            if (numericEffectType != 0)
            {
                writer.WriteTag(128);
                writer.WriteInt32(numericEffectType);
            }

            if (battleDamageFactor != 0L)
            {
                writer.WriteTag(136);
                writer.WriteInt64(battleDamageFactor);
            }

            if (soulData != null)
            {
                writer.WriteTag(146);
                writer.WriteMessageStart();
                if (soulData != null)
                {
                    soulData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            // Packed list: the ints follow one another inside a single block with no per-element
            // tags, and Decode reads them back until the block ends.
            writer.WriteTag(170);
            writer.WriteMessageStart();

            foreach (var element in autoUseSkillIDs)
            {
                writer.WriteInt32(element);
            }

            writer.WriteMessageEnd();
        }

        /// <summary>
        /// Every field is reset first, so nothing from an earlier decode survives. Tags are then
        /// read until ReadTag returns 0, and fields absent from the stream keep the defaults that
        /// match what Encode omitted.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            startTime = 0;
            target = null;
            heroIDs.Clear();
            isTemporary = false;
            heroDatas.Clear();
            soldiers.Clear();
            minorHurtSoldiers.Clear();
            isRallyTroop = false;
            rallyState = RallyState.RallyStateIdle;
            temporaryInheritID = 0L;
            ship = null;
            recommendSceneType = 0;
            skillTriggerScene = 0;
            numericEffectType = 0;
            battleDamageFactor = 0L;
            soulData = null;
            autoUseSkillIDs.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            ID = reader.ReadInt64();

                        }
                        break;

                    case 16:
                        {
                            startTime = reader.ReadInt64();

                        }
                        break;

                    // A new target is created as soon as tag 26 is seen, even if ReadMessageStart
                    // returns false, so target is non-null after this case.
                    case 26:
                        {
                            target = new TargetInfoData();
                            if (reader.ReadMessageStart())
                            {
                                target.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    // Reads int64 values until ReachedLimit marks the end of the block. A second
                    // tag 34 block appends to the list instead of replacing it.
                    case 34:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var element = reader.ReadInt64();
                                    heroIDs.Add(element);
                                }

                                reader.ReadMessageEnd(false);
                            }


                        }
                        break;

                    case 40:
                        {
                            isTemporary = reader.ReadBool();

                        }
                        break;

                    // Each entry starts from local defaults (key 0, value null) so that omitted
                    // parts match what Encode skipped. Unknown sub-tags inside the entry are
                    // skipped.
                    case 50:
                        {
                            if (reader.ReadMessageStart())
                            {
                                long key = 0;
                                MapHeroData value = null;
                                uint tag1;
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt64();

                                            }
                                            break;

                                        case 18:
                                            {
                                                value = new MapHeroData();
                                                if (reader.ReadMessageStart())
                                                {
                                                    value.Decode(reader);
                                                    reader.ReadMessageEnd(false);
                                                }

                                            }
                                            break;

                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }

                                // Dictionary.Add throws ArgumentException if one stream carries
                                // the same key in two entries.
                                heroDatas.Add(key, value);

                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    // Same entry decoding as heroDatas, with int key and int count defaulting to
                    // 0.
                    case 58:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                uint tag1;
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();

                                            }
                                            break;

                                        case 16:
                                            {
                                                value = reader.ReadInt32();

                                            }
                                            break;

                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }

                                // As with heroDatas, a repeated key makes Add throw.
                                soldiers.Add(key, value);

                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    // Same layout as soldiers, filling minorHurtSoldiers.
                    case 66:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                uint tag1;
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();

                                            }
                                            break;

                                        case 16:
                                            {
                                                value = reader.ReadInt32();

                                            }
                                            break;

                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }

                                minorHurtSoldiers.Add(key, value);

                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    case 80:
                        {
                            isRallyTroop = reader.ReadBool();

                        }
                        break;

                    case 88:
                        {
                            // The raw number is cast without a range check, so a value this enum
                            // lacks is kept as an undefined RallyState.
                            rallyState = (RallyState)reader.ReadEnum();

                        }
                        break;
                    
                    case 96:
                        {
                            temporaryInheritID = reader.ReadInt64();

                        }
                        break;
                    
                    // Created on the tag even when the block isn't entered, the same as target.
                    case 106:
                        {
                            ship = new ShipMapData();
                            if (reader.ReadMessageStart())
                            {
                                ship.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;
                    
                    case 112:
                        {
                            recommendSceneType = reader.ReadInt32();

                        }
                        break;

                    case 120:
                        {
                            skillTriggerScene = reader.ReadInt32();
                        }
                        break;

                    case 128:
                        {
                            numericEffectType = reader.ReadInt32();
                        }
                        break;

                    case 136:
                        {
                            battleDamageFactor = reader.ReadInt64();
                        }
                        break;

                    // Same pattern as target and ship: soulData is non-null once tag 146 is seen.
                    case 146:
                        {
                            soulData = new TroopSoulData();
                            if (reader.ReadMessageStart())
                            {
                                soulData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    
                    // Packed int32 list, read like heroIDs until ReachedLimit.
                    case 170:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var element = reader.ReadInt32();
                                    autoUseSkillIDs.Add(element);
                                }

                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;

                    // Skipping unknown tags lets streams that carry fields this class does not
                    // define still decode.
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same defaults as the start of Decode. The collection instances are kept and
        /// cleared, while nested messages are dropped to null rather than reset in place.
        /// </summary>
        public void Reset()
        {
            ID = 0;
            startTime = 0;
            target = null;
            heroIDs.Clear();
            isTemporary = false;
            heroDatas.Clear();
            soldiers.Clear();
            minorHurtSoldiers.Clear();
            isRallyTroop = false;
            rallyState = RallyState.RallyStateIdle;
            temporaryInheritID = 0L;
            ship = null;
            recommendSceneType = 0;
            skillTriggerScene = 0;
            numericEffectType = 0;
            battleDamageFactor = 0L;
            soulData = null;
            autoUseSkillIDs.Clear();
        }
    }
}
