/*
 * Defines protobuf-style message classes for items worn by heroes, heroes shown on the map, and
 * battle mail reports. Each class writes and reads its own wire format through CodedOutputStream
 * and CodedInputStream. Encode writes each non-default field as a tag plus value and nests child
 * messages between WriteMessageStart and WriteMessageEnd. Decode first resets its serialized
 * fields to their defaults, then reads tags until ReadTag returns 0, skipping unknown ones; Reset
 * restores the same defaults. Messages nest: a battle mail holds troop battle info for each side,
 * which holds troop info, which holds hero data, which holds a dictionary of HeroMapEquipData
 * entries.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using MongoDB.Bson.Serialization.Attributes;
using alteria;

#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace alteria {
  #region Messages
  /// <summary>
  /// 典籍佩戴信息
  /// </summary>
  public sealed class HeroEquipData : GARBEZO.Google.Protobuf.IMessage, Logic.IIDVal {
    /// <summary>
    /// Looks up this item's config by cfgId, then uses the config's LevelData as a key into the
    /// level table's per-group maximum levels. The item is at max when normalLevel has reached that
    /// maximum; for example, with a group maximum of 10, a level of 10 gives true and 9 gives
    /// false.
    /// </summary>
    public bool IsMaxLevel()
    {
      var cfg = GameCommon.Cfg.CHeroEquip.I(this.cfgId);
      // GetValueOrDefault falls back to 0 when the group has no entry, so an unknown group makes
      // any non-negative normalLevel count as max level.
      var maxLevel = GameCommon.Cfg.CHeroEquipLevel.Instance.GroupMaxLevels.GetValueOrDefault<int, int>(cfg.LevelData, 0);
      return normalLevel >= maxLevel;
    }

    /// <summary> 配置ID </summary>
    public int cfgId { get; set; }

    /// <summary> 典籍等级 </summary>
    public int normalLevel { get; set; }

    /// <summary> 转生等级 </summary>
    public int specialLevel { get; set; }

    /// <summary> 佩戴英雄ID，0表示未佩戴 </summary>
    public long heroId { get; set; }

    /// <summary> 典籍ID </summary>
    public long equipId { get; set; }

    /// <summary> 是否上锁 </summary>
    public bool locked { get; set; }

    /// <summary>典籍创建时间</summary>
    public long createTime { get; set; } = 0;

    /// <summary>典籍加封等级</summary>
    public int enchantLevel { get; set; } = 0;

    /// <summary>
    /// Each tag is field number times 8 plus wire type 0 (varint), so tags 8 through 64 are fields
    /// 1 through 8 in declaration order. Fields holding 0 or false are not written at all, and
    /// Decode turns their absence back into the same default.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
      if (this.cfgId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.cfgId);
      }
      if (this.normalLevel != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(this.normalLevel);
      }
      if (this.specialLevel != 0) {
        writer.WriteTag(24);
        writer.WriteInt32(this.specialLevel);
      }
      if (this.heroId != 0L) {
        writer.WriteTag(32);
        writer.WriteInt64(this.heroId);
      }
      if (this.equipId != 0L) {
        writer.WriteTag(40);
        writer.WriteInt64(this.equipId);
      }
      if (this.locked != false) {
        writer.WriteTag(48);
        writer.WriteBool(this.locked);
      }
      if (this.createTime != 0L) {
        writer.WriteTag(56);
        writer.WriteInt64(this.createTime);
      }
      if (this.enchantLevel != 0) {
        writer.WriteTag(64);
        writer.WriteInt32(this.enchantLevel);
      }
    }

    /// <summary>
    /// Fields are cleared before reading because the stream only carries non-default values, and an
    /// instance that is decoded again must not keep values from an earlier message.
    /// </summary>
    public void Decode(CodedInputStream reader) {
      this.cfgId = 0;
      this.normalLevel = 0;
      this.specialLevel = 0;
      this.heroId = 0L;
      this.equipId = 0L;
      this.locked = false;
      this.createTime = 0L;
      this.enchantLevel = 0;
      uint tag;
      // ReadTag returning 0 ends the loop, which marks the end of this message's input.
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          case 8:
            this.cfgId = reader.ReadInt32();
            break;
          case 16:
            this.normalLevel = reader.ReadInt32();
            break;
          case 24:
            this.specialLevel = reader.ReadInt32();
            break;
          case 32:
            this.heroId = reader.ReadInt64();
            break;
          case 40:
            this.equipId = reader.ReadInt64();
            break;
          case 48:
            this.locked = reader.ReadBool();
            break;
          case 56:
            this.createTime = reader.ReadInt64();
            break;
          case 64:
            this.enchantLevel = reader.ReadInt32();
            break;
          default:
            // Unknown tags are skipped, so a stream carrying fields this class does not know still
            // decodes the known ones.
            reader.SkipLastField();
            break;
        }
      }
    }

    /// <summary>
    /// Restores the same defaults as the start of Decode; the two lists must be kept in step when a
    /// field is added.
    /// </summary>
    public void Reset() {
      this.cfgId = 0;
      this.normalLevel = 0;
      this.specialLevel = 0;
      this.heroId = 0L;
      this.equipId = 0L;
      this.locked = false;
      this.createTime = 0L;
      this.enchantLevel = 0;
    }


    /// <summary>
    /// The IIDVal members below are computed and marked BsonIgnore, so they are not stored as
    /// fields of a MongoDB document. Val is always 0 for this type.
    /// </summary>
    [BsonIgnore]
    public long Val
    {
      get { return 0; }
    }
    /// <summary>
    /// 类型
    /// </summary>
    [BsonIgnore]
    public int Typ
    {
      // A fixed type code that is the same for every instance of this class.
      get { return 19; }
    }

    [BsonIgnore]
    public long CfgID
    { 
      // Widens the int cfgId to the long that the interface requires.
      get { return this.cfgId; }
    }
    [BsonIgnore]
    public long ID
    {
      // ID is the item's own equipId, not its config ID, so two items of the same config still
      // have different IDs.
      get { return this.equipId; }
    }
  }

  /// <summary>
  /// 地图显示角色配置
  /// </summary>
  public sealed class MapHeroData : GARBEZO.Google.Protobuf.IMessage {
    /// 考虑外显皮肤
    public int DressID
    {
      // Uses the skin when one is set and otherwise the hero's own config. For example, dressCfgID
      // 0 with cfgID 1001 gives 1001; a negative dressCfgID also falls back to cfgID.
      get { return dressCfgID > 0 ? dressCfgID : cfgID; }
    }
    /// <summary>
    /// Copies only the fields whose bit is set in the flag mask, so one call can apply several
    /// partial updates. It never touches id, cfgID, equips, extraLevel or extraMainSkillLevel. When
    /// any bit is set, updateHeroData is read, so it must not be null.
    /// </summary>
    public void UpdateMapHeroData(MapHeroUpdateDataFlag flag, MapHeroData updateHeroData) {
      if ((flag & MapHeroUpdateDataFlag.Level) != 0)
      {
        this.level = updateHeroData.level;
      }
      if ((flag & MapHeroUpdateDataFlag.StarLevel) != 0) 
      {
        this.starLevel = updateHeroData.starLevel;
      }
      if ((flag & MapHeroUpdateDataFlag.StarStep) != 0) 
      {
        this.starStep = updateHeroData.starStep;
      }
      if ((flag & MapHeroUpdateDataFlag.Skill) != 0) 
      {
        // The skill list is replaced, not merged: it is cleared first and then filled from the
        // source. The source must therefore be a different instance, since clearing this list
        // would also empty a shared source.
        this.skillCfgIDs.Clear();
        this.skillCfgIDs.AddRange(updateHeroData.skillCfgIDs);   
      }
      if ((flag & MapHeroUpdateDataFlag.Skin) != 0)
      {
        this.dressCfgID = updateHeroData.dressCfgID;
      }
      if ((flag & MapHeroUpdateDataFlag.SoldierType) != 0)
      {
        this.soldierType = updateHeroData.soldierType;
      }
    }
    /// <summary> 英雄ID </summary>
    public long id { get; set; }

    /// <summary> 英雄配置ID</summary>
    public int cfgID { get; set; }

    /// <summary> 英雄等级 </summary>
    public int level { get; set; }

    /// <summary> 英雄星级 </summary>
    public int starLevel { get; set; }

    /// <summary> 英雄阶数 </summary>
    public int starStep { get; set; }

    /// <summary> 英雄技能，技能ID列表 </summary>
    public System.Collections.Generic.List<int> skillCfgIDs { get; private set; } = new System.Collections.Generic.List<int>();

    /// <summary> 典籍Map </summary>
    public System.Collections.Generic.Dictionary<long, HeroMapEquipData> equips { get; private set; } = new System.Collections.Generic.Dictionary<long, HeroMapEquipData>();

    /// <summary> 应变的等级 </summary>
    public int extraLevel { get; set; }

    /// <summary> 应变控制技能等级 </summary>
    public int extraMainSkillLevel { get; set; }
    /// <summary> 皮肤ID </summary>
    public int dressCfgID { get; set; }

    /// <summary> 兵种类型 </summary>
    public int soldierType { get; set; }
    /// <summary>
    /// Writes fields 1 to 11 in ascending order. Scalars are varints that are skipped when zero,
    /// while the skill list and the equipment map use length-delimited blocks (wire type 2).
    /// </summary>
    public void Encode(CodedOutputStream writer) {
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
      if (this.cfgID != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(this.cfgID);
      }
      if (this.level != 0) {
        writer.WriteTag(24);
        writer.WriteInt32(this.level);
      }
      if (this.starLevel != 0) {
        writer.WriteTag(32);
        writer.WriteInt32(this.starLevel);
      }
      if (this.starStep != 0) {
        writer.WriteTag(40);
        writer.WriteInt32(this.starStep);
      }
      // Tag 50 is field 6 as one length-delimited block of packed varints. It is written even when
      // the list is empty, which produces an empty block that decodes back to an empty list.
      writer.WriteTag(50);
      writer.WriteMessageStart();
      foreach (int skillCfgID in this.skillCfgIDs) {
        writer.WriteInt32(skillCfgID);
      }
      writer.WriteMessageEnd();
      // Each dictionary entry becomes its own field 7 message with the key as field 1 and the
      // value as a nested field 2 message. This is the usual protobuf layout for a map entry.
      if (this.equips != null && this.equips.Count > 0) {
        foreach (KeyValuePair<long, HeroMapEquipData> kvp in this.equips) {
          writer.WriteTag(58);
          writer.WriteMessageStart();
          // A key of 0 is left out, and Decode's per-entry default of 0 restores it.
          if (kvp.Key != 0L) {
            writer.WriteTag(8);
            writer.WriteInt64(kvp.Key);
          }
          // A null value is left out entirely, so Decode stores that key with a null value.
          if (kvp.Value != null) {
            writer.WriteTag(18);
            writer.WriteMessageStart();
            kvp.Value.Encode(writer);
            writer.WriteMessageEnd();
          }
          writer.WriteMessageEnd();
        }
      }
      if (this.extraLevel != 0) {
        writer.WriteTag(64);
        writer.WriteInt32(this.extraLevel);
      }
      if (this.extraMainSkillLevel != 0) {
        writer.WriteTag(72);
        writer.WriteInt32(this.extraMainSkillLevel);
      }
      if (this.dressCfgID != 0) {
        writer.WriteTag(80);
        writer.WriteInt32(this.dressCfgID);
      }
      if (this.soldierType != 0) {
        writer.WriteTag(88);
        writer.WriteInt32(this.soldierType);
      }
    }
    
    /// <summary>
    /// The skill list and the equipment dictionary are cleared in place because their setters are
    /// private.
    /// </summary>
    public void Decode(CodedInputStream reader) {
      this.id = 0L;
      this.cfgID = 0;
      this.level = 0;
      this.starLevel = 0;
      this.starStep = 0;
      this.skillCfgIDs.Clear();
      this.equips.Clear();
      this.extraLevel = 0;
      this.extraMainSkillLevel = 0;
      this.dressCfgID = 0;
      this.soldierType = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          case 8: {
            this.id = reader.ReadInt64();
            break;
          }
          case 16: {
            this.cfgID = reader.ReadInt32();
            break;
          }
          case 24: {
            this.level = reader.ReadInt32();
            break;
          }
          case 32: {
            this.starLevel = reader.ReadInt32();
            break;
          }
          case 40: {
            this.starStep = reader.ReadInt32();
            break;
          }
          case 50: {
            // The block's contents are read and closed only when ReadMessageStart returns true.
            if (reader.ReadMessageStart()) {
              // Reads packed ints until the block's limit is reached. Several field 6 blocks in
              // one stream all append to the same list.
              while (!reader.ReachedLimit) {
                var skillCfgIDsKey = reader.ReadInt32();;
                this.skillCfgIDs.Add(skillCfgIDsKey);
              }
              reader.ReadMessageEnd();
            }
            break;
          }
          case 58: {
            if (reader.ReadMessageStart()) {
              // Key and value start from their defaults for each entry, so an entry missing a
              // field yields key 0 or a null value.
              long equipsKey = 0L;
              HeroMapEquipData equipsValue = null;
              uint innerTag;
              while ((innerTag = reader.ReadTag()) != 0) {
                switch(innerTag) {
                  case 8: {
                    equipsKey = reader.ReadInt64();
                    break;
                  }
                  case 18: {
                    // The value object is created before ReadMessageStart, so an entry that
                    // contains field 2 always gets a non-null value, even if its contents are not
                    // read.
                    equipsValue = new HeroMapEquipData();
                    if (reader.ReadMessageStart()) {
                      equipsValue.Decode(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // Dictionary.Add throws ArgumentException when a key appears twice in the stream.
              // Encode never produces duplicates because it writes from a dictionary.
              this.equips.Add(equipsKey, equipsValue);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 64: {
            this.extraLevel = reader.ReadInt32();
            break;
          }
          case 72: {
            this.extraMainSkillLevel = reader.ReadInt32();
            break;
          }
          case 80: {
            this.dressCfgID = reader.ReadInt32();
            break;
          }
          case 88: {
            this.soldierType = reader.ReadInt32();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      this.id = 0L;
      this.cfgID = 0;
      this.level = 0;
      this.starLevel = 0;
      this.starStep = 0;
      this.skillCfgIDs.Clear();
      this.equips.Clear();
      this.extraLevel = 0;
      this.extraMainSkillLevel = 0;
      this.dressCfgID = 0;
      this.soldierType = 0;
    }

  }

  /// <summary>
  /// 部队信息(名将)
  /// </summary>
  public sealed class MailTroopInfo : GARBEZO.Google.Protobuf.IMessage {

    /// <summary>
    /// playerLevel is not part of Encode, Decode or Reset, and it is excluded from BSON. It only
    /// lives in memory, and decoding into an instance leaves its value as it was.
    /// </summary>
    [BsonIgnore]
    public int playerLevel { get; set; }
    /// <summary> 玩家ID </summary>
    public long playerID { get; set; }

    /// <summary> 信息中英雄 </summary>
    public System.Collections.Generic.List<MapHeroData> heroDatas { get; private set; } = new System.Collections.Generic.List<MapHeroData>();

    /// <summary> 士兵信息 </summary>
    public System.Collections.Generic.List<TroopSoldierDetailInfo> soldierInfos { get; private set; } = new System.Collections.Generic.List<TroopSoldierDetailInfo>();

    /// <summary> 战力 </summary>
    public long power { get; set; }

    /// <summary> 输后战力 </summary>
    public long losePower { get; set; }

    /// <summary> 船只信息 </summary>
    public ShipMapData shipData { get; set; }

    /// <summary> 部队类型 </summary>
    public UnitTroopType troopType { get; set; } = UnitTroopType.None;

    /// <summary> 据点怪物部队配置ID </summary>
    public int npcTroopCfgID { get; set; }

    /// <summary>
    /// Hero data (field 2) and soldier info (field 3) are repeated messages written one tag per
    /// element. Ship data is a single optional nested message.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
      if (this.playerID != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.playerID);
      }
      if (this.heroDatas != null && this.heroDatas.Count > 0) {
        foreach (MapHeroData messageSized in this.heroDatas) {
          writer.WriteTag(18);
          writer.WriteMessageStart();
          // A null element is still written, as an empty message, so on decoding it comes back as
          // a default MapHeroData rather than null, and list positions are kept.
          if (messageSized != null) {
            messageSized.Encode(writer);
          }
          writer.WriteMessageEnd();
        }
      }
      if (this.soldierInfos != null && this.soldierInfos.Count > 0) {
        foreach (TroopSoldierDetailInfo messageSized in this.soldierInfos) {
          writer.WriteTag(26);
          writer.WriteMessageStart();
          if (messageSized != null) {
            messageSized.Encode(writer);
          }
          writer.WriteMessageEnd();
        }
      }
      if (this.power != 0L) {
        writer.WriteTag(32);
        writer.WriteInt64(this.power);
      }
      if (this.losePower != 0L) {
        writer.WriteTag(40);
        writer.WriteInt64(this.losePower);
      }
      if (this.shipData != null) {
        writer.WriteTag(50);
        writer.WriteMessageStart();
        if (this.shipData != null) {
          this.shipData.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      // The enum is written as its int value and is left out when that value is 0.
      if ((int) this.troopType != 0) {
        writer.WriteTag(56);
        writer.WriteEnum((int) this.troopType);
      }
      if (this.npcTroopCfgID != 0) {
        writer.WriteTag(64);
        writer.WriteInt32(this.npcTroopCfgID);
      }
    }
    
    /// <summary>
    /// shipData is reset to null, so it stays null unless field 6 appears in the stream.
    /// </summary>
    public void Decode(CodedInputStream reader) {
      this.playerID = 0L;
      this.heroDatas.Clear();
      this.soldierInfos.Clear();
      this.power = 0L;
      this.losePower = 0L;
      this.shipData = null;
      this.troopType = UnitTroopType.None;
      this.npcTroopCfgID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          case 8: {
            this.playerID = reader.ReadInt64();
            break;
          }
          case 18: {
            MapHeroData messageInit = null;
            // A fresh object is created for each occurrence, so repeated field 2 entries append in
            // stream order.
            messageInit = new MapHeroData();
            if (reader.ReadMessageStart()) {
              messageInit.Decode(reader);
              reader.ReadMessageEnd();
            }
            this.heroDatas.Add(messageInit);
            break;
          }
          case 26: {
            TroopSoldierDetailInfo messageInit = null;
            messageInit = new TroopSoldierDetailInfo();
            if (reader.ReadMessageStart()) {
              messageInit.Decode(reader);
              reader.ReadMessageEnd();
            }
            this.soldierInfos.Add(messageInit);
            break;
          }
          case 32: {
            this.power = reader.ReadInt64();
            break;
          }
          case 40: {
            this.losePower = reader.ReadInt64();
            break;
          }
          case 50: {
            // A second field 6 in the stream replaces the ship data read earlier.
            this.shipData = new ShipMapData();
            if (reader.ReadMessageStart()) {
              this.shipData.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 56: {
            this.troopType = (UnitTroopType) reader.ReadEnum();
            break;
          }
          case 64: {
            this.npcTroopCfgID = reader.ReadInt32();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      this.playerID = 0L;
      this.heroDatas.Clear();
      this.soldierInfos.Clear();
      this.power = 0L;
      this.losePower = 0L;
      this.shipData = null;
      this.troopType = UnitTroopType.None;
      this.npcTroopCfgID = 0;
    }

  }

  /// <summary>
  /// 邮件部队战斗信息
  /// </summary>
  public sealed class MailTypeBattleExtraInfo : GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// Builds a title-only message from the template number and a copy of this mail's title
    /// arguments, then returns it as a Base64 string through ProtoUtility. The result depends only
    /// on mailTemplateNo and titleArgs.
    /// </summary>
    public string GetMailBrief(int mailTemplateNo)
    {
      MailTitleExtraInfo extraInfo = new MailTitleExtraInfo()
      {
        mailTemplateNo = mailTemplateNo,
      };
      if (this.titleArgs != null)
      {
        extraInfo.titleArgs.AddRange(this.titleArgs);
      }

      return GameCommon.ProtoUtility.MsgToBase64tring(extraInfo, false, true);
    }

    [BsonIgnore]
    public bool IsWin
    {
      get
      {
        // Win and Lose map directly to true and false. Draw depends on the side: with isAttacker
        // false a draw gives true, and with isAttacker true it gives false. Any other result value
        // gives false.
        switch (this.battleResult)
        {
          case BattleResult.Win:
            return true;
          case BattleResult.Lose:
            return false;
          case BattleResult.Draw:
            return !this.isAttacker;
          default:
            return false;
        }    
      }
    }

    /// <summary> 玩家部队信息 </summary>
    public MailTroopBattleExtraInfo playerBattleInfo { get; set; }

    /// <summary> 敌方部队信息 </summary>
    public MailTroopBattleExtraInfo enemyBattleInfo { get; set; }

    /// <summary> Boss信息 </summary>
    public MailBossExtraInfo bossExtraInfo { get; set; }

    /// <summary> Arg0, Arg1, Arg2...为title中对应的动态字段 </summary>
    public System.Collections.Generic.List<string> titleArgs { get; private set; } = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Optional nested info, serialized as field 5 and reset to null by Decode and Reset.
    /// </summary>
    public MailKvkTowerExtraInfo kvkTowerInfo { get; set; }

    /// <summary> 对应Mail中isAttack </summary>
    public bool isAttacker { get; set; }

    /// <summary> 战斗结果 </summary>
    public BattleResult battleResult { get; set; } = BattleResult.Lose;

    /// <summary>
    /// Nested messages are fields 1, 2, 3 and 5, title arguments are repeated field 4, and the enum
    /// and bool are varint fields 6 and 7. Null children and zero or false scalars are not written.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
      if (this.playerBattleInfo != null) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (this.playerBattleInfo != null) {
          this.playerBattleInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.enemyBattleInfo != null) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (this.enemyBattleInfo != null) {
          this.enemyBattleInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.bossExtraInfo != null) {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (this.bossExtraInfo != null) {
          this.bossExtraInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.titleArgs != null && this.titleArgs.Count > 0) {
        // Each argument is written as its own field 4 entry rather than packed. Empty strings are
        // still written, so the order and count of arguments survive a round trip.
        foreach (string key in this.titleArgs) {
          writer.WriteTag(34);
          writer.WriteString(key);
        }
      }
      if (this.kvkTowerInfo != null) {
        writer.WriteTag(42);
        writer.WriteMessageStart();
        if (this.kvkTowerInfo != null) {
          this.kvkTowerInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      // The result is written as its int value and skipped when that value is 0.
      if ((int) this.battleResult != 0) {
        writer.WriteTag(48);
        writer.WriteEnum((int) this.battleResult);
      }
      if (this.isAttacker != false) {
        writer.WriteTag(56);
        writer.WriteBool(this.isAttacker);
      }
    }
    
    /// <summary>
    /// battleResult starts from Lose, the same value as the property initializer and Reset, so a
    /// stream without field 6 decodes as Lose.
    /// </summary>
    public void Decode(CodedInputStream reader) {
      this.playerBattleInfo = null;
      this.enemyBattleInfo = null;
      this.bossExtraInfo = null;
      this.titleArgs.Clear();
      this.kvkTowerInfo = null;
      this.battleResult = BattleResult.Lose;
      this.isAttacker = false;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          case 10: {
            this.playerBattleInfo = new MailTroopBattleExtraInfo();
            if (reader.ReadMessageStart()) {
              this.playerBattleInfo.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 18: {
            this.enemyBattleInfo = new MailTroopBattleExtraInfo();
            if (reader.ReadMessageStart()) {
              this.enemyBattleInfo.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 26: {
            this.bossExtraInfo = new MailBossExtraInfo();
            if (reader.ReadMessageStart()) {
              this.bossExtraInfo.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 34: {
            // Arguments are appended in stream order, which keeps Arg0, Arg1 and so on matched to
            // their positions in the title.
            var titleArgs = reader.ReadString();
            this.titleArgs.Add(titleArgs);
            break;
          }
          case 42: {
            this.kvkTowerInfo = new MailKvkTowerExtraInfo();
            if (reader.ReadMessageStart()) {
              this.kvkTowerInfo.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 48: {
            this.battleResult = (BattleResult) reader.ReadEnum();
            break;
          }
          case 56: {
            this.isAttacker = reader.ReadBool();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Restores the same state as the start of Decode, including battleResult set to Lose.
    /// </summary>
    public void Reset() {
      this.playerBattleInfo = null;
      this.enemyBattleInfo = null;
      this.bossExtraInfo = null;
      this.titleArgs.Clear();
      this.kvkTowerInfo = null;
      this.battleResult = BattleResult.Lose;
      this.isAttacker = false;
    }

  }

  /// <summary>
  /// 邮件部队战斗信息
  /// </summary>
  public sealed class MailTroopBattleExtraInfo : GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// Adds up the serious, minor, death, health and total counts over every soldier entry into a
    /// new TroopSoldierDetailInfo. For example, two troops with death counts 3 and 5 give a
    /// deathCount of 8.
    /// </summary>
    public TroopSoldierDetailInfo GetTotalSoldierInfo()
    {
      var totalSoldierInfo = new TroopSoldierDetailInfo();
      // When per-troop entries exist, they are the only source and totalTroop is ignored, so the
      // same soldiers are never counted twice.
      if (troops.Count > 0)
      {
        foreach (var info in troops)
        {
          foreach (var soldierInfo in info.soldierInfos)
          {
            totalSoldierInfo.seriousCount += soldierInfo.seriousCount;
            totalSoldierInfo.minorCount += soldierInfo.minorCount;
            totalSoldierInfo.deathCount += soldierInfo.deathCount;
            totalSoldierInfo.healthCount += soldierInfo.healthCount;
            totalSoldierInfo.totalCount += soldierInfo.totalCount;
          }
        }

        return totalSoldierInfo;
      }

      // With no per-troop entries, the sum falls back to the soldier entries of the summary troop.
      if (totalTroop != null)
      {
        foreach (var soldierInfo in totalTroop.soldierInfos)
        {
          totalSoldierInfo.seriousCount += soldierInfo.seriousCount;
          totalSoldierInfo.minorCount += soldierInfo.minorCount;
          totalSoldierInfo.deathCount += soldierInfo.deathCount;
          totalSoldierInfo.healthCount += soldierInfo.healthCount;
          totalSoldierInfo.totalCount += soldierInfo.totalCount;
        }
      }

      // With no troops and a null totalTroop, the result is a fresh object whose counts have not
      // been changed.
      return totalSoldierInfo;
    }

    /// <summary> 玩家ID </summary>
    public long playerID { get; set; }

    /// <summary> 总部队信息 </summary>
    public MailTroopInfo totalTroop { get; set; }

    /// <summary> 各部队信息, 最多不超过4个 </summary>
    public System.Collections.Generic.List<MailTroopInfo> troops { get; private set; } = new System.Collections.Generic.List<MailTroopInfo>();

    /// <summary> 总战力 </summary>
    public long totalPower { get; set; }

    /// <summary> 战斗开始战力 </summary>
    public long startPower { get; set; }

    /// <summary> 当前战力 </summary>
    public long curPower { get; set; }

    /// <summary> 玩家联盟信息 </summary>
    public MailSummaryUnionInfo unionInfo { get; set; }

    /// <summary> 玩家城堡ID/怪物非战部队ID，如果是非战野蛮人城的主怪部队，则对应为野蛮人城堡ID </summary>
    public long unitID { get; set; }

    /// <summary> 玩家/怪物 非战部队名称 </summary>
    public string name { get; set; } = "";

    /// <summary> 玩家/怪物 等级 </summary>
    public int level { get; set; }

    /// <summary>
    /// Writes fields 1 to 10 in ascending order: the summary troop (2), the repeated per-troop
    /// messages (3) and union info (7) as nested messages, and name (9) as a string.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
      if (this.playerID != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.playerID);
      }
      if (this.totalTroop != null) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (this.totalTroop != null) {
          this.totalTroop.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.troops != null && this.troops.Count > 0) {
        foreach (MailTroopInfo messageSized in this.troops) {
          writer.WriteTag(26);
          writer.WriteMessageStart();
          // A null troop element is still written, as an empty message, so Decode restores it as a
          // default MailTroopInfo and keeps list positions.
          if (messageSized != null) {
            messageSized.Encode(writer);
          }
          writer.WriteMessageEnd();
        }
      }
      if (this.totalPower != 0L) {
        writer.WriteTag(32);
        writer.WriteInt64(this.totalPower);
      }
      if (this.startPower != 0L) {
        writer.WriteTag(40);
        writer.WriteInt64(this.startPower);
      }
      if (this.curPower != 0L) {
        writer.WriteTag(48);
        writer.WriteInt64(this.curPower);
      }
      if (this.unionInfo != null) {
        writer.WriteTag(58);
        writer.WriteMessageStart();
        if (this.unionInfo != null) {
          this.unionInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.unitID != 0L) {
        writer.WriteTag(64);
        writer.WriteInt64(this.unitID);
      }
      // A null or empty name is not written, and both decode back to "".
      if (!string.IsNullOrEmpty(this.name)) {
        writer.WriteTag(74);
        writer.WriteString(this.name);
      }
      if (this.level != 0) {
        writer.WriteTag(80);
        writer.WriteInt32(this.level);
      }
    }
    
    /// <summary>
    /// name is reset to "" rather than null, matching its initializer, so readers of a decoded
    /// message never see a null name.
    /// </summary>
    public void Decode(CodedInputStream reader) {
      this.playerID = 0L;
      this.totalTroop = null;
      this.troops.Clear();
      this.totalPower = 0L;
      this.startPower = 0L;
      this.curPower = 0L;
      this.unionInfo = null;
      this.unitID = 0L;
      this.name = "";
      this.level = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          case 8: {
            this.playerID = reader.ReadInt64();
            break;
          }
          case 18: {
            this.totalTroop = new MailTroopInfo();
            if (reader.ReadMessageStart()) {
              this.totalTroop.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 26: {
            MailTroopInfo messageInit = null;
            messageInit = new MailTroopInfo();
            if (reader.ReadMessageStart()) {
              messageInit.Decode(reader);
              reader.ReadMessageEnd();
            }
            // Each field 3 occurrence appends a new MailTroopInfo, so the troop order of the
            // sender is kept.
            this.troops.Add(messageInit);
            break;
          }
          case 32: {
            this.totalPower = reader.ReadInt64();
            break;
          }
          case 40: {
            this.startPower = reader.ReadInt64();
            break;
          }
          case 48: {
            this.curPower = reader.ReadInt64();
            break;
          }
          case 58: {
            this.unionInfo = new MailSummaryUnionInfo();
            if (reader.ReadMessageStart()) {
              this.unionInfo.Decode(reader);
              reader.ReadMessageEnd();
            }
            break;
          }
          case 64: {
            this.unitID = reader.ReadInt64();
            break;
          }
          case 74: {
            this.name = reader.ReadString();
            break;
          }
          case 80: {
            this.level = reader.ReadInt32();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Restores the same defaults as the start of Decode; the troops list is cleared in place
    /// because its setter is private.
    /// </summary>
    public void Reset() {
      this.playerID = 0L;
      this.totalTroop = null;
      this.troops.Clear();
      this.totalPower = 0L;
      this.startPower = 0L;
      this.curPower = 0L;
      this.unionInfo = null;
      this.unitID = 0L;
      this.name = "";
      this.level = 0;
    }

  }

  /// <summary>
  /// GvG直接战斗战报结果
  /// </summary>
  public sealed class GvGDirBattleResult : GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// Derived from the two counts, and it is neither serialized nor stored as BSON or JSON. For
    /// example, totalCount 10 with battleCount 3 gives 7; the value goes negative if battleCount is
    /// larger than totalCount.
    /// </summary>
    [BsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public int leftCount
    { 
      get { return totalCount - battleCount; }
    }

    /// <summary> 本次战斗生成的战报上限 </summary>
    public int battleCount { get; set; }

    /// <summary> 本次直接战斗总计划次数上限 </summary>
    public int totalCount { get; set; }

    /// <summary> 是否赢下了直接战斗 </summary>
    public bool isWin { get; set; }
    /// <summary>
    /// Three varint fields (1, 2 and 3); each is written only when it is non-zero or true.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
      if (this.battleCount != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.battleCount);
      }
      if (this.totalCount != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(this.totalCount);
      }
      if (this.isWin != false) {
        writer.WriteTag(24);
        writer.WriteBool(this.isWin);
      }
    }
    
    /// <summary>
    /// All three fields are reset first, so any field missing from the stream reads as 0 or false.
    /// </summary>
    public void Decode(CodedInputStream reader) {
      this.battleCount = 0;
      this.totalCount = 0;
      this.isWin = false;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          case 8: {
            this.battleCount = reader.ReadInt32();
            break;
          }
          case 16: {
            this.totalCount = reader.ReadInt32();
            break;
          }
          case 24: {
            this.isWin = reader.ReadBool();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Restores the same defaults as the start of Decode.
    /// </summary>
    public void Reset() {
      this.battleCount = 0;
      this.totalCount = 0;
      this.isWin = false;
    }
  }
  #endregion

}

#endregion Designer generated code
