/*
 * Holds data for a supply-transport activity as protobuf-style messages with explicit Encode,
 * Decode and Reset methods. Encode writes each field as a wire tag (field number times 8, plus
 * wire type) followed by its value, and skips scalars that hold their default. Each dictionary
 * pair goes out as one length-delimited entry, with the key as field 1 and the value as field 2.
 * Decode first resets every encoded field, then reads tags until ReadTag gives 0 and skips unknown
 * ones, so a missing field reads back as its default. Nested ReplayFightInfo and
 * ActivityTransportInfo values go through their own Encode and Decode, while some
 * ActivityTransportData fields never reach the wire and are governed only by their Bson
 * attributes.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    ///ServerActivityTransportPlayerTroopInfo类，物资运送玩家数据
    /// </summary>
    [Bson.BsonModelAttribute]
    public sealed class ServerActivityTransportPlayerTroopInfo : IMessage
    {
        /// <summary>
        ///玩家部队id   原始值：1
        /// </summary>
        public long troopId { get; set; }

        /// <summary>
        ///出征信息   原始值：6
        /// </summary>
        public ReplayFightInfo fightInfo { get; set; }

        /// <summary>
        ///玩家Id   原始值：3
        /// </summary>
        public long playerId { get; set; }

        /// <summary>
        ///运输船Id   原始值：4
        /// </summary>
        public int transportShipId { get; set; }

        /// <summary>
        ///开始时间   原始值：5
        /// </summary>
        public long startTime { get; set; }

        /// <summary>
        ///结束时间   原始值：10
        /// </summary>
        public long endTime { get; set; }

        /// <summary>
        ///战力记录 key : 用户id，value 战力值   原始值：9
        /// </summary>
		public System.Collections.Generic.Dictionary<long, long> plunderInfo { get; private set; } = new System.Collections.Generic.Dictionary<long, long>();

        /// <summary>
        ///战力信息   原始值：8
        /// </summary>
        public long combatPower { get; set; }

        /// <summary>
        ///是否是机器人   原始值：11
        /// </summary>
        public bool isRobot { get; set; }

        /// <summary>
        ///联盟id   原始值：12
        /// </summary>
        public long unionId { get; set; }

        /// <summary>
        ///出征时服务器id   原始值：13
        /// </summary>
        public int serverId { get; set; }

        /// <inheritdoc />
        public void Encode(CodedOutputStream writer)
        {
          // Tag 8 is field 1 with wire type 0 (varint). A troopId of 0 is not written, and Decode
          // restores it as 0.
          if (this.troopId != default(long))
          {
            writer.WriteTag(8);
            writer.WriteInt64(this.troopId);
          }

          // Field 2 is a length-delimited nested message (tag 18 = 2*8+2), framed by
          // WriteMessageStart and WriteMessageEnd around ReplayFightInfo's own encoding. A null
          // fightInfo is left out entirely.
          if (this.fightInfo != null)
          {
            writer.WriteTag(18);
            writer.WriteMessageStart();
            if (this.fightInfo != null)
            {
            fightInfo.Encode(writer);
            }

            writer.WriteMessageEnd();
          }

          if (this.playerId != default(long))
          {
            writer.WriteTag(24);
            writer.WriteInt64(this.playerId);
          }

          if (this.transportShipId != default(int))
          {
            writer.WriteTag(32);
            writer.WriteInt32(this.transportShipId);
          }

          if (this.startTime != default(long))
          {
            writer.WriteTag(40);
            writer.WriteInt64(this.startTime);
          }

          if (this.endTime != default(long))
          {
            writer.WriteTag(48);
            writer.WriteInt64(this.endTime);
          }

          // Each dictionary pair is written as its own field 7 entry (tag 58 = 7*8+2). Inside it,
          // key and value use tags 8 and 16, and a zero key or value is left out, which Decode
          // reads back as 0. Example: {1001: 500} gives tag 58, then tag 8 with 1001 and tag 16
          // with 500 inside the entry.
          foreach(var item_plunderInfo in plunderInfo)
          {
            writer.WriteTag(58);
            writer.WriteMessageStart();
            if (item_plunderInfo.Key != default(long))
            {
              writer.WriteTag(8);
              writer.WriteInt64(item_plunderInfo.Key);
            }

            if (item_plunderInfo.Value != default(long))
            {
              writer.WriteTag(16);
              writer.WriteInt64(item_plunderInfo.Value);
            }

            writer.WriteMessageEnd();
          }

          if (this.combatPower != default(long))
          {
            writer.WriteTag(64);
            writer.WriteInt64(this.combatPower);
          }

          // Only true is written, because false is the default and is omitted.
          if (this.isRobot != default(bool))
          {
            writer.WriteTag(72);
            writer.WriteBool(this.isRobot);
          }

          if (this.unionId != default(long))
          {
            writer.WriteTag(80);
            writer.WriteInt64(this.unionId);
          }

          // serverId is field 11 (tag 88 = 11*8), written as a varint; it is the highest field
          // number in this message.
          if (this.serverId != default(int))
          {
            writer.WriteTag(88);
            writer.WriteInt32(this.serverId);
          }
        }

        /// <inheritdoc />
        public void Decode(CodedInputStream reader)
        {
            // Every field is reset before reading, so a reused instance carries nothing over from
            // a previous message, and fields absent from the stream end up at their defaults.
            this.troopId = default(long);
            this.fightInfo = null;
            this.playerId = default(long);
            this.transportShipId = default(int);
            this.startTime = default(long);
            this.endTime = default(long);
            this.plunderInfo.Clear();
            this.combatPower = default(long);
            this.isRobot = default(bool);
            this.unionId = default(long);
            this.serverId = default(int);

            uint tag;
            // A tag of 0 ends the loop, which marks the end of this message's data.
            while ((tag = reader.ReadTag()) != 0)
            {
            switch (tag)
            {
              case 8:
              {
                  this.troopId = reader.ReadInt64();
                  break;
              }

              case 18:
              {
              
                  // A new ReplayFightInfo is assigned before the body check, so fightInfo is
                  // non-null after any field 2 tag, even when ReadMessageStart reports false and
                  // nothing is decoded. A repeated field 2 replaces the earlier object.
                  fightInfo = new ReplayFightInfo();
                  if (reader.ReadMessageStart())
                      {
                          fightInfo.Decode(reader);
                      reader.ReadMessageEnd(false);
                      }break;
              }

              case 24:
              {
                  this.playerId = reader.ReadInt64();
                  break;
              }

              case 32:
              {
                  this.transportShipId = reader.ReadInt32();
                  break;
              }

              case 40:
              {
                  this.startTime = reader.ReadInt64();
                  break;
              }

              case 48:
              {
                  this.endTime = reader.ReadInt64();
                  break;
              }

              
              // Each entry is parsed into a local key and value that start at 0, so an entry
              // missing either part still yields a pair; unknown tags inside an entry are skipped.
              case 58:
              {
                    if (reader.ReadMessageStart())
                    {
                        long item_plunderInfo_key = default;
                        long item_plunderInfo_value = default;
                        uint tempTag;
                        while ((tempTag = reader.ReadTag()) != 0)
                        {
                            switch (tempTag)
                            {
                                case 8:
                                {
                                    item_plunderInfo_key = reader.ReadInt64();
                                    break;
                                }

                                case 16:
                                {
                                    item_plunderInfo_value = reader.ReadInt64();
                                    break;
                                }

                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }

                        // Dictionary.Add throws when two entries carry the same key, so a stream
                        // that repeats a key fails here instead of overwriting the first value.
                        this.plunderInfo.Add(item_plunderInfo_key, item_plunderInfo_value);
                        reader.ReadMessageEnd(false);
                    }
                break;
              }

              case 64:
              {
                  this.combatPower = reader.ReadInt64();
                  break;
              }

              case 72:
              {
                  this.isRobot = reader.ReadBool();
                  break;
              }

              case 80:
              {
                  this.unionId = reader.ReadInt64();
                  break;
              }

              case 88:
              {
                  this.serverId = reader.ReadInt32();
                  break;
              }

              // Unknown tags are skipped rather than rejected, so data with fields this class does
              // not know still decodes.
              default:
                  reader.SkipLastField();
                  break;
            }
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            
            // Mirrors the reset at the start of Decode. plunderInfo is cleared in place because
            // its setter is private, so the same dictionary instance is kept.
            this.troopId = default(long);
            this.fightInfo = null;
            this.playerId = default(long);
            this.transportShipId = default(int);
            this.startTime = default(long);
            this.endTime = default(long);
            

            this.plunderInfo.Clear();

            this.combatPower = default(long);
            this.isRobot = default(bool);
            this.unionId = default(long);
            this.serverId = default(int);
    }
  }

  
  /// <summary>
  ///ActivityTransportData类，物资运送活动数据
  /// </summary>
  public sealed class ActivityTransportData : IMessage
  {
    /// <summary>
    ///船id到运输序号的映射关系   原始值：1
    /// </summary>
    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.SChecker)]
    public System.Collections.Generic.HashSet<long> shipId2TransportIndex = new System.Collections.Generic.HashSet<long>();

    /// <summary>
    ///已经选择的英雄id   原始值：2
    /// </summary>
    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.SChecker)]
    public System.Collections.Generic.HashSet<long> heroId2TransportIndex = new System.Collections.Generic.HashSet<long>();

    /// <summary>
    ///士兵已选择人数 key:士兵1技能Id   原始值：3
    /// </summary>
    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.SChecker)]
    public System.Collections.Generic.Dictionary<int, int> soldierUsed = new System.Collections.Generic.Dictionary<int, int>();

    /// <summary>
    ///船id到运输信息的映射关系 key:船id   原始值：4
    /// </summary>
    public System.Collections.Generic.Dictionary<int, ActivityTransportInfo> transportInfos { get; private set; } = new System.Collections.Generic.Dictionary<int, ActivityTransportInfo>();

    /// <summary>
    ///key:玩家id，value:被抢劫次数   原始值：5
    /// </summary>
    public System.Collections.Generic.Dictionary<long, int> plunderedNums { get; private set; } = new System.Collections.Generic.Dictionary<long, int>();

    /// <summary>
    ///复仇玩家id信息:key：id，value复仇的目标id   原始值：6
    /// </summary>
    public System.Collections.Generic.Dictionary<long, long> revengePlayerIds { get; private set; } = new System.Collections.Generic.Dictionary<long, long>();

    /// <summary>
    ///刷新时船的数量，进入界面加一，key船的id，value船数量   原始值：7
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> refreshTransportShipCounts { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

    /// <summary>
    ///护送次数   原始值：8
    /// </summary>
    public int escortNum { get; set; }

    /// <summary>
    ///抢劫对象部队Id   原始值：10
    /// </summary>
    public System.Collections.Generic.List<long> plunderMatchTroopIds { get; private set; } = new System.Collections.Generic.List<long>();

    /// <summary>
    ///抢劫次数   原始值：11
    /// </summary>
    public int plunderNum { get; set; }
	
    /// <summary>
    /// 抢劫攻打时记录的玩家数据 服务器使用--不做网络传输(id, 玩家数据)    alteria.ServerActivityTransportPlayerTroopInfo
    /// </summary>
    [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
    public System.Collections.Generic.Dictionary<long, ServerActivityTransportPlayerTroopInfo> plunderTroopInfos = new System.Collections.Generic.Dictionary<long, ServerActivityTransportPlayerTroopInfo>();
    
    /// <inheritdoc />
    public void Encode(CodedOutputStream writer)
    {
      // Field 1 (tag 10) holds one entry per ship id, with the ActivityTransportInfo as nested
      // field 2. A null value writes an entry with no field 2, which Decode turns back into a null
      // value under that key.
      foreach(var item_transportInfos in transportInfos)
      {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (item_transportInfos.Key != default(int))
        {
          writer.WriteTag(8);
          writer.WriteInt32(item_transportInfos.Key);
        }

        if (item_transportInfos.Value != null)
        {
          writer.WriteTag(18);
          writer.WriteMessageStart();
          if (item_transportInfos.Value != null)
          {
          item_transportInfos.Value.Encode(writer);
          }

          writer.WriteMessageEnd();
        }

        writer.WriteMessageEnd();
      }

      // Field 2 (tag 18) uses the same entry layout, but with a varint count as the value.
      // Example: {42: 3} writes tag 18, then tag 8 with 42 and tag 16 with 3 inside the entry.
      foreach(var item_plunderedNums in plunderedNums)
      {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (item_plunderedNums.Key != default(long))
        {
          writer.WriteTag(8);
          writer.WriteInt64(item_plunderedNums.Key);
        }

        if (item_plunderedNums.Value != default(int))
        {
          writer.WriteTag(16);
          writer.WriteInt32(item_plunderedNums.Value);
        }

        writer.WriteMessageEnd();
      }

      // Field 3 (tag 26) holds revengePlayerIds, with both key and value as 64-bit varints.
      foreach(var item_revengePlayerIds in revengePlayerIds)
      {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (item_revengePlayerIds.Key != default(long))
        {
          writer.WriteTag(8);
          writer.WriteInt64(item_revengePlayerIds.Key);
        }

        if (item_revengePlayerIds.Value != default(long))
        {
          writer.WriteTag(16);
          writer.WriteInt64(item_revengePlayerIds.Value);
        }

        writer.WriteMessageEnd();
      }

      // Field 4 (tag 34) holds refreshTransportShipCounts, with a 32-bit key and value.
      foreach(var item_refreshTransportShipCounts in refreshTransportShipCounts)
      {
        writer.WriteTag(34);
        writer.WriteMessageStart();
        if (item_refreshTransportShipCounts.Key != default(int))
        {
          writer.WriteTag(8);
          writer.WriteInt32(item_refreshTransportShipCounts.Key);
        }

        if (item_refreshTransportShipCounts.Value != default(int))
        {
          writer.WriteTag(16);
          writer.WriteInt32(item_refreshTransportShipCounts.Value);
        }

        writer.WriteMessageEnd();
      }

      // escortNum is field 5 (tag 40) and is omitted when it is 0.
      if (this.escortNum != default(int))
      {
        writer.WriteTag(40);
        writer.WriteInt32(this.escortNum);
      }

      
      // plunderMatchTroopIds is packed as field 6 (tag 50): one length-delimited block holding the
      // ids as back-to-back varints. The block is written even when the list is empty, and Decode
      // then adds nothing from it. Example: ids 5 and 300 are written as the varints 05 and AC 02.
      writer.WriteTag(50);
      writer.WriteMessageStart();
      foreach(var item_plunderMatchTroopIds in plunderMatchTroopIds)
      {
        writer.WriteInt64(item_plunderMatchTroopIds);
      }
      writer.WriteMessageEnd();
      // plunderNum is field 7 (tag 56). It follows the packed list in byte order, but Decode
      // accepts fields in any order.
      if (this.plunderNum != default(int))
      {
        writer.WriteTag(56);
        writer.WriteInt32(this.plunderNum);
      }
    }

    /// <inheritdoc />
    public void Decode(CodedInputStream reader)
    {
      // Only the seven encoded members are cleared. shipId2TransportIndex, heroId2TransportIndex,
      // soldierUsed and plunderTroopInfos are not touched by Encode, Decode or Reset and keep
      // whatever they held.
      this.transportInfos.Clear();
      this.plunderedNums.Clear();
      this.revengePlayerIds.Clear();
      this.refreshTransportShipCounts.Clear();
      this.escortNum = default(int);
      this.plunderMatchTroopIds.Clear();
      this.plunderNum = default(int);

      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          case 10:
          {
              if (reader.ReadMessageStart())
              {
                  // Key and value start at their defaults, so an entry without a key lands under 0
                  // and one without a value stores null.
                  int item_transportInfos_key = default;
                  ActivityTransportInfo item_transportInfos_value = default;
                  uint tempTag;
                  while ((tempTag = reader.ReadTag()) != 0)
                  {
                      switch (tempTag)
                      {
                          case 8:
                          {
                          item_transportInfos_key = reader.ReadInt32();
                          break;
                          }

                          case 18:
                          {
                          
                          // The value object is created before the body check, so a field 2 tag
                          // always yields a non-null ActivityTransportInfo, even when its body is
                          // not decoded.
                          item_transportInfos_value = new ActivityTransportInfo();
                          if (reader.ReadMessageStart())
                              {
                                  item_transportInfos_value.Decode(reader);
                              reader.ReadMessageEnd(false);
                              }break;
                          }

                          default:
                              reader.SkipLastField();
                              break;
                      }
                  }

                  // Decode cleared the dictionary first, so only a ship id repeated within this
                  // one message makes Add throw.
                  this.transportInfos.Add(item_transportInfos_key, item_transportInfos_value);
                  reader.ReadMessageEnd(false);
              }
            break;
          }

          case 18:
          {
              if (reader.ReadMessageStart())
              {
                  long item_plunderedNums_key = default;
                  int item_plunderedNums_value = default;
                  uint tempTag;
                  while ((tempTag = reader.ReadTag()) != 0)
                  {
                      switch (tempTag)
                      {
                          case 8:
                          {
                          item_plunderedNums_key = reader.ReadInt64();
                          break;
                          }

                          case 16:
                          {
                          item_plunderedNums_value = reader.ReadInt32();
                          break;
                          }

                          default:
                              reader.SkipLastField();
                              break;
                      }
                  }

                  // Same entry pattern as transportInfos: a missing player id or count defaults to
                  // 0, and a repeated player id makes Add throw.
                  this.plunderedNums.Add(item_plunderedNums_key, item_plunderedNums_value);
                  reader.ReadMessageEnd(false);
              }
            break;
          }

          case 26:
          {
              if (reader.ReadMessageStart())
              {
                  long item_revengePlayerIds_key = default;
                  long item_revengePlayerIds_value = default;
                  uint tempTag;
                  while ((tempTag = reader.ReadTag()) != 0)
                  {
                      switch (tempTag)
                      {
                          case 8:
                          {
                          item_revengePlayerIds_key = reader.ReadInt64();
                          break;
                          }

                          case 16:
                          {
                          item_revengePlayerIds_value = reader.ReadInt64();
                          break;
                          }

                          default:
                              reader.SkipLastField();
                              break;
                      }
                  }

                  // revengePlayerIds entries follow the same pattern, with 64-bit values.
                  this.revengePlayerIds.Add(item_revengePlayerIds_key, item_revengePlayerIds_value);
                  reader.ReadMessageEnd(false);
              }
            break;
          }

          case 34:
          {
              if (reader.ReadMessageStart())
              {
                  int item_refreshTransportShipCounts_key = default;
                  int item_refreshTransportShipCounts_value = default;
                  uint tempTag;
                  while ((tempTag = reader.ReadTag()) != 0)
                  {
                      switch (tempTag)
                      {
                          case 8:
                          {
                          item_refreshTransportShipCounts_key = reader.ReadInt32();
                          break;
                          }

                          case 16:
                          {
                          item_refreshTransportShipCounts_value = reader.ReadInt32();
                          break;
                          }

                          default:
                              reader.SkipLastField();
                              break;
                      }
                  }

                  // refreshTransportShipCounts entries follow the same pattern, with 32-bit keys
                  // and values.
                  this.refreshTransportShipCounts.Add(item_refreshTransportShipCounts_key, item_refreshTransportShipCounts_value);
                  reader.ReadMessageEnd(false);
              }
            break;
          }

          case 40:
          {
            this.escortNum = reader.ReadInt32();
            break;
          }

          
          case 50:
          {
              if (reader.ReadMessageStart())
              {
                  // Ids are read until the block's limit, so the block length alone decides how
                  // many are added; several field 6 blocks append to the same list.
                  while (!reader.ReachedLimit)
                  {
                      var item_plunderMatchTroopIds = reader.ReadInt64();
                      this.plunderMatchTroopIds.Add(item_plunderMatchTroopIds);
                  }
                  reader.ReadMessageEnd(false);
              }

              break;
          }
          case 56:
          {
            this.plunderNum = reader.ReadInt32();
            break;
          }

          // Unknown top-level tags are skipped, so the remaining known fields still decode.
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    /// <inheritdoc />
    public void Reset()
    {
      // Clears the same members as the start of Decode, in place, so outside references to these
      // collections stay valid; members outside the wire format are left as they are.
      this.transportInfos.Clear();
      this.plunderedNums.Clear();
      this.revengePlayerIds.Clear();
      this.refreshTransportShipCounts.Clear();
      this.escortNum = default(int);
      this.plunderMatchTroopIds.Clear();
      this.plunderNum = default(int);
    }
  }
}
