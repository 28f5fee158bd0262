/*
 * Holds one ship's state (ID, level, skin, name, equipment and assembly-part maps, hero slots and
 * several effect IDs) and converts it to and from protobuf. The derived members read the ship's
 * level config through ShipID. CurMaxHeroNum adds the level's hero count to the number of
 * heroSlots entries, and IsHeroSlotUnlocked checks a slot number against that total.
 * GetPartEquippedCd adds the configured ShipEquipTeardownTime to a stored take-off time. Encode
 * writes scalars only when nonzero, map entries as nested messages and heroSlots as one packed
 * block, while Decode clears everything first, reads tags to the end and skips unknown ones.
 */
using System.Collections.Generic;

namespace alteria
{
    public sealed class ShipDetailData : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Inside an entry, Encode omits a zero key or zero value and Decode restores it as 0, so a
        /// 0 key still round-trips.
        /// </summary>
        public System.Collections.Generic.Dictionary<int,long> equips { get; private set; } = new System.Collections.Generic.Dictionary<int,long>();
        /// <summary>
        /// Holds per-part take-off times, keyed by part ID and read by GetPartEquippedCd.
        /// </summary>
        public System.Collections.Generic.Dictionary<int,long> takeOffTimes { get; private set; } = new System.Collections.Generic.Dictionary<int,long>();
        public System.Collections.Generic.Dictionary<int,ShipAssemblyPartData> assemblyParts { get; private set; } = new System.Collections.Generic.Dictionary<int,ShipAssemblyPartData>();
        /// <summary>
        /// Each element counts as one hero place on top of the level config's HeroNum, and the
        /// element values themselves are not read by the members here.
        /// </summary>
        public System.Collections.Generic.List<int> heroSlots { get; private set; } = new System.Collections.Generic.List<int>();
        public string name { get; set; } = "";
        /// <summary>
        /// This set is not encoded, decoded or reset here and stays null until assigned.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public System.Collections.Generic.HashSet<int> ActivateSuitIds;
        /// <summary>
        /// Casts ID to Utils.ShipID, and the config lookups below go through this value.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public Utils.ShipID ShipID => (Utils.ShipID)ID;

        /// <summary>
        /// A missing level config counts as 0. Example: HeroNum 3 with 2 heroSlots entries gives 5.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int CurMaxHeroNum => (ShipID.GetShipLevelCfg(lv)?.HeroNum ?? 0) + heroSlots.Count;
        
        public long GetPartEquippedCd(int partId)
        {
            // Example: a stored time of 1000 with ShipEquipTeardownTime 60 gives 1060, and a part
            // with no take-off record gives 0.
            return takeOffTimes.TryGetValue(partId, out long takeOffTime) ? takeOffTime + GameCommon.Cfg.CConstCfg.Instance.ShipEquipTeardownTime : 0;
        }

        public ShipAssemblyPartData GetShipAssemblyPartData(int partId)
        {
            // Returns null both for an unknown part and for an entry that was decoded without its
            // value field.
            return assemblyParts.GetValueOrDefault(partId);
        }

        /// <summary>
        /// 是否解锁某个英雄槽(兼容旧逻辑，不可用于接口)
        /// </summary>
        public bool IsHeroSlotUnlocked(int heroNum)
        {
            // Slot numbers start at 1, so 0, negatives and anything above CurMaxHeroNum return
            // false.
            if (heroNum <= 0 || heroNum > CurMaxHeroNum)
                return false;
            // Slots up to LevelUnlockMaxHeroNum depend only on the level's HeroNum, and higher
            // slots within the total return true. Example: with LevelUnlockMaxHeroNum 3, HeroNum 3
            // and two heroSlots, CurMaxHeroNum is 5. Slot 2 is true by level, and slot 5 is true
            // because it is above 3 and within 5.
            if (heroNum <= ShipID.LevelUnlockMaxHeroNum)
            {
                return heroNum <= (ShipID.GetShipLevelCfg(lv)?.HeroNum ?? 0);
            }
            return true;
        }

        public int ID { get; set; } = 0;
        public int lv { get; set; } = 0;
        public int skinId { get; set; } = 0;
        public bool invalid { get; set; } = false;
        public int equippedShipSkillId { get; set; } = 0;
        public int assemblyStarLevel { get; set; } = 0;
        public int moveEffectId { get; set; } = 0;

        /// <summary>
        /// Each tag is the field number shifted left by 3, OR the wire type: 42 is field 5 string,
        /// 58, 66 and 74 are the map entries of fields 7, 8 and 9, and 106 is the field 13 packed
        /// list.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(ID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(ID);
            }
            if(lv != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(lv);
            }
            if(skinId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(skinId);
            }
            if(!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(42);
                writer.WriteString(name);
            }
            if(invalid)
            {
                writer.WriteTag(48);
                writer.WriteBool(invalid);
            }
            foreach(var v in equips)
            {
                // Each map pair becomes its own length-delimited entry, with the key as field 1
                // (tag 8) and the value as field 2 (tag 16).
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (!int.Equals(v.Key, 0))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(v.Key);
                }
                if (!long.Equals(v.Value, 0L))
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(v.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach(var v in takeOffTimes)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (!int.Equals(v.Key, 0))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(v.Key);
                }
                if (!long.Equals(v.Value, 0L))
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(v.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach(var v in assemblyParts)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                if (!int.Equals(v.Key, 0))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(v.Key);
                }
                // An assembly part is nested two levels deep, first in the entry message and then
                // as the part message in entry field 2 (tag 18). A null part is left out and
                // decodes back as null.
                if(v.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if(v.Value != null)
                    {
                        v.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if(equippedShipSkillId != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(equippedShipSkillId);
            }
            if(assemblyStarLevel != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt32(assemblyStarLevel);
            }
            if(moveEffectId != 0)
            {
                writer.WriteTag(96);
                writer.WriteInt32(moveEffectId);
            }
            // Unlike the other fields, heroSlots is written even when empty, as a zero-length
            // packed block from which Decode adds nothing.
            writer.WriteTag(106);
            writer.WriteMessageStart();
            foreach(var v in heroSlots)
            {
                // Values go out back to back without per-element tags, and Decode reads them until
                // ReachedLimit.
                writer.WriteInt32(v);
            }
            writer.WriteMessageEnd();
        }

        /// <summary>
        /// Every field, including the reused collections, is reset first so that omitted fields
        /// read as defaults.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            lv = 0;
            skinId = 0;
            name = "";
            invalid = false;
            equips.Clear();
            takeOffTimes.Clear();
            assemblyParts.Clear();
            equippedShipSkillId = 0;
            assemblyStarLevel = 0;
            moveEffectId = 0;
            heroSlots.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        lv = reader.ReadInt32();
                        break;
                    case 24:
                        skinId = reader.ReadInt32();
                        break;
                    case 42:
                        name = reader.ReadString();
                        break;
                    case 48:
                        invalid = reader.ReadBool();
                        break;
                    case 58:
                    {
                        // An entry whose ReadMessageStart returns false is skipped without adding
                        // a pair.
                        if (!reader.ReadMessageStart())
                            break;
                        System.Int32 v_key = 0;
                        System.Int64 v_value = 0;
                        uint tag_;
                        while((tag_ = reader.ReadTag()) != 0)
                        {
                            switch(tag_)
                            {
                                case 8:
                                    v_key = reader.ReadInt32();
                                    break;
                                case 16:
                                    v_value = reader.ReadInt64();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Add throws ArgumentException when a key repeats, for example two entries
                        // that both lack a key field and so both use 0.
                        equips.Add(v_key, v_value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                    case 66:
                    {
                        if (!reader.ReadMessageStart())
                            break;
                        System.Int32 v_key = 0;
                        System.Int64 v_value = 0;
                        uint tag_;
                        while((tag_ = reader.ReadTag()) != 0)
                        {
                            switch(tag_)
                            {
                                case 8:
                                    v_key = reader.ReadInt32();
                                    break;
                                case 16:
                                    v_value = reader.ReadInt64();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        takeOffTimes.Add(v_key, v_value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                    case 74:
                    {
                        if (!reader.ReadMessageStart())
                            break;
                        System.Int32 v_key = 0;
                        ShipAssemblyPartData v_value = null;
                        uint tag_;
                        while((tag_ = reader.ReadTag()) != 0)
                        {
                            switch(tag_)
                            {
                                case 8:
                                    v_key = reader.ReadInt32();
                                    break;
                                case 18:
                                    // The part object is created before ReadMessageStart, so a
                                    // failed start still stores an empty part.
                                    v_value = new ShipAssemblyPartData();
                                    if(reader.ReadMessageStart())
                                    {
                                        v_value.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        assemblyParts.Add(v_key, v_value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                    case 80:
                        equippedShipSkillId = reader.ReadInt32();
                        break;
                    case 88:
                        assemblyStarLevel = reader.ReadInt32();
                        break;
                    case 96:
                        moveEffectId = reader.ReadInt32();
                        break;
                    case 106:
                    {
                        if(reader.ReadMessageStart())
                        {
                            // Reads packed int32 values up to the block's length limit. Repeated
                            // 106 blocks append, because heroSlots is cleared only at the start.
                            while(!reader.ReachedLimit)
                            {
                                int v_value = reader.ReadInt32();
                                heroSlots.Add(v_value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                    }
                    break;
                    default:
                        // Unknown tags are skipped, so data carrying extra fields still decodes.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Leaves ActivateSuitIds untouched, and this list must stay matched with Decode's opening
        /// defaults.
        /// </summary>
        public void Reset()
        {
            ID = 0;
            lv = 0;
            skinId = 0;
            name = "";
            invalid = false;
            equips.Clear();
            takeOffTimes.Clear();
            assemblyParts.Clear();
            equippedShipSkillId = 0;
            assemblyStarLevel = 0;
            moveEffectId = 0;
            heroSlots.Clear();
        }
    }
}
