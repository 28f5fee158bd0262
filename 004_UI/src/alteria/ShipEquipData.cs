/*
 * Holds one ship equipment item (config ID, level, durability, owning ship, lock and new flags,
 * repair count and a list of affixes). It provides protobuf Encode, Decode and Reset plus
 * read-only views for the IIDVal interface. Several properties read game config on access:
 * EquipType and EquipQuality come from the item's config entry, GoldRepairCost from the constant
 * table, and TermHighestColor from each affix's term config. TermHighestColor stores its result in
 * a private field once it is nonzero, while the other derived values are recomputed on every read.
 */
namespace alteria
{
    public sealed class ShipEquipData : global::GARBEZO.Google.Protobuf.IMessage, Logic.IIDVal
    {
        /// <summary>
        /// Each element is encoded as its own length-delimited field 6 message (tag 50).
        /// </summary>
        public System.Collections.Generic.List<ShipEquipAffixData> affixDatas { get; private set; } = new System.Collections.Generic.List<ShipEquipAffixData>();
        /// <summary>
        /// Returns 0 when cfgId has no config entry, and EquipQuality below behaves the same way.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int EquipType => GameCommon.Cfg.CShipEquip.I(cfgId)?.EquipType ?? 0;
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int EquipQuality => GameCommon.Cfg.CShipEquip.I(cfgId)?.EquipQuality ?? 0;
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int GoldRepairCost
        {
            get
            {
                // Repairs within the table's length use the listed price at the index given by the
                // repair count. Example: with table [100, 200, 400], a count of 1 gives 200.
                if (goldRepairCount < GameCommon.Cfg.CConstCfg.Instance.ShipEquipCoinFixTopN.Count)
                    return GameCommon.Cfg.CConstCfg.Instance.ShipEquipCoinFixTopN[goldRepairCount];
                // Past the end of the table, the last listed price is multiplied by
                // ShipEquipCoinFixAfterNParam once per extra repair and floored, and this branch
                // needs at least one table entry. Example: with [100, 200, 400], param 1.5 and
                // count 5, extra is 2 and 400 * 2.25 = 900.
                int extra = goldRepairCount - GameCommon.Cfg.CConstCfg.Instance.ShipEquipCoinFixTopN.Count;
                var topN = GameCommon.Cfg.CConstCfg.Instance.ShipEquipCoinFixTopN;
                return UnityEngine.Mathf.FloorToInt(
                    topN[topN.Count - 1] *
                    UnityEngine.Mathf.Pow(
                        GameCommon.Cfg.CConstCfg.Instance.ShipEquipCoinFixAfterNParam,
                        extra
                    )
                );
            }
        }
        /// <summary>
        /// This value is not encoded or reset here and stays null until assigned.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public GameCommon.Numeric.NumericValueDictionary SingleEquipNumericData { get; set; }
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private int termHighestColor;
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int TermHighestColor
        {
            get
            {
                // A value of 0 marks the result as not yet computed, so with no affixes or only
                // color-0 terms the scan runs again on every read.
                if (termHighestColor == 0)
                {
                    foreach (var affixData in affixDatas)
                    {
                        var termCfg = GameCommon.Cfg.CShipTerm.I(affixData.termId);
                        // Affixes whose term config is missing are ignored.
                        if (termCfg != null && termCfg.Color > termHighestColor)
                        {
                            termHighestColor = termCfg.Color;
                        }
                    }
                }

                return termHighestColor;
            }
        }

        public int cfgId { get; set; } = 0;
        public int level { get; set; } = 0;
        public int durability { get; set; } = 0;
        public int maxDurability { get; set; } = 0;
        public int equipedShipId { get; set; } = 0;
        public long equipId { get; set; } = 0;
        public bool locked { get; set; } = false;
        public long createTime { get; set; } = 0;
        public int goldRepairCount { get; set; } = 0;
        public bool isNew { get; set; } = false;

        /// <summary>
        /// Uses the same scheme as the other messages: defaults are omitted, and each tag is the
        /// field number shifted left by 3, OR the wire type. A null affix is still written as an
        /// empty nested message.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(cfgId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(cfgId);
            }
            if(level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
            if(durability != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(durability);
            }
            if(maxDurability != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(maxDurability);
            }
            if(equipedShipId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(equipedShipId);
            }
            foreach(var v in affixDatas)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if(v != null)
                {
                    v.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(equipId != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt64(equipId);
            }
            if(locked)
            {
                writer.WriteTag(64);
                writer.WriteBool(locked);
            }
            if(createTime != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(createTime);
            }
            if(goldRepairCount != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(goldRepairCount);
            }
            if(isNew)
            {
                writer.WriteTag(88);
                writer.WriteBool(isNew);
            }
        }

        /// <summary>
        /// All encoded fields return to their defaults first, because omitted fields carry no tag,
        /// and unknown tags are skipped.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            cfgId = 0;
            level = 0;
            durability = 0;
            maxDurability = 0;
            equipedShipId = 0;
            affixDatas.Clear();
            equipId = 0;
            locked = false;
            createTime = 0;
            goldRepairCount = 0;
            isNew = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                        cfgId = reader.ReadInt32();
                        break;
                    case 16:
                        level = reader.ReadInt32();
                        break;
                    case 24:
                        durability = reader.ReadInt32();
                        break;
                    case 32:
                        maxDurability = reader.ReadInt32();
                        break;
                    case 40:
                        equipedShipId = reader.ReadInt32();
                        break;
                    case 50:
                    {
                        ShipEquipAffixData v_affixDatas = null;
                        // The affix is created and added even when ReadMessageStart returns false,
                        // so each field 6 tag yields one element. A null written by Encode
                        // therefore comes back as an empty affix.
                        v_affixDatas = new ShipEquipAffixData();
                        if(reader.ReadMessageStart())
                        {
                            v_affixDatas.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        affixDatas.Add(v_affixDatas);
                    }
                    break;
                    case 56:
                        equipId = reader.ReadInt64();
                        break;
                    case 64:
                        locked = reader.ReadBool();
                        break;
                    case 72:
                        createTime = reader.ReadInt64();
                        break;
                    case 80:
                        goldRepairCount = reader.ReadInt32();
                        break;
                    case 88:
                        isNew = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            cfgId = 0;
            level = 0;
            durability = 0;
            maxDurability = 0;
            equipedShipId = 0;
            affixDatas.Clear();
            equipId = 0;
            locked = false;
            createTime = 0;
            goldRepairCount = 0;
            isNew = false;
        }
        /// <summary>
        /// These are the IIDVal members: Val is always 0, Typ is a fixed 17, CfgID widens cfgId,
        /// and ID exposes equipId.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long Val { get { return 0; } }
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int Typ { get { return 17; } }
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long CfgID { get { return cfgId; } }
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long ID { get { return equipId; } }
    }
}
