/*
 * Holds one unit's replay record of a battle, read and written as a protobuf-style message, and
 * turns it into lists for display. Decode fills the properties from tagged fields, Encode writes
 * them back without default scalars, and Reset clears them to the same defaults Decode starts
 * from. The display methods combine these properties with game config tables. GetFightNumeric sums
 * the troops' attribute values plus monster affixes, and the numeric and season lists read buff
 * values from that sum. The skill lists pair each skill with its trigger count from scoreInfos,
 * and each display list is cached after its first build.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Replay record of one unit's side of a battle, with lazily built display lists. The
    /// m-prefixed caches are built on first use and never invalidated, so Decode or Reset on a reused
    /// instance leaves earlier display lists in place.
    /// </summary>
    public sealed class ReplayFightInfo : IMessage
    {
        // Fields such as mNumeric do not exist because they are used as caches and do not need to be synchronized.
        
        [BsonIgnore] private GameCommon.Numeric.NumericValueDictionary mNumeric;
        /// <summary>
        /// Filled on first call to GetShowNumericInfos, and filled again when a later call asks
        /// for all rows and the arena-only rows are missing.
        /// </summary>
        [BsonIgnore] private List<(int typeID, long power, bool isOnlyShowArena)> mShowNumericInfos;
        /// <summary>
        /// Built on the first GetShowSeasonNumericInfos call from that call's seasonID; later calls
        /// get this list back whatever season they pass.
        /// </summary>
        [BsonIgnore] private List<(int typeID, long power)> mShowSeasonNumericInfos;
        /// <summary>
        /// Rows of hero skill ID, trigger count, description or text key, and the hero or unit
        /// owning the skill; built once by GetShowHeroSkillTriggerInfos.
        /// </summary>
        [BsonIgnore] private List<(int id, long count, string skillDesc, ReplayMapUnitData mapUnitData)> mShowHeroSkillTriggerInfos;
        /// <summary>
        /// Rows of ship skill ID, trigger count and description; built once by
        /// GetShowShipSkillTriggerInfos.
        /// </summary>
        [BsonIgnore] private List<(int id, long count, string skillDesc)> mShowShipSkillTriggerInfos;

        /// <summary>
        /// Returns the first hero whose cfgID matches, or null when heroDatas is null or no hero
        /// matches.
        /// </summary>
        public MapHeroData GetHeroData(int cfgID)
        {
            return heroDatas?.Find((heroData) => { return heroData.cfgID == cfgID; });
        }
        /// <summary>
        /// Trigger count recorded in scoreInfos under the skill ID, or 0 when nothing was recorded
        /// for it.
        /// </summary>
        public long GetSkillTriggerCount(int skillId)
        {
            return GetEventScore(skillId, Map.CombatScoreEvent.SkillTriggerCount);
        }

        /// <summary>
        /// Maps a skill ID to the config ID of the hero that owns it in this battle. The skill ID
        /// is parsed to a hero ID, and 0 comes back when no hero config exists for it. A hero with
        /// HeroGroup 0 stands alone, so its config ID is final. For a grouped hero, heroDatas is
        /// searched with IsSameHero so the caller gets the variant actually fielded. With no match,
        /// the parsed config ID is returned.
        /// </summary>
        public int GetHeroCfgIDBySkillID(int skillId)
        {
            var (softHeroID, _) = GameCommon.Hero.HeroUtils.ParseHeroSkillID(skillId);
            int heroCfgID = GameCommon.Hero.HeroUtils.GetHeroCfgIDBySkillID(softHeroID);
            GameCommon.Cfg.CHeroCfg heroCfg = GameCommon.Cfg.CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }
            if (heroCfg.HeroGroup == 0)
            {
                // ⾮组合(独⽴)英雄
                return heroCfgID;
            }
            // heroDatas is initialized at construction and only ever cleared, never replaced, so
            // it is not null here.
            foreach (MapHeroData heroData in heroDatas)
            {
                if (GameCommon.Hero.HeroUtils.IsSameHero(heroData.cfgID, heroCfgID))
                {
                    return heroData.cfgID;
                }
            }
            return heroCfgID;
        }
        /// <summary>
        /// Looks up scoreInfos by id, then by the event's integer value. A null scoreInfos or a
        /// missing key at either level gives no long value, and the pattern test then returns 0.
        /// </summary>
        public long GetEventScore(long id, Map.CombatScoreEvent eventId)
        {
            int num = (int)eventId;
            if (scoreInfos?.scoreInfos.GetValueOrDefault(id)?.scoreInfo.GetValueOrDefault(num) is long value) return value;
            else return 0;
        }
        /// <summary>
        /// Builds the fight's combined attribute table on the first call and keeps it in mNumeric.
        /// Each attribute key is summed over all troop entries whatever their troop key. For
        /// example, two troops holding 100 and 50 under the same attribute give 150.
        /// </summary>
        private GameCommon.Numeric.NumericValueDictionary GetFightNumeric()
        {
            if (mNumeric == null)
            {
                MapNumericData numericData = new MapNumericData();

                foreach (var mapNumericData in this.troopNumericData.Values)
                {
                    foreach (var attrVal in mapNumericData.attrVals)
                        numericData.attrVals[attrVal.Key] = numericData.attrVals.GetValueOrDefault(attrVal.Key) + attrVal.Value;
                }

                // When typeID names a monster config with affixes, each affix whose buff template
                // exists adds its value under the numeric type built from that template's AttrID
                // and AffixCalcType. Affixes without a template are left out.
                var monsterCfg = GameCommon.Cfg.CUnitConfigMonster.I(typeID);
                if (monsterCfg?.AffixInfos.Count > 0) //怪物词条信息
                {
                    foreach (var affixInfo in monsterCfg.AffixInfos)
                    {
                        var buffTemplateCfg = GameCommon.Cfg.CBuffTemplate.I(affixInfo.Key);
                        if (buffTemplateCfg != null)
                        {
                            var numericType = GameCommon.Numeric.NumericUtils.GetNewNumericType(buffTemplateCfg.AttrID, buffTemplateCfg.AffixCalcType);
                            numericData.attrVals[numericType] = numericData.attrVals.GetValueOrDefault(numericType, 0) + affixInfo.Value;
                        }
                    }
                }

                // The conversion runs only once all totals are summed. Later changes to
                // troopNumericData are not reflected, because mNumeric is reused from then on.
                mNumeric = GameCommon.Numeric.NumericUtils.ConvertMapNumericDataToNumericValueDictionary(numericData);
            }
            return mNumeric;
        }

        //获取要显示的属性buff信息 
        // isAll:是否所有要显示的,默认false为显示非攻防攻略实力数据
        public List<(int typeID, long power, bool isOnlyShowArena)> GetShowNumericInfos(bool isAll = false)
        {
            // A cache built by a non-all call lacks the arena rows, so an all call builds it again.
            if (mShowNumericInfos == null || isAll && !mShowNumericInfos.Exists(info => info.isOnlyShowArena))
            {
                GameCommon.Numeric.NumericValueDictionary fightingNumeric = GetFightNumeric();
                mShowNumericInfos = new List<(int typeID, long power, bool isOnlyShowArena)>();

                // Every soldier type yields two rows in this order: 120100 plus the type, then
                // 120200 plus the type. Each row is valued by the buff template's AttrID read from
                // the fight numerics, or 0 when the template is missing. For soldier type 3 the
                // rows are 120103 and 120203. Rows valued 0 are kept.
                int baseBuffId = 120100;
                foreach (int soldierType in GameCommon.Const.SoldierConst.SoldierType.AllPlayerSoldierTypes)
                {
                    int buffId = baseBuffId + soldierType;
                    var buffCfg = GameCommon.Cfg.CBuffTemplate.I(buffId);
                    long buffValue = 0;
                    if (buffCfg != null)
                    {
                        buffValue = fightingNumeric.GetAsLong(buffCfg.AttrID);
                    }
                    mShowNumericInfos.Add((buffId, buffValue, false));

                    buffId = 120200 + soldierType;
                    buffCfg = GameCommon.Cfg.CBuffTemplate.I(buffId);
                    buffValue = 0;
                    if (buffCfg != null)
                    {
                        buffValue = fightingNumeric.GetAsLong(buffCfg.AttrID);
                    }
                    mShowNumericInfos.Add((buffId, buffValue, false));
                }

                //竞技场模式下显示攻防攻略实力,其它模式不显示
                if (isAll)
                {
                    // Arena rows are appended after all normal rows. 220000 plus the type holds
                    // the attack percentage and 220010 plus the type the defence percentage, both
                    // flagged isOnlyShowArena.
                    foreach (int soldierType in GameCommon.Const.SoldierConst.SoldierType.AllPlayerSoldierTypes)
                    {
                        int showBuffID = 220000 + soldierType;
                        var numericType = GameCommon.Const.SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
                        long buffValue = fightingNumeric.GetNumericPct(numericType);
                        mShowNumericInfos.Add((showBuffID, buffValue, true));

                        showBuffID = 220010 + soldierType;
                        numericType = GameCommon.Const.SoldierConst.GetSoldierTypeDefNumericType(soldierType);
                        buffValue = fightingNumeric.GetNumericPct(numericType);
                        mShowNumericInfos.Add((showBuffID, buffValue, true));
                    }
                }
            }

            // An all call hands back the cached list itself, so a caller that modifies it also
            // modifies the cache.
            if (isAll)
                return mShowNumericInfos;

            // A non-all call copies rows up to the first arena row. Arena rows are only ever
            // appended after the normal rows, so stopping there leaves out exactly the arena rows.
            var retList = new List<(int typeID, long power, bool isOnlyShowArena)>();
            foreach (var info in mShowNumericInfos) //战斗buff 
            {
                if (info.isOnlyShowArena)
                    break;
                retList.Add(info);
            }
            return retList;
        }

        /// <summary>
        /// 获取基地赛季buff要显示的伤害
        /// </summary>
        /// <param name="seasonID"></param>
        /// <returns></returns>
        public List<(int typeID, long power)> GetShowSeasonNumericInfos(int seasonID)
        {
            // With no kvk config for the season the list stays empty. Otherwise the season's
            // MonsterBattleDeBuff template supplies the attribute read from the fight numerics.
            if (mShowSeasonNumericInfos == null)
            {
                GameCommon.Numeric.NumericValueDictionary fightingNumeric = GetFightNumeric();
                mShowSeasonNumericInfos = new List<(int typeID, long power)>();
                //基建赛季伤害减免
                var kvkCfg = GameCommon.Cfg.CKvkTemplate.I(seasonID);
                if (kvkCfg != null)
                {
                    var buffCfg = GameCommon.Cfg.CBuffTemplate.I(kvkCfg.MonsterBattleDeBuff);
                    long buffValue = 0;
                    if (buffCfg != null)
                    {
                        buffValue = fightingNumeric.GetAsLong(buffCfg.AttrID);
                    }

                    // A zero value adds no row, so the season list holds at most one row.
                    if (buffValue != 0)
                        mShowSeasonNumericInfos.Add((kvkCfg.MonsterBattleDeBuff, buffValue));
                }
            }

            return mShowSeasonNumericInfos;
        }

        /// <summary>
        /// 获取要显示的英雄技能
        /// </summary>
        /// <returns></returns>
        public List<(int id, long count, string skillDesc, ReplayMapUnitData mapUnitData)> GetShowHeroSkillTriggerInfos()
        {
            // heroDatas takes precedence, and skillIDs is read only when heroDatas is null or
            // empty. In both paths, skills with no CHeroSkill config are left out.
            if (mShowHeroSkillTriggerInfos == null)
            {
                mShowHeroSkillTriggerInfos = new List<(int skillID, long count, string skillDesc, ReplayMapUnitData mapUnitData)>();
                if (this.heroDatas?.Count > 0)
                {
                    foreach (MapHeroData heroData in this.heroDatas)
                    {
                        foreach (var skillID in heroData.skillCfgIDs)
                        {
                            long count = GetSkillTriggerCount(skillID);
                            var skillCfg = GameCommon.Cfg.CHeroSkill.I(skillID);
                            // When the config's SkillId is 8001 the count is capped at 1. For
                            // example, 3 recorded triggers show as 1, while 0 stays 0.
                            if (skillCfg != null)
                            {
                                //老版本协议没有保底数据,新版本需要保障保底,读取时需要兼容
                                if (skillCfg.SkillId == 8001)
                                    count = System.Math.Min(count, 1);
                                // Active skills show the text key in place of a description. Other
                                // skills get a description for the hero's star level and star
                                // step.
                                string desc = GameCommon.Hero.HeroUtils.CheckIsActiveSkill(skillID) 
                                        ? "Text_BattleReplay_Hero_Not_Skill"
                                        : UI.UIHelper.GetHeroSkillDesc(skillID, heroData.starLevel, heroData.starStep);
                                // The owner entry carries the hero itself, so the display can
                                // reach its data.
                                mShowHeroSkillTriggerInfos.Add((skillID, count, desc, new ReplayMapUnitData() { mapHeroData = heroData }));
                            }
                        }
                    }
                }
                else if (this.skillIDs.Count > 0)//兼容老版本协议数据
                {
                    // Fallback rows use star level and step 0. Their owner records this unit's
                    // unitType and typeID in place of a hero.
                    foreach (var skillID in this.skillIDs)
                    {
                        long count = GetSkillTriggerCount(skillID);
                        var skillCfg = GameCommon.Cfg.CHeroSkill.I(skillID);
                        if (skillCfg != null)
                        {
                            //老版本协议没有保底数据,新版本需要保障保底,读取时需要兼容
                            if (skillCfg.SkillId == 8001)
                                count = System.Math.Min(count, 1);

                            string desc = UI.UIHelper.GetHeroSkillDesc(skillID, 0, 0);
                            mShowHeroSkillTriggerInfos.Add((skillID, count, desc, new ReplayMapUnitData() { unitType = this.unitType, typeId = this.typeID }));
                        }
                    }
                }
            }

            return mShowHeroSkillTriggerInfos;
        }

        /// <summary>
        /// 获取要显示的船只技能
        /// </summary>
        /// <returns></returns>
        public List<(int id, long count, string skillDesc)> GetShowShipSkillTriggerInfos()
        {
            // Every ship skill gets a row, with no config check, and its description is built
            // without star data. Without shipData the list stays empty.
            if (mShowShipSkillTriggerInfos == null)
            {
                mShowShipSkillTriggerInfos = new List<(int id, long count, string skillDesc)>();
                if (this.shipData != null)
                {
                    foreach (var skillID in this.shipData.skillIds)
                    {
                        long count = GetSkillTriggerCount(skillID);
                        string desc = UI.UIHelper.GetHeroSkillDesc(skillID);
                        mShowShipSkillTriggerInfos.Add((skillID, count, desc));
                    }
                }
            }

            return mShowShipSkillTriggerInfos;
        }

        public long leaderPlayerID { get; set; }
        public int unitType { get; set; }
        public int typeID { get; set; }
        public int shipSkinID { get; set; }
        /// <summary>
        /// Keyed per troop; GetFightNumeric sums all values regardless of key.
        /// </summary>
        public Dictionary<string, MapNumericData> troopNumericData { get; private set; } = new Dictionary<string, MapNumericData>();
        public List<MapHeroData> heroDatas { get; private set; } = new List<MapHeroData>();

        //废弃字段,新版本这个是单个玩家的技能信息
        public List<int> skillIDs { get; private set; } = new List<int>();
        /// <summary>
        /// Written as int-to-int map entries; a zero key or value is simply left out of its entry.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
        public long totalPower { get; set; }
        public long startPower { get; set; }
        public long curPower { get; set; }
        public bool battleResult { get; set; }
        public List<long> joinPlayerIDs { get; private set; } = new List<long>();
        public long arenaScore { get; set; }
        public MailSummaryUnionInfo unionInfo { get; set; }
        public long arenaObtainScore { get; set; }
        /// <summary>
        /// Source of the trigger counts and event scores read by GetEventScore.
        /// </summary>
        public ReplayFightBattleResultInfo scoreInfos { get; set; }
        public long unitID { get; set; }
        public bool skillTriggerGuaranteed { get; set; }
        public ShipMapData shipData { get; set; }
        public string name { get; set; } = "";
        public Dictionary<int, SkillTriggerData> skillTriggerData { get; private set; } = new Dictionary<int, SkillTriggerData>();
        /// <summary>兼容整合后的战斗类型记录</summary>
        public TroopBattleType battleType { get; set; } = TroopBattleType.None;
        /// <summary>
        /// Writes each field as a tag and then its value. The tag is the field number times 8 plus
        /// the wire type: 8 is field 1 as a varint, and 42 is field 5 as length-delimited. Scalars
        /// equal to 0, false, an empty string or None are left out, and so are null messages.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (leaderPlayerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(leaderPlayerID);
            }
            if (unitType != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(unitType);
            }
            if (typeID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(typeID);
            }
            if (shipSkinID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(shipSkinID);
            }
            // Each dictionary entry is written as its own nested message with the key as field 1
            // (tag 10) and the value as field 2 (tag 18), the usual protobuf map layout. An empty
            // key or null value is omitted inside the entry.
            foreach (var item in troopNumericData)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    item.Value?.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            foreach (var item in heroDatas)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
            // skillIDs is written packed under one tag. Tag 58 is emitted even for an empty list,
            // then with an empty body.
            writer.WriteTag(58);
            writer.WriteMessageStart();
            foreach (var item in skillIDs)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
            foreach (var item in soldiers)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }
            if (totalPower != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(totalPower);
            }
            if (startPower != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt64(startPower);
            }
            if (curPower != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt64(curPower);
            }
            if (battleResult != false)
            {
                writer.WriteTag(96);
                writer.WriteBool(battleResult);
            }
            // joinPlayerIDs is packed like skillIDs, so tag 106 is always written.
            writer.WriteTag(106);
            writer.WriteMessageStart();
            foreach (var item in joinPlayerIDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            if (arenaScore != 0)
            {
                writer.WriteTag(112);
                writer.WriteInt64(arenaScore);
            }
            if (unionInfo != null)
            {
                writer.WriteTag(122);
                writer.WriteMessageStart();
                unionInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (arenaObtainScore != 0)
            {
                // Field 16 as a varint gives tag 128, the first tag needing two bytes.
                writer.WriteTag(128);
                writer.WriteInt64(arenaObtainScore);
            }
            if (scoreInfos != null)
            {
                writer.WriteTag(138);
                writer.WriteMessageStart();
                scoreInfos?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (unitID != 0)
            {
                writer.WriteTag(144);
                writer.WriteInt64(unitID);
            }
            if (skillTriggerGuaranteed != false)
            {
                writer.WriteTag(152);
                writer.WriteBool(skillTriggerGuaranteed);
            }
            if (shipData != null)
            {
                writer.WriteTag(162);
                writer.WriteMessageStart();
                shipData?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(170);
                writer.WriteString(name);
            }
            foreach (var item in skillTriggerData)
            {
                writer.WriteTag(178);
                writer.WriteMessageStart();
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    item.Value?.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // Field 23 as a varint gives tag 184; the enum travels as its integer value.
            if (battleType != TroopBattleType.None)
            {
                writer.WriteTag(184);
                writer.WriteEnum((int)battleType);
            }
        }
        /// <summary>
        /// Clears every field to its default first, so fields absent from the input come out as
        /// defaults. Then it reads tags until ReadTag returns 0. Unknown tags are skipped with
        /// SkipLastField, so input carrying extra fields still decodes.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            leaderPlayerID = 0;
            unitType = 0;
            typeID = 0;
            shipSkinID = 0;
            troopNumericData.Clear();
            heroDatas.Clear();
            skillIDs.Clear();
            soldiers.Clear();
            totalPower = 0;
            startPower = 0;
            curPower = 0;
            battleResult = false;
            joinPlayerIDs.Clear();
            arenaScore = 0;
            unionInfo = null;
            arenaObtainScore = 0;
            scoreInfos = null;
            unitID = 0;
            skillTriggerGuaranteed = false;
            shipData = null;
            name = "";
            skillTriggerData.Clear();
            battleType = TroopBattleType.None;

            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        leaderPlayerID = reader.ReadInt64();
                        break;
                    case 16:
                        unitType = reader.ReadInt32();
                        break;
                    case 24:
                        typeID = reader.ReadInt32();
                        break;
                    case 32:
                        shipSkinID = reader.ReadInt32();
                        break;
                    // An entry missing its key keeps the empty string, and a missing value stays
                    // null. Dictionary.Add throws if the same key arrives twice.
                    case 42:
                        if (!reader.ReadMessageStart()) break;
                        var k = "";
                        MapNumericData v = null;
                        uint num2;
                        while ((num2 = reader.ReadTag()) != 0)
                        {
                            switch (num2)
                            {
                                case 10:
                                    k = reader.ReadString();
                                    break;
                                case 18:
                                    // The value object is created before ReadMessageStart, so an
                                    // empty MapNumericData is still stored when that call returns
                                    // false.
                                    v = new MapNumericData();
                                    if (!reader.ReadMessageStart()) break;
                                    v?.Decode(reader);
                                    reader.ReadMessageEnd();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        troopNumericData.Add(k, v);
                        reader.ReadMessageEnd();
                        break;
                    // The hero is added even when ReadMessageStart returns false, then as an empty
                    // MapHeroData.
                    case 50:
                        {
                            MapHeroData message = null;
                            message = new MapHeroData();
                            if (reader.ReadMessageStart())
                            {
                                message?.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            heroDatas.Add(message);
                            break;
                        }
                    // Packed ints are read one after another until the nested limit is reached.
                    case 58:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int item = reader.ReadInt32();
                                skillIDs.Add(item);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    // A soldiers entry missing its key or count falls back to 0 for that part; a
                    // repeated key makes Dictionary.Add throw.
                    case 66:
                        if (!reader.ReadMessageStart()) break;
                        var k2 = 0;
                        var v2 = 0;
                        uint num3;
                        while ((num3 = reader.ReadTag()) != 0)
                        {
                            switch (num3)
                            {
                                case 8:
                                    k2 = reader.ReadInt32();
                                    break;
                                case 16:
                                    v2 = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        soldiers.Add(k2, v2);
                        reader.ReadMessageEnd();
                        break;
                    case 72:
                        totalPower = reader.ReadInt64();
                        break;
                    case 80:
                        startPower = reader.ReadInt64();
                        break;
                    case 88:
                        curPower = reader.ReadInt64();
                        break;
                    case 96:
                        battleResult = reader.ReadBool();
                        break;
                    case 106:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                long item2 = reader.ReadInt64();
                                joinPlayerIDs.Add(item2);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 112:
                        arenaScore = reader.ReadInt64();
                        break;
                    case 122:
                        // As with scoreInfos and shipData, the object is assigned before
                        // ReadMessageStart. A false return therefore leaves an empty, non-null
                        // instance.
                        unionInfo = new MailSummaryUnionInfo();
                        if (!reader.ReadMessageStart()) break;
                        unionInfo.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    case 128:
                        arenaObtainScore = reader.ReadInt64();
                        break;
                    case 138:
                        scoreInfos = new ReplayFightBattleResultInfo();
                        if (!reader.ReadMessageStart()) break;
                        scoreInfos.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    case 144:
                        unitID = reader.ReadInt64();
                        break;
                    case 152:
                        skillTriggerGuaranteed = reader.ReadBool();
                        break;
                    case 162:
                        shipData = new ShipMapData();
                        if (!reader.ReadMessageStart()) break;
                        shipData.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    case 170:
                        name = reader.ReadString();
                        break;
                    // Skill trigger entries follow the same map layout: key as tag 8, nested
                    // SkillTriggerData as tag 18, with 0 and null as fallbacks.
                    case 178:
                        if (!reader.ReadMessageStart()) break;
                        var k3 = 0;
                        SkillTriggerData v3 = null;
                        uint num4;
                        while ((num4 = reader.ReadTag()) != 0)
                        {
                            switch (num4)
                            {
                                case 8:
                                    k3 = reader.ReadInt32();
                                    break;
                                case 18:
                                    v3 = new SkillTriggerData();
                                    if (!reader.ReadMessageStart()) break;
                                    v3.Decode(reader);
                                    reader.ReadMessageEnd();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        skillTriggerData.Add(k3, v3);
                        reader.ReadMessageEnd();
                        break;
                    case 184:
                        battleType = (TroopBattleType)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Sets the same defaults as the start of Decode. A new field has to be added here, in
        /// Decode's reset block, and in Encode.
        /// </summary>
        public void Reset()
        {
            leaderPlayerID = 0;
            unitType = 0;
            typeID = 0;
            shipSkinID = 0;
            troopNumericData.Clear();
            heroDatas.Clear();
            skillIDs.Clear();
            soldiers.Clear();
            totalPower = 0;
            startPower = 0;
            curPower = 0;
            battleResult = false;
            joinPlayerIDs.Clear();
            arenaScore = 0;
            unionInfo = null;
            arenaObtainScore = 0;
            scoreInfos = null;
            unitID = 0;
            skillTriggerGuaranteed = false;
            shipData = null;
            name = "";
            skillTriggerData.Clear();
            battleType = TroopBattleType.None;
        }
        /// <summary>
        /// Owner of a hero skill row. The heroDatas path sets only mapHeroData, and the skillIDs
        /// path sets only unitType and typeId.
        /// </summary>
        public class ReplayMapUnitData
        {
            public MapHeroData mapHeroData;
            public int unitType;
            public int typeId;
        }
    }
}
