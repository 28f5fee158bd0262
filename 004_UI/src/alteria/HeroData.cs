/*
 * Holds one hero's stored state, converts it to and from protobuf wire format, and derives the
 * hero's computed stats for display. The numbered properties are the wire fields, and Encode,
 * Decode and Reset each walk them in the same order, with maps and the talent set sent as nested
 * length-delimited records. AtkPct, DefPct, PowerCap, HeroLevel and HeroSkillLevel all read
 * HeroNumeric. HeroNumeric is built once, either from another player's data given through
 * SetOtherHeroesData or, when none was given, from the local player's HeroMeta. Because the result
 * is cached, the other-player inputs must be set before the first read, and UpdateHeroNumeric is
 * the way to rebuild it.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// IMessage implemented by hand. Members marked BsonIgnore are left out of MongoDB BSON
    /// mapping, and Encode writes none of them either, so they exist only at runtime.
    /// </summary>
    public sealed class HeroData: IMessage {
        /// <summary>
        /// The four other* fields stay null until SetOtherHeroesData is called. A non-null
        /// otherHeroesData is what switches HeroesData, the season inputs, the extra data and the
        /// group bonus in AtkPct and DefPct from the local player's data to the shown player's
        /// data.
        /// </summary>
        [BsonIgnore]
        DataModel.HeroesData otherHeroesData;
        [BsonIgnore]
        int? otherSeasonNum;
        [BsonIgnore]
        long? otherSeasonHeroVal;
        [BsonIgnore]
        HeroExtraInfo otherHeroExtraInfo;

        /// <summary>
        /// Cache behind HeroNumeric, where null means not yet computed. It is filled lazily on
        /// first read or replaced by UpdateHeroNumeric, and nothing in this class sets it back to
        /// null.
        /// </summary>
        [BsonIgnore]
        public GameCommon.Numeric.NumericValueDictionary mHeroNumeric = null;
        //注意别直接增删改这2个字段，监听逻辑那边有重要数据判断
        [BsonIgnore]
        public bool haveFavorLevelReward = false;

        ///更新天赋数据，添加新的
        public void UpdateTalent()
        {
            // Adds each talent from the hero config whose star requirement is met. IDs already in
            // the set stay, and this method never removes any, so a lower star count does not
            // relock a talent. A missing hero config returns with no change.
            var heroCfg =  GameCommon.Cfg.CHero.I(this.cfgID);
            if(heroCfg == null)return;

            // Stars counted from both starLevel and starStep by the shared helper, then compared
            // against each talent's NeedsStar.
            var nowHaveStars = GameCommon.Hero.HeroUtils.GetHaveStar(starLevel, this.starStep);
            foreach(int talentCfgID in heroCfg.HeroTalent)
            {
                var talentCfg =  GameCommon.Cfg.CHeroTalent.I(talentCfgID);
                if(talentCfg==null)continue;
                // A talent with a non-zero TrialMonster is skipped here whatever the star count,
                // and a missing talent config is skipped as well.
                if(talentCfg.TrialMonster!=0)continue;
                // The test is inclusive, so a talent needing 3 stars unlocks at exactly 3. Adding
                // to the HashSet twice leaves one entry.
                if(talentCfg.NeedsStar<=nowHaveStars)
                    this.unlockTalentIDs.Add(talentCfgID);
            }
        }

        /// <summary>
        /// 设置用于资料卡展示别的玩家英雄基础数据
        /// </summary>
        public void SetOtherHeroesData(DataModel.HeroesData heroesData, int seasonNum,long seasonHeroVal, HeroExtraInfo extraData)
        {
            // Only stores the given references. The cached mHeroNumeric is not cleared here, so
            // call this before HeroNumeric is first read, or follow it with UpdateHeroNumeric, or
            // the stats keep their earlier values.
            this.otherHeroesData = heroesData;
            this.otherSeasonNum = seasonNum;
            this.otherSeasonHeroVal = seasonHeroVal;
            this.otherHeroExtraInfo = extraData;
        }

        /// <summary>
        /// Falls back to the local player's heroes data whenever no other player's data has been
        /// set.
        /// </summary>
        [BsonIgnore]
        DataModel.HeroesData HeroesData => otherHeroesData ?? Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroesData();

        /// <summary>
        /// 更新好感度等级奖励标记
        /// </summary>
        public void UpdateData()
        {
            //如果没领过好感度奖励表，落后判断没意义，还是以红点判断的为准
            haveFavorLevelReward = false;
            // Once any favor reward level is recorded as received, the flag only tells whether the
            // current level is ahead of it. For example, favorLevel 5 with receivedFavorLevel 3
            // gives true, and 3 with 3 gives false.
            if(receivedFavorLevel>0)
            {
                haveFavorLevelReward = favorLevel>receivedFavorLevel;
                return;
            }

            // Otherwise each level from 1 up to favorLevel is checked, and a level missing from
            // favorLevelRewards counts as unclaimed. For example, favorLevel 3 with entries
            // {1:true, 2:true} gives true because level 3 has no entry. favorLevel 0 skips the
            // loop and leaves false.
            for(int i=1; i<=favorLevel; ++i)
            {
                if(!this.favorLevelRewards.GetValueOrDefault(i,false))
                {
                    haveFavorLevelReward=true;
                    break;
                }
            }
        }


        /// <summary>
        /// Read from the computed numeric cache, not from the powerCap wire field. Only
        /// UpdateHeroNumeric sets both, while Decode and Reset change powerCap alone.
        /// </summary>
        [BsonIgnore]
        public long PowerCap
        {
            get
            {
                return HeroNumeric.PowerCap;
            }
        }


        /// <summary>
        /// 攻击力加成pct
        /// </summary>
        [BsonIgnore]
        public long AtkPct
        {
            get
            {
                // SoldierType already takes convertedSoldierType into account, so the bonus
                // follows a converted hero's new soldier type.
                int heroMainSoldierType = SoldierType;
                long crossSeasonAddPct = 0;
                // The group bonus comes from the local player's NumericMeta, so it is added only
                // for the player's own heroes. A hero shown from another player's data gets 0
                // here.
                if (otherHeroesData == null)
                {
                    var group = GameCommon.Cfg.CHero.I(cfgID).HeroGroup;
                    var numericExtraTypeId = GameCommon.Numeric.NumericUtils.NewNumericTypeID(0, 7, 4, group);
                    crossSeasonAddPct = Logic.G.Player.GetMeta<Logic.NumericMeta>().NumericData.GetAsLong(numericExtraTypeId);
                }

                var numericTypeId = GameCommon.Numeric.NumericUtils.NewNumericTypeID(0, 2, 2000, heroMainSoldierType);
                // Result is the hero's own percentage for its main soldier type plus the group
                // bonus.
                return HeroNumeric.GetNumericPct(numericTypeId) + crossSeasonAddPct;
            }
        }

        /// <summary>
        /// 防御力加成pct
        /// </summary>
        [BsonIgnore]
        public long DefPct
        {
            get
            {
                int heroMainSoldierType = SoldierType;
                // Same construction as AtkPct with the defence type ids. Here the soldier-type id
                // is built before the group-bonus branch instead of after it, which does not
                // change the result.
                var numericTypeId = GameCommon.Numeric.NumericUtils.NewNumericTypeID(0, 2, 2001, heroMainSoldierType);
                long crossSeasonAddPct = 0;
                // As in AtkPct, the group bonus applies only when no other player's data is set.
                if (otherHeroesData == null)
                {
                    var group = GameCommon.Cfg.CHero.I(cfgID).HeroGroup;
                    var numericExtraTypeId = GameCommon.Numeric.NumericUtils.NewNumericTypeID(0, 7, 5, group);
                    crossSeasonAddPct = Logic.G.Player.GetMeta<Logic.NumericMeta>().NumericData.GetAsLong(numericExtraTypeId);
                }

                return HeroNumeric.GetNumericPct(numericTypeId) + crossSeasonAddPct;
            }
        }

        ///英雄技能等级
        [BsonIgnore]
        public long HeroSkillLevel
        {
            get
            {
                // Reading this goes through HeroNumeric, so the first access runs the full stat
                // build.
                return this.HeroNumeric.HeroSkillLevel;
            }
        }

        /// <summary>
        /// 英雄等级
        /// </summary>
        [BsonIgnore]
        public long HeroLevel
        {
            get
            {
                // Like HeroSkillLevel, this comes from the numeric cache rather than the level
                // wire field.
                return this.HeroNumeric.HeroLevel;
            }
        }

        /// <summary>
        /// Rebuilds the numeric cache from the season inputs passed in, not the stored other-player
        /// or local ones. It also writes the resulting power into the powerCap wire field so the
        /// next Encode carries it. HeroesData still picks other-player data when that was set.
        /// </summary>
        public void UpdateHeroNumeric(int seasonNum, long seasonHeroVal, TroopCalcNumericExtraData extraData)
        {
            var heroesData = HeroesData;
            // The pooled dictionary is disposed when the method exits, and both the converted
            // cache and powerCap are read from it before then.
            using var poolNumeric = GameCommon.Pool.DictionaryPool<int, long>.Get(out Dictionary<int, long> heroNumeric);
            GameCommon.Hero.HeroUtils.GetHeroAffixInfos(seasonNum, seasonHeroVal, heroesData, this, ref heroNumeric, HeroNumericEffectType.All, 0, GameCommon.Const.HeroRecommendSceneType.None, true, extraData);
            this.mHeroNumeric = GameCommon.Numeric.NumericUtils.ConvertAffixToNumericValueDictionary(heroNumeric);
            // A missing PowerCap entry gives 0, which Encode then leaves out.
            this.powerCap = heroNumeric.GetValueOrDefault((int)GameCommon.TroopNumeric.PowerCap);
        }

        /// <summary>
        /// 英雄属性
        /// </summary>
        [BsonIgnore]
        public GameCommon.Numeric.NumericValueDictionary HeroNumeric
        {
            get
            {
                // Built only once. Later changes to level, stars, equips or the other-player
                // inputs do not show here until UpdateHeroNumeric replaces the cache.
                if(this.mHeroNumeric==null)
                {
                    var heroesData = HeroesData;
                    int seasonNum = 0;
                    // Season number and season value each come from SetOtherHeroesData when given,
                    // and otherwise from the local HeroMeta. The two are chosen separately.
                    if (otherSeasonNum != null)
                    {
                        seasonNum = otherSeasonNum.Value;
                    }
                    else
                    {
                        seasonNum = Logic.G.Player.GetMeta<Logic.HeroMeta>().SeasonNum;
                    }

                    long seasonHeroVal = 0;
                    if (otherSeasonHeroVal != null)
                    {
                        seasonHeroVal = otherSeasonHeroVal.Value;
                    }
                    else
                    {
                        seasonHeroVal = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetSeasonHeroVal(this.cfgID);
                    }

                    // For another player's hero the extra data comes from the supplied
                    // HeroExtraInfo and is null when none was given. For a local hero it is looked
                    // up by this hero's id.
                    TroopCalcNumericExtraData extraData = otherHeroesData != null ? otherHeroExtraInfo?.extraData : Logic.G.Player.GetMeta<Logic.HeroMeta>().GetTroopCalcNumericExtraData(this.id);

                    using var poolNumeric = GameCommon.Pool.DictionaryPool<int, long>.Get(out Dictionary<int, long> heroNumeric);
                    // Same call as in UpdateHeroNumeric, so both paths build the same kind of stat
                    // set from their inputs.
                    GameCommon.Hero.HeroUtils.GetHeroAffixInfos(seasonNum, seasonHeroVal, heroesData, this, ref heroNumeric, HeroNumericEffectType.All, 0, GameCommon.Const.HeroRecommendSceneType.None, true, extraData);
                    this.mHeroNumeric = GameCommon.Numeric.NumericUtils.ConvertAffixToNumericValueDictionary(heroNumeric);
                }
                return this.mHeroNumeric;
            }
        }

        /// <summary>
        /// A dressCfgID of 0 means no skin is set, so the hero's own cfgID is used. Any other value
        /// is returned as is.
        /// </summary>
        [BsonIgnore]
        public int DressID => dressCfgID == 0 ? cfgID : dressCfgID;

        public HeroData Clone()
        {
            // Delegates the copy to the shared proto helper.
            return GameCommon.ProtoUtility.Clone(this);
        }

        [BsonIgnore]
        public int SoldierType
        {
            get
            {
                // A convertedSoldierType of 0 means not converted, and the config's soldier type
                // applies. Any other value overrides it.
                if (convertedSoldierType == 0)
                    return GameCommon.Cfg.CHero.I(this.cfgID).Soldier;
                else
                    return convertedSoldierType;
            }
        }



        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Id  服务器生成</summary>
        public long id { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Cfg_Id  策划填写</summary>
        public int cfgID { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Level  策划填写</summary>
        public int level { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Break_Level  策划填写</summary>
        public int breakLevel { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Star_Level  策划填写</summary>
        public int starLevel { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Star_Step  策划填写</summary>
        public int starStep { get; set; }
        /// <summary>Key:策划填写 礼物物品id Value:培养奖励物品id</summary>
        public Dictionary<int, int> giftItemIDs { get; private set; } = new Dictionary<int, int>();
        /// <summary>(short)GameCommon.HeroData.Prop.Favor_Level  策划填写</summary>
        public int favorLevel { get; set; }
        /// <summary>(short)GameCommon.HeroData.Prop.Favor_Exp  策划填写</summary>
        public int favorExp { get; set; }
        /// <summary>key:策划填写 等级;value策划填写 是否已领取</summary>
        public Dictionary<int, bool> favorLevelRewards { get; private set; } = new Dictionary<int, bool>();
        /// <summary>(short)GameCommon.HeroData.Prop.Main_Skill_Level  策划填写</summary>
        public int mainSkillLevel { get; set; }
        /// <summary>key:策划填写 装备位置(定位装备); value:策划填写 装备id</summary>
        public Dictionary<int, long> equips { get; private set; } = new Dictionary<int, long>();
        /// <summary>(short)GameCommon.HeroData.Prop.Extra_Level  策划填写</summary>
        public int extraLevel { get; set; }
        /// <summary>(short)GameCommon.HeroData.Prop.Extra_Main_Skill_Level  策划填写</summary>
        public int extraMainSkillLevel { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.ConvertedSoldierType  策划填写</summary>
        public int convertedSoldierType { get; set; }
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.Skill_Level  策划填写</summary>
        public Dictionary<int, int> extraSkillLevels { get; private set; } = new Dictionary<int, int>();
        /// <summary>策划填写 皮肤配置id  (short)GameCommon.HeroData.Prop.Dress_Cfg_Id</summary>
        public int dressCfgID { get; set; }
        /// <summary>(short)GameCommon.HeroData.Prop.Power_Cap  策划填写</summary>
        public long powerCap { get; set; }
        /// <summary>(short)GameCommon.HeroData.Prop.Received_Favor_Level  策划填写</summary>
        public int receivedFavorLevel { get; set; }
        /// <summary>(short)GameCommon.HeroData.Prop.Skill_Level  策划填写</summary>
        public Dictionary<int, int> skillLevels { get; private set; } = new Dictionary<int, int>();
        /// <summary>编辑器属性 (short)GameCommon.HeroData.Prop.BuildingLevel  策划填写</summary>
        public int buildingLevel { get; set; }
        /// <summary>天赋</summary>
        public HashSet<int> unlockTalentIDs { get; private set; } = new HashSet<int>();


        /// <summary>
        /// Writes each scalar only when it is non-zero, each map entry as its own length-delimited
        /// record, and the talent set last. Field numbers 11 and 13 are not used. Each tag is the
        /// field number shifted left three bits, ORed with the wire type; for example, field 20 as
        /// varint gives 160, and field 7 length-delimited gives 58.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (id != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt64(id);
            }
            if (cfgID != 0)
            {
                writer.WriteTag((2 << 3) | 0);
                writer.WriteInt32(cfgID);
            }
            if (level != 0)
            {
                writer.WriteTag((3 << 3) | 0);
                writer.WriteInt32(level);
            }
            if (breakLevel != 0)
            {
                writer.WriteTag((4 << 3) | 0);
                writer.WriteInt32(breakLevel);
            }
            if (starLevel != 0)
            {
                writer.WriteTag((5 << 3) | 0);
                writer.WriteInt32(starLevel);
            }
            if (starStep != 0)
            {
                writer.WriteTag((6 << 3) | 0);
                writer.WriteInt32(starStep);
            }
            // Each gift entry becomes one field-7 record holding the key as field 1 (tag 8) and
            // the value as field 2 (tag 16). A zero key or value is left out and reads back as 0.
            // An empty dictionary writes nothing.
            foreach (var keyValuePair in giftItemIDs)
            {
                writer.WriteTag((7 << 3) | 2);//Fixed32:5, Fixed64:1, LengthDelimited:2
                writer.WriteMessageStart();//messgae start length...ignore
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();//messgae end ignore
            }
            if (favorLevel != 0)
            {
                writer.WriteTag((8 << 3) | 0);
                writer.WriteInt32(favorLevel);
            }
            if (favorExp != 0)
            {
                writer.WriteTag((9 << 3) | 0);
                writer.WriteInt32(favorExp);
            }
            // Same entry layout as the gift map, under field 10.
            foreach (var keyValuePair in favorLevelRewards)
            {
                writer.WriteTag((10 << 3) | 2);//Fixed32:5, Fixed64:1, LengthDelimited:2
                writer.WriteMessageStart();//messgae start length...ignore
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(keyValuePair.Key);
                }
                // A false flag is not written, so an entry such as {4:false} is sent as its key
                // alone and decodes back to false.
                if (keyValuePair.Value != default)
                {
                    writer.WriteTag(16);
                    writer.WriteBool(keyValuePair.Value);
                }
                writer.WriteMessageEnd();//messgae end ignore
            }
            if (mainSkillLevel != 0)
            {
                writer.WriteTag((12 << 3) | 0);
                writer.WriteInt32(mainSkillLevel);
            }
            // Equip values are 64-bit, so the value is written with WriteInt64 while the slot key
            // stays 32-bit.
            foreach (var keyValuePair in equips)
            {
                writer.WriteTag((14 << 3) | 2);//Fixed32:5, Fixed64:1, LengthDelimited:2
                writer.WriteMessageStart();//messgae start length...ignore
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(keyValuePair.Value);
                }
                writer.WriteMessageEnd();//messgae end ignore
            }
            if (extraLevel != 0)
            {
                writer.WriteTag((15 << 3) | 0);
                writer.WriteInt32(extraLevel);
            }
            if (extraMainSkillLevel != 0)
            {
                writer.WriteTag((16 << 3) | 0);
                writer.WriteInt32(extraMainSkillLevel);
            }
            if (convertedSoldierType != 0)
            {
                writer.WriteTag((17 << 3) | 0);
                writer.WriteInt32(convertedSoldierType);
            }
            // Extra and base skill levels use the same int-to-int entry layout as gifts, under
            // fields 18 and 22.
            foreach (var keyValuePair in extraSkillLevels)
            {
                writer.WriteTag((18 << 3) | 2);//Fixed32:5, Fixed64:1, LengthDelimited:2
                writer.WriteMessageStart();//messgae start length...ignore
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();//messgae end ignore
            }
            if (dressCfgID != 0)
            {
                writer.WriteTag((19 << 3) | 0);
                writer.WriteInt32(dressCfgID);
            }
            if (powerCap != 0)
            {
                writer.WriteTag((20 << 3) | 0);
                writer.WriteInt64(powerCap);
            }
            if (receivedFavorLevel != 0)
            {
                writer.WriteTag((21 << 3) | 0);
                writer.WriteInt32(receivedFavorLevel);
            }
            foreach (var keyValuePair in skillLevels)
            {
                writer.WriteTag((22 << 3) | 2);//Fixed32:5, Fixed64:1, LengthDelimited:2
                writer.WriteMessageStart();//messgae start length...ignore
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();//messgae end ignore
            }
            if (buildingLevel != 0)
            {
                writer.WriteTag((23 << 3) | 0);
                writer.WriteInt32(buildingLevel);
            }
            // Unlike every other field, this one is written even when the set is empty. It is a
            // packed run of varints with no per-item tags, so an empty set gives a zero-length
            // record.
            writer.WriteTag((24 << 3) | 2);
            writer.WriteMessageStart();
            foreach (var item in unlockTalentIDs) { writer.WriteInt32(item); }
            writer.WriteMessageEnd();
        }

        /// <summary>
        /// Starts by zeroing every wire field and emptying every collection, so fields absent from
        /// the stream end at their defaults instead of keeping old values. BsonIgnore state,
        /// including the numeric cache and the other-player inputs, is not touched. Reads until
        /// ReadTag returns 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            id = 0;
            cfgID = 0;
            level = 0;
            breakLevel = 0;
            starLevel = 0;
            starStep = 0;
            giftItemIDs.Clear();
            favorLevel = 0;
            favorExp = 0;
            favorLevelRewards.Clear();
            mainSkillLevel = 0;
            equips.Clear();
            extraLevel = 0;
            extraMainSkillLevel = 0;
            convertedSoldierType = 0;
            extraSkillLevels.Clear();
            dressCfgID = 0;
            powerCap = 0;
            receivedFavorLevel = 0;
            skillLevels.Clear();
            buildingLevel = 0;
            unlockTalentIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)//VarInt=0 Fixed64=1 LengthDelimited=2 StartGroup=3 EndGroup=4 Fixed32=5
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            id = reader.ReadInt64();
                            break;
                        }
                    case (2 << 3) | 0:
                        {
                            cfgID = reader.ReadInt32();
                            break;
                        }
                    case (3 << 3) | 0:
                        {
                            level = reader.ReadInt32();
                            break;
                        }
                    case (4 << 3) | 0:
                        {
                            breakLevel = reader.ReadInt32();
                            break;
                        }
                    case (5 << 3) | 0:
                        {
                            starLevel = reader.ReadInt32();
                            break;
                        }
                    case (6 << 3) | 0:
                        {
                            starStep = reader.ReadInt32();
                            break;
                        }
                    case (7 << 3) | 2:
                        {
                            // Each entry record is read as a nested message whose inner loop runs
                            // to that record's end. The key and value default to 0 when left out.
                            // Dictionary.Add throws if the same key appears twice in one stream.
                            if (reader.ReadMessageStart())
                            {
                                int key = 0; int value = 0;
                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt32();
                                            break;
                                        default:
                                            // An unknown tag inside an entry is skipped, so extra
                                            // entry fields do not break the read.
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                this.giftItemIDs.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case (8 << 3) | 0:
                        {
                            favorLevel = reader.ReadInt32();
                            break;
                        }
                    case (9 << 3) | 0:
                        {
                            favorExp = reader.ReadInt32();
                            break;
                        }
                    case (10 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0; bool value = false;
                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadBool();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Same entry handling as gifts, with the value read as a bool that
                                // defaults to false.
                                this.favorLevelRewards.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case (12 << 3) | 0:
                        {
                            mainSkillLevel = reader.ReadInt32();
                            break;
                        }
                    case (14 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0; long value = 0;
                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Equip values are read with ReadInt64 to match how Encode writes
                                // them.
                                this.equips.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case (15 << 3) | 0:
                        {
                            extraLevel = reader.ReadInt32();
                            break;
                        }
                    case (16 << 3) | 0:
                        {
                            extraMainSkillLevel = reader.ReadInt32();
                            break;
                        }
                    case (17 << 3) | 0:
                        {
                            convertedSoldierType = reader.ReadInt32();
                            break;
                        }
                    case (18 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0; int value = 0;
                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                this.extraSkillLevels.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case (19 << 3) | 0:
                        {
                            dressCfgID = reader.ReadInt32();
                            break;
                        }
                    case (20 << 3) | 0:
                        {
                            powerCap = reader.ReadInt64();
                            break;
                        }
                    case (21 << 3) | 0:
                        {
                            receivedFavorLevel = reader.ReadInt32();
                            break;
                        }
                    case (22 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0; int value = 0;
                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                this.skillLevels.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case (23 << 3) | 0:
                        {
                            buildingLevel = reader.ReadInt32();
                            break;
                        }
                    case (24 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Reads packed varints until the record's length limit is reached.
                                // A zero-length record adds nothing, and repeated IDs collapse in
                                // the set.
                                while (!reader.ReachedLimit)
                                {
                                    int unlockTalentID = reader.ReadInt32();
                                    unlockTalentIDs.Add(unlockTalentID);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        // Unknown top-level fields are skipped, so a stream with extra fields
                        // still decodes.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same wire fields to the same defaults as the start of Decode. mHeroNumeric,
        /// haveFavorLevelReward and the other-player inputs are left as they were.
        /// </summary>
        public void Reset()
        {
            id = 0;
            cfgID = 0;
            level = 0;
            breakLevel = 0;
            starLevel = 0;
            starStep = 0;
            giftItemIDs.Clear();
            favorLevel = 0;
            favorExp = 0;
            favorLevelRewards.Clear();
            mainSkillLevel = 0;
            equips.Clear();
            extraLevel = 0;
            extraMainSkillLevel = 0;
            convertedSoldierType = 0;
            extraSkillLevels.Clear();
            dressCfgID = 0;
            powerCap = 0;
            receivedFavorLevel = 0;
            skillLevels.Clear();
            buildingLevel = 0;
            unlockTalentIDs.Clear();
        }
    }

}
