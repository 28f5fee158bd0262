namespace alteria
{
  using System.Collections.Generic;

  /// <summary>
  /// 玩家基础数据缓存
  /// </summary>
  public sealed class PlayerBasicCacheInfo : GARBEZO.Google.Protobuf.IMessage
  {

    //long playerID
    /// <summary>
    /// 玩家ID
    /// </summary>
    public long playerID { get; set; }

    //int uid
    /// <summary>
    /// uid
    /// </summary>
    public int uid { get; set; }

    //string playerName
    /// <summary>
    /// 玩家名称
    /// </summary>
    public string playerName { get; set; } = "";

    //int playerLevel
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int playerLevel { get; set; }

    //int playerHeadCfgId
    /// <summary>
    /// 玩家头像ID
    /// </summary>
    public int playerHeadCfgId { get; set; }

    //string playerCustomHeadUrl
    /// <summary>
    /// 玩家自定义头像地址
    /// </summary>
    public string playerCustomHeadUrl { get; set; } = "";

    //bool useCustomHead
    /// <summary>
    /// 当前使用的是否是自定义的头像
    /// </summary>
    public bool useCustomHead { get; set; }

    //int playerFrameCfgId
    /// <summary>
    /// 玩家头像框
    /// </summary>
    public int playerFrameCfgId { get; set; }

    //long power
    /// <summary>
    /// 玩家战斗力
    /// </summary>
    public long power { get; set; }

    //long goldFromSales
    /// <summary>
    /// 黄金超市购买获得的黄金数量
    /// </summary>
    public long goldFromSales { get; set; }

    //int skillfulBPCount
    /// <summary>
    /// 技能数量
    /// </summary>
    public int skillfulBPCount { get; set; }

    //long pvpKilledNums
    /// <summary>
    /// 被PVP击杀的数量
    /// </summary>
    public long pvpKilledNums { get; set; }

    //enum originSeaArea
    /// <summary>
    /// 玩家当前归属海域
    /// </summary>
    public SeaAreaFlag originSeaArea { get; set; }

    //Dictionary<int32,int32> rankTotalBeThumbsUpCounts
    /// <summary>
    /// 玩家被点赞总数
    /// </summary>
    public Dictionary<int, int> rankTotalBeThumbsUpCounts { get; private set; } = new Dictionary<int, int>();

    //int playerHeroDisplay
    /// <summary>
    /// 玩家英雄头像
    /// </summary>
    public int playerHeroDisplay { get; set; }

    //int cityPosX
    /// <summary>
    /// 玩家城市坐標X
    /// </summary>
    public int cityPosX { get; set; }

    //int cityPosZ
    /// <summary>
    /// 玩家城市坐标Z
    /// </summary>
    public int cityPosZ { get; set; }

    //int serverID
    /// <summary>
    /// 服务器id
    /// </summary>
    public int serverID { get; set; }

    //int vipLevel
    /// <summary>
    /// VIP等级
    /// </summary>
    public int vipLevel { get; set; }

    //int visitorThumbsUpCount
    /// <summary>
    /// 看客点赞数量
    /// </summary>
    public int visitorThumbsUpCount { get; set; }

    //List<int32> hideNameRankTypes
    /// <summary>
    /// 在该排行不显示名称
    /// </summary>
    public List<int> hideNameRankTypes { get; private set; } = new List<int>();

    //long playerFrameExpireTime
    /// <summary>
    /// 玩家头像框到期时间
    /// </summary>
    public long playerFrameExpireTime { get; set; }

    //long vipExpireTime
    /// <summary>
    /// vip到期时间
    /// </summary>
    public long vipExpireTime { get; set; }

    //long totalPayMoney
    /// <summary>
    /// 累计充值金额
    /// </summary>
    public long totalPayMoney { get; set; }

    //long totalInnerCurrency
    /// <summary>
    /// 玩家充值钻石总数，包括赠送部分
    /// </summary>
    public long totalInnerCurrency { get; set; }

    //bool isOnline
    /// <summary>
    /// 玩家是否在线，服务器重启时全部缓存会被清除一次
    /// </summary>
    public bool isOnline { get; set; }

    //long lastLogoutTime
    /// <summary>
    /// 上次下线时间
    /// </summary>
    public long lastLogoutTime { get; set; }

    //long arenaCombatPower
    /// <summary>
    /// 竞技场战力
    /// </summary>
    public long arenaCombatPower { get; set; }

    //long headBanExpireTime
    /// <summary>
    /// 禁止上传头像到期时间
    /// </summary>
    public long headBanExpireTime { get; set; }

    //long cityID
    /// <summary>
    /// 城市ID
    /// </summary>
    public long cityID { get; set; }

    //long lastSystemKickTime
    /// <summary>
    /// 上次被系统踢出时间
    /// </summary>
    public long lastSystemKickTime { get; set; }

    //int nationFlag
    /// <summary>
    /// 国家showcase配置ID
    /// </summary>
    public int nationFlag { get; set; }

    //int titleID
    /// <summary>
    /// 佩戴称号配置表ID
    /// </summary>
    public int titleID { get; set; }

    //long titleExpireTime
    /// <summary>
    /// 称号到期
    /// </summary>
    public long titleExpireTime { get; set; }

    //PlayerCacheCrossSceneInfo crossSceneInfo
    /// <summary>
    /// 夸服信息
    /// </summary>
    public PlayerCacheCrossSceneInfo crossSceneInfo { get; set; }

    //long nameBanUntil
    /// <summary>
    /// 名字榜禁止在排行榜上出现的截止时间
    /// </summary>
    public long nameBanUntil { get; set; }

    //bool showVip
    /// <summary>
    /// 最后一次物理登录是否显示VIP
    /// </summary>
    public bool showVip { get; set; }

    //int michelinStar
    /// <summary>
    /// 米其林星级
    /// </summary>
    public int michelinStar { get; set; }

    //List<int32> chatActivityCfgIds
    /// <summary>
    /// 聊天框所需玩家显示信息 Start
    /// </summary>
    public List<int> chatActivityCfgIds { get; private set; } = new List<int>();

    //int heroStickerPoint
    /// <summary>
    /// 英雄页面点赞数之和
    /// </summary>
    public int heroStickerPoint { get; set; }


    /// <summary>
    /// 将当前对象按 pb 序列化的方法写入目标二进制缓冲流中
    /// </summary>
    /// <param name="writer">目标二进制缓冲流</param>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // long playerID
      if (this.playerID != 0)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.playerID);
      }
      // int uid
      if (this.uid != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.uid);
      }
      // string playerName
      if (!string.IsNullOrEmpty(this.playerName))
      {
        writer.WriteTag(26);
        writer.WriteString(this.playerName);
      }
      // int playerLevel
      if (this.playerLevel != 0)
      {
        writer.WriteTag(32);
        writer.WriteInt32(this.playerLevel);
      }
      // int playerHeadCfgId
      if (this.playerHeadCfgId != 0)
      {
        writer.WriteTag(40);
        writer.WriteInt32(this.playerHeadCfgId);
      }
      // string playerCustomHeadUrl
      if (!string.IsNullOrEmpty(this.playerCustomHeadUrl))
      {
        writer.WriteTag(50);
        writer.WriteString(this.playerCustomHeadUrl);
      }
      // bool useCustomHead
      if (this.useCustomHead)
      {
        writer.WriteTag(56);
        writer.WriteBool(this.useCustomHead);
      }
      // int playerFrameCfgId
      if (this.playerFrameCfgId != 0)
      {
        writer.WriteTag(64);
        writer.WriteInt32(this.playerFrameCfgId);
      }
      // long power
      if (this.power != 0)
      {
        writer.WriteTag(72);
        writer.WriteInt64(this.power);
      }
      // long goldFromSales
      if (this.goldFromSales != 0)
      {
        writer.WriteTag(80);
        writer.WriteInt64(this.goldFromSales);
      }
      // int skillfulBPCount
      if (this.skillfulBPCount != 0)
      {
        writer.WriteTag(88);
        writer.WriteInt32(this.skillfulBPCount);
      }
      // long pvpKilledNums
      if (this.pvpKilledNums != 0)
      {
        writer.WriteTag(96);
        writer.WriteInt64(this.pvpKilledNums);
      }
      // enum originSeaArea
      if (this.originSeaArea != SeaAreaFlag.None)
      {
        writer.WriteTag(104);
        writer.WriteEnum((int)this.originSeaArea);
      }
      // Dictionary<int32,int32> rankTotalBeThumbsUpCounts
      foreach (var item in this.rankTotalBeThumbsUpCounts)
      {
        // Each map entry goes out as its own length-delimited submessage under tag 114 (field 14,
        // wire type 2), with key as field 1 and value as field 2. A zero key or value is left out
        // inside the entry.
        writer.WriteTag(114);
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
      // int playerHeroDisplay
      if (this.playerHeroDisplay != 0)
      {
        writer.WriteTag(120);
        writer.WriteInt32(this.playerHeroDisplay);
      }
      // int cityPosX
      if (this.cityPosX != 0)
      {
        writer.WriteTag(128);
        writer.WriteInt32(this.cityPosX);
      }
      // int cityPosZ
      if (this.cityPosZ != 0)
      {
        writer.WriteTag(136);
        writer.WriteInt32(this.cityPosZ);
      }
      // int serverID
      if (this.serverID != 0)
      {
        writer.WriteTag(144);
        writer.WriteInt32(this.serverID);
      }
      // int vipLevel
      if (this.vipLevel != 0)
      {
        writer.WriteTag(152);
        writer.WriteInt32(this.vipLevel);
      }
      // int visitorThumbsUpCount
      if (this.visitorThumbsUpCount != 0)
      {
        writer.WriteTag(160);
        writer.WriteInt32(this.visitorThumbsUpCount);
      }
      // List<int32> hideNameRankTypes
      writer.WriteTag(170);
      writer.WriteMessageStart();
      foreach (var item in this.hideNameRankTypes)
      {
        writer.WriteInt32(item);
      }
      writer.WriteMessageEnd();

      // long playerFrameExpireTime
      if (this.playerFrameExpireTime != 0)
      {
        writer.WriteTag(176);
        writer.WriteInt64(this.playerFrameExpireTime);
      }
      // long vipExpireTime
      if (this.vipExpireTime != 0)
      {
        writer.WriteTag(184);
        writer.WriteInt64(this.vipExpireTime);
      }
      // long totalPayMoney
      if (this.totalPayMoney != 0)
      {
        writer.WriteTag(192);
        writer.WriteInt64(this.totalPayMoney);
      }
      // long totalInnerCurrency
      if (this.totalInnerCurrency != 0)
      {
        writer.WriteTag(200);
        writer.WriteInt64(this.totalInnerCurrency);
      }
      // bool isOnline
      if (this.isOnline)
      {
        writer.WriteTag(208);
        writer.WriteBool(this.isOnline);
      }
      // long lastLogoutTime
      if (this.lastLogoutTime != 0)
      {
        writer.WriteTag(216);
        writer.WriteInt64(this.lastLogoutTime);
      }
      // long arenaCombatPower
      if (this.arenaCombatPower != 0)
      {
        writer.WriteTag(224);
        writer.WriteInt64(this.arenaCombatPower);
      }
      // long headBanExpireTime
      if (this.headBanExpireTime != 0)
      {
        writer.WriteTag(232);
        writer.WriteInt64(this.headBanExpireTime);
      }
      // long cityID
      if (this.cityID != 0)
      {
        writer.WriteTag(240);
        writer.WriteInt64(this.cityID);
      }
      // long lastSystemKickTime
      if (this.lastSystemKickTime != 0)
      {
        writer.WriteTag(248);
        writer.WriteInt64(this.lastSystemKickTime);
      }
      // int nationFlag
      if (this.nationFlag != 0)
      {
        // Tags from 256 up are over 127 and take two varint bytes, so field numbers from 16 on
        // cost one more tag byte.
        writer.WriteTag(256);
        writer.WriteInt32(this.nationFlag);
      }
      // int titleID
      if (this.titleID != 0)
      {
        writer.WriteTag(264);
        writer.WriteInt32(this.titleID);
      }
      // long titleExpireTime
      if (this.titleExpireTime != 0)
      {
        writer.WriteTag(272);
        writer.WriteInt64(this.titleExpireTime);
      }
      // PlayerCacheCrossSceneInfo crossSceneInfo
      if (this.crossSceneInfo != null)
      {
        // Tag 282 is field 35 as length-delimited: (35 << 3) | 2 = 282. It is written only when
        // not null, so null and an empty nested object differ on the wire.
        writer.WriteTag(282);
        writer.WriteMessageStart();
        if (this.crossSceneInfo != null)
        {
          this.crossSceneInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      // long nameBanUntil
      if (this.nameBanUntil != 0)
      {
        writer.WriteTag(288);
        writer.WriteInt64(this.nameBanUntil);
      }
      // bool showVip
      if (this.showVip)
      {
        writer.WriteTag(296);
        writer.WriteBool(this.showVip);
      }
      // int michelinStar
      if (this.michelinStar != 0)
      {
        writer.WriteTag(304);
        writer.WriteInt32(this.michelinStar);
      }
      // int heroStickerPoint
      if (this.heroStickerPoint != 0)
      {
        writer.WriteTag(312);
        writer.WriteInt32(this.heroStickerPoint);
      }
      // List<int32> chatActivityCfgIds
      writer.WriteTag(322);
      writer.WriteMessageStart();
      foreach (var item in this.chatActivityCfgIds)
      {
        writer.WriteInt32(item);
      }
      writer.WriteMessageEnd();

    }

    /// <summary>
    /// 从目标二进制缓冲流中按 pb 序列化的方法读取数据到当前对象
    /// </summary>
    /// <param name="reader">目标二进制缓冲流</param>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Every field, collection and the nested object is reset before reading. Lists and the map
      // are cleared, not replaced, so references held by callers stay the same.
      this.playerID = 0L;
      this.uid = 0;
      this.playerName = "";
      this.playerLevel = 0;
      this.playerHeadCfgId = 0;
      this.playerCustomHeadUrl = "";
      this.useCustomHead = false;
      this.playerFrameCfgId = 0;
      this.power = 0L;
      this.goldFromSales = 0L;
      this.skillfulBPCount = 0;
      this.pvpKilledNums = 0L;
      this.originSeaArea = SeaAreaFlag.None;
      this.rankTotalBeThumbsUpCounts.Clear();
      this.playerHeroDisplay = 0;
      this.cityPosX = 0;
      this.cityPosZ = 0;
      this.serverID = 0;
      this.vipLevel = 0;
      this.visitorThumbsUpCount = 0;
      this.hideNameRankTypes.Clear();
      this.playerFrameExpireTime = 0L;
      this.vipExpireTime = 0L;
      this.totalPayMoney = 0L;
      this.totalInnerCurrency = 0L;
      this.isOnline = false;
      this.lastLogoutTime = 0L;
      this.arenaCombatPower = 0L;
      this.headBanExpireTime = 0L;
      this.cityID = 0L;
      this.lastSystemKickTime = 0L;
      this.nationFlag = 0;
      this.titleID = 0;
      this.titleExpireTime = 0L;
      this.crossSceneInfo = null;
      this.nameBanUntil = 0L;
      this.showVip = false;
      this.michelinStar = 0;
      this.heroStickerPoint = 0;
      this.chatActivityCfgIds.Clear();
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          case 8:
            // long playerID
            this.playerID = reader.ReadInt64();
            break;
          case 16:
            // int uid
            this.uid = reader.ReadInt32();
            break;
          case 26:
            // string playerName
            this.playerName = reader.ReadString();
            break;
          case 32:
            // int playerLevel
            this.playerLevel = reader.ReadInt32();
            break;
          case 40:
            // int playerHeadCfgId
            this.playerHeadCfgId = reader.ReadInt32();
            break;
          case 50:
            // string playerCustomHeadUrl
            this.playerCustomHeadUrl = reader.ReadString();
            break;
          case 56:
            // bool useCustomHead
            this.useCustomHead = reader.ReadBool();
            break;
          case 64:
            // int playerFrameCfgId
            this.playerFrameCfgId = reader.ReadInt32();
            break;
          case 72:
            // long power
            this.power = reader.ReadInt64();
            break;
          case 80:
            // long goldFromSales
            this.goldFromSales = reader.ReadInt64();
            break;
          case 88:
            // int skillfulBPCount
            this.skillfulBPCount = reader.ReadInt32();
            break;
          case 96:
            // long pvpKilledNums
            this.pvpKilledNums = reader.ReadInt64();
            break;
          case 104:
            // enum originSeaArea
            this.originSeaArea = (SeaAreaFlag)reader.ReadEnum();
            break;
          case 114:
            // Dictionary<int32,int32> rankTotalBeThumbsUpCounts
            if (reader.ReadMessageStart())
            {
              int tmpKey = 0;
              int tmpValue = 0;
              uint innerTag;
              while ((innerTag = reader.ReadTag()) != 0)
              {
                switch (innerTag)
                {
                  case 8:
                    // int32
                    tmpKey = reader.ReadInt32();
                    break;
                  case 16:
                    // int32
                    tmpValue = reader.ReadInt32();
                    break;
                  default:
                    // unknown
                    reader.SkipLastField();
                    break;
                }
              }
              // Dictionary.Add throws if the same key appears twice in the stream, so duplicate
              // map keys end the decode with an exception. A missing key or value inside the entry
              // decodes as 0.
              this.rankTotalBeThumbsUpCounts.Add(tmpKey, tmpValue);
              reader.ReadMessageEnd(false);
            }
            break;
          case 120:
            // int playerHeroDisplay
            this.playerHeroDisplay = reader.ReadInt32();
            break;
          case 128:
            // int cityPosX
            this.cityPosX = reader.ReadInt32();
            break;
          case 136:
            // int cityPosZ
            this.cityPosZ = reader.ReadInt32();
            break;
          case 144:
            // int serverID
            this.serverID = reader.ReadInt32();
            break;
          case 152:
            // int vipLevel
            this.vipLevel = reader.ReadInt32();
            break;
          case 160:
            // int visitorThumbsUpCount
            this.visitorThumbsUpCount = reader.ReadInt32();
            break;
          case 170:
            // List<int32> hideNameRankTypes
            if (reader.ReadMessageStart())
            {
              // Reads varints until the length limit pushed by ReadMessageStart is reached. An
              // empty block adds no items.
              while (!reader.ReachedLimit)
              {
                int tmpValue = reader.ReadInt32();
                this.hideNameRankTypes.Add(tmpValue);
              }
              reader.ReadMessageEnd(false);
            }
            break;
          case 176:
            // long playerFrameExpireTime
            this.playerFrameExpireTime = reader.ReadInt64();
            break;
          case 184:
            // long vipExpireTime
            this.vipExpireTime = reader.ReadInt64();
            break;
          case 192:
            // long totalPayMoney
            this.totalPayMoney = reader.ReadInt64();
            break;
          case 200:
            // long totalInnerCurrency
            this.totalInnerCurrency = reader.ReadInt64();
            break;
          case 208:
            // bool isOnline
            this.isOnline = reader.ReadBool();
            break;
          case 216:
            // long lastLogoutTime
            this.lastLogoutTime = reader.ReadInt64();
            break;
          case 224:
            // long arenaCombatPower
            this.arenaCombatPower = reader.ReadInt64();
            break;
          case 232:
            // long headBanExpireTime
            this.headBanExpireTime = reader.ReadInt64();
            break;
          case 240:
            // long cityID
            this.cityID = reader.ReadInt64();
            break;
          case 248:
            // long lastSystemKickTime
            this.lastSystemKickTime = reader.ReadInt64();
            break;
          case 256:
            // int nationFlag
            this.nationFlag = reader.ReadInt32();
            break;
          case 264:
            // int titleID
            this.titleID = reader.ReadInt32();
            break;
          case 272:
            // long titleExpireTime
            this.titleExpireTime = reader.ReadInt64();
            break;
          case 282:
            // PlayerCacheCrossSceneInfo crossSceneInfo
            this.crossSceneInfo = new PlayerCacheCrossSceneInfo();
            if (reader.ReadMessageStart())
            {
              this.crossSceneInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          case 288:
            // long nameBanUntil
            this.nameBanUntil = reader.ReadInt64();
            break;
          case 296:
            // bool showVip
            this.showVip = reader.ReadBool();
            break;
          case 304:
            // int michelinStar
            this.michelinStar = reader.ReadInt32();
            break;
          case 312:
            // int heroStickerPoint
            this.heroStickerPoint = reader.ReadInt32();
            break;
          // Items are added onto the list cleared at the start, so two blocks for this field in
          // one stream are joined together.
          case 322:
            // List<int32> chatActivityCfgIds
            if (reader.ReadMessageStart())
            {
              while (!reader.ReachedLimit)
              {
                int tmpValue = reader.ReadInt32();
                this.chatActivityCfgIds.Add(tmpValue);
              }
              reader.ReadMessageEnd(false);
            }
            break;
          // Tags this build does not know are skipped, so newer senders can add fields.
          default:
            // unknown
            reader.SkipLastField();
            break;
        }
      }
    }

    /// <summary>
    /// 重置当前数据对象中各成员的取值为默认值
    /// </summary>
    public void Reset()
    {
      // long playerID
      this.playerID = 0L;
      // int uid
      this.uid = 0;
      // string playerName
      this.playerName = "";
      // int playerLevel
      this.playerLevel = 0;
      // int playerHeadCfgId
      this.playerHeadCfgId = 0;
      // string playerCustomHeadUrl
      this.playerCustomHeadUrl = "";
      // bool useCustomHead
      this.useCustomHead = false;
      // int playerFrameCfgId
      this.playerFrameCfgId = 0;
      // long power
      this.power = 0L;
      // long goldFromSales
      this.goldFromSales = 0L;
      // int skillfulBPCount
      this.skillfulBPCount = 0;
      // long pvpKilledNums
      this.pvpKilledNums = 0L;
      // enum originSeaArea
      this.originSeaArea = SeaAreaFlag.None;
      // Dictionary<int32,int32> rankTotalBeThumbsUpCounts
      this.rankTotalBeThumbsUpCounts.Clear();
      // int playerHeroDisplay
      this.playerHeroDisplay = 0;
      // int cityPosX
      this.cityPosX = 0;
      // int cityPosZ
      this.cityPosZ = 0;
      // int serverID
      this.serverID = 0;
      // int vipLevel
      this.vipLevel = 0;
      // int visitorThumbsUpCount
      this.visitorThumbsUpCount = 0;
      // List<int32> hideNameRankTypes
      this.hideNameRankTypes.Clear();
      // long playerFrameExpireTime
      this.playerFrameExpireTime = 0L;
      // long vipExpireTime
      this.vipExpireTime = 0L;
      // long totalPayMoney
      this.totalPayMoney = 0L;
      // long totalInnerCurrency
      this.totalInnerCurrency = 0L;
      // bool isOnline
      this.isOnline = false;
      // long lastLogoutTime
      this.lastLogoutTime = 0L;
      // long arenaCombatPower
      this.arenaCombatPower = 0L;
      // long headBanExpireTime
      this.headBanExpireTime = 0L;
      // long cityID
      this.cityID = 0L;
      // long lastSystemKickTime
      this.lastSystemKickTime = 0L;
      // int nationFlag
      this.nationFlag = 0;
      // int titleID
      this.titleID = 0;
      // long titleExpireTime
      this.titleExpireTime = 0L;
      // PlayerCacheCrossSceneInfo crossSceneInfo
      this.crossSceneInfo = null;
      // long nameBanUntil
      this.nameBanUntil = 0L;
      // bool showVip
      this.showVip = false;
      // int michelinStar
      this.michelinStar = 0;
      // int heroStickerPoint
      this.heroStickerPoint = 0;
      // List<int32> chatActivityCfgIds
      this.chatActivityCfgIds.Clear();
    }
  }
}
