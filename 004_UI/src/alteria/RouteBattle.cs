/*
 * Builds the request and response messages for cross-server routes. They cover setting the troop
 * for a route, challenging a level, collecting idle rewards, and asking for a player's battle
 * result to be calculated from replay data. Each request class names its acknowledgement through
 * ResponseType. Every class follows one protobuf pattern: Encode writes fields under fixed tags,
 * Decode resets all fields and reads tags until 0, and Reset restores the defaults. Nested
 * messages such as ReplayInfos and EndowItemData encode and decode themselves between the start
 * and end calls that frame them as length-delimited blocks.
 */
using System;
using System.Collections.Generic;
using alteria;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  /// <summary>
  /// ([0] => [73023])跨服设置队伍请求
  ///([0] => [73024])跨服设置队伍返回
  /// </summary>
  [ResponseType("SetRouteTroopAck")]
  public sealed class SetRouteTroopReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //跨服路线id
    public int routeCfgID { get; set; }

    //英雄列表
    public List<long> heroIDs { get; private set; } = new List<long>();

    //仓位id
    public int shipID { get; set; }

    //兵种
    public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.routeCfgID != (int)0)
      {
        // Tag 8 is field 1 as a varint; a routeCfgID of 0 is not written and decodes as 0.
        writer.WriteTag((int)8);
        writer.WriteInt32(this.routeCfgID);
      }
      // heroIDs is written as one packed block under tag 18 (field 2, length-delimited), with the
      // IDs back to back; the tag and block are written even when the list is empty, giving a
      // zero-length entry.
      writer.WriteTag((int)18);
      writer.WriteMessageStart();
      foreach (var infoIndex416 in this.heroIDs)
      {
        writer.WriteInt64(infoIndex416);
      }
      writer.WriteMessageEnd();
      if (this.shipID != (int)0)
      {
        writer.WriteTag((int)24);
        writer.WriteInt32(this.shipID);
      }
      // Each soldiers entry becomes its own tag 34 block (field 4), with the key as field 1 and
      // the value as field 2, the usual protobuf layout for a map. A key or value of 0 is left out
      // of its entry, and entry order follows Dictionary enumeration, which is not defined.
      foreach (var infoIndex417 in this.soldiers)
      {
        writer.WriteTag((int)34);
        writer.WriteMessageStart();
        if (infoIndex417.Key != (int)0)
        {
          writer.WriteTag((int)8);
          writer.WriteInt32(infoIndex417.Key);
        }
        if (infoIndex417.Value != (int)0)
        {
          writer.WriteTag((int)16);
          writer.WriteInt32(infoIndex417.Value);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.routeCfgID = (int)0;
      // The collections are cleared rather than replaced because their setters are private; anyone
      // holding a reference sees the same objects emptied and refilled.
      this.heroIDs.Clear();
      this.shipID = (int)0;
      this.soldiers.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.routeCfgID = reader.ReadInt32();
            break;
          case 18:
            // If ReadMessageStart returns false, nothing is read and no IDs are added for this
            // entry.
            if (reader.ReadMessageStart())
            {
              // Packed values carry no tags, so the loop reads int64 values until the block's
              // limit instead of waiting for a zero tag.
              while (!reader.ReachedLimit)
              {
                long index0_0 = reader.ReadInt64();
                this.heroIDs.Add(index0_0);
              }
              reader.ReadMessageEnd();
            }
            break;
          case 24:
            this.shipID = reader.ReadInt32();
            break;
          case 34:
            if (reader.ReadMessageStart())
            {
              global::System.Int32 index1_0;
              global::System.Int32 index1_1;
              // Key and value start at 0 because the encoder omits zeros; an entry {3: 0} arrives
              // with only field 1 and still yields soldiers[3] = 0.
              index1_0 = (int)0;
              index1_1 = (int)0;
              uint index1;
              // Reads the entry's own fields until ReadTag yields 0 at the end of the entry;
              // unknown fields inside the entry are skipped.
              while ((index1 = reader.ReadTag()) != 0U)
              {
                switch (index1)
                {
                  case 8:
                    index1_0 = reader.ReadInt32();
                    break;
                  case 16:
                    index1_1 = reader.ReadInt32();
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              // Dictionary.Add throws ArgumentException if the same key arrives in two entries, so
              // a stream that repeats a soldier key fails to decode.
              this.soldiers.Add(index1_0, index1_1);
              // ReadMessageEnd runs after the entry is stored and leaves the entry's block, so the
              // outer loop continues with the next top-level tag.
              reader.ReadMessageEnd();
            }
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.routeCfgID = (int)0;
      this.heroIDs.Clear();
      this.shipID = (int)0;
      this.soldiers.Clear();
    }
  }

  public sealed class SetRouteTroopAck : global::GARBEZO.Google.Protobuf.IResponse
  {
    //错误码
    public int errCode { get; set; }

    //跨服路线id
    public int routeCfgID { get; set; }

    //结束时间,为0代表还未开始
    public long endTime { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != (int)0)
      {
        writer.WriteTag((int)8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.routeCfgID != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.routeCfgID);
      }
      // An endTime of 0 means the route has not started and is not written, so an absent field
      // yields the same 0, "not started", on the receiving side.
      if (this.endTime != (long)0)
      {
        writer.WriteTag((int)16);
        writer.WriteInt64(this.endTime);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = (int)0;
      this.routeCfgID = (int)0;
      this.endTime = (long)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.routeCfgID = reader.ReadInt32();
            break;
          case 16:
            this.endTime = reader.ReadInt64();
            break;
          default:
            if (num == 8032U)
              this.errCode = reader.ReadInt32();
            else
              reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = (int)0;
      this.routeCfgID = (int)0;
      this.endTime = (long)0;
    }
  }

  /// <summary>
  /// ([0] => [73025])跨服航线挑战请求
  ///([0] => [73026])跨服航线挑战返回
  /// </summary>
  [ResponseType("RouteChallengeAck")]
  public sealed class RouteChallengeReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //路线Id
    public int routeCfgID { get; set; }

    //当前打了第几关,第一关从0开始打
    public int level { get; set; }

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.routeCfgID != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.routeCfgID);
      }
      // level counts from 0, so a challenge on the first level sends no level field at all, and
      // the receiver still decodes 0, the first level.
      if (this.level != (int)0)
      {
        writer.WriteTag((int)16);
        writer.WriteInt32(this.level);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.routeCfgID = (int)0;
      this.level = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.routeCfgID = reader.ReadInt32();
            break;
          case 16:
            this.level = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.routeCfgID = (int)0;
      this.level = (int)0;
    }
  }

  public sealed class RouteChallengeAck : global::GARBEZO.Google.Protobuf.IResponse
  {
    //错误码
    public int errCode { get; set; }

    //航线Id
    public int routeCfgID { get; set; }
    /// <summary>
    /// Nested message in field 2; null means no replay is included, and Encode then writes nothing
    /// for it.
    /// </summary>
    public ReplayInfos replayInfos { get; set; } = null;
    //当前挑战次数
    public int dailyChallengeCount { get; set; }

    //挑战关卡
    public int level { get; set; }

    //使用了当天可挑战次数
    public bool useDailyChallengeCount { get; set; }
    /// <summary>
    /// Repeated field 6; each item is sent as its own length-delimited block under tag 50.
    /// </summary>
    public List<EndowItemData> endowItems { get; private set; } = new List<EndowItemData>();

    //发放的礼包id
    public int packGroupID { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != (int)0)
      {
        writer.WriteTag((int)8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.routeCfgID != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.routeCfgID);
      }
      if (this.replayInfos != null)
      {
        writer.WriteTag((int)18);
        writer.WriteMessageStart();
        if (this.replayInfos != null)
        {
          this.replayInfos.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.dailyChallengeCount != (int)0)
      {
        writer.WriteTag((int)24);
        writer.WriteInt32(this.dailyChallengeCount);
      }
      if (this.level != (int)0)
      {
        // level is field 4 here (tag 32), although it is field 2 in RouteChallengeReq; field
        // numbers apply per message.
        writer.WriteTag((int)32);
        writer.WriteInt32(this.level);
      }
      if (this.useDailyChallengeCount != false)
      {
        writer.WriteTag((int)40);
        writer.WriteBool(this.useDailyChallengeCount);
      }
      foreach (var index0 in this.endowItems)
      {
        writer.WriteTag((int)50);
        writer.WriteMessageStart();
        // A null item is written as an empty block and comes back as a default EndowItemData, so
        // the list length survives the round trip.
        if (index0 != null)
        {
          index0.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.packGroupID != (int)0)
      {
        writer.WriteTag((int)56);
        writer.WriteInt32(this.packGroupID);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = (int)0;
      this.routeCfgID = (int)0;
      this.replayInfos = null;
      this.dailyChallengeCount = (int)0;
      this.level = (int)0;
      this.useDailyChallengeCount = false;
      this.endowItems.Clear();
      this.packGroupID = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 8:
            this.routeCfgID = reader.ReadInt32();
            break;
          case 18:
            {
              // A fresh ReplayInfos is assigned before the framing is checked, so once tag 18
              // appears replayInfos is non-null even if ReadMessageStart returns false and nothing
              // is decoded into it.
              this.replayInfos = new ReplayInfos();
              if (reader.ReadMessageStart())
              {
                this.replayInfos.Decode(reader);
                reader.ReadMessageEnd();
              }
            }
            break;
          case 24:
            this.dailyChallengeCount = reader.ReadInt32();
            break;
          case 32:
            this.level = reader.ReadInt32();
            break;
          case 40:
            this.useDailyChallengeCount = reader.ReadBool();
            break;
          case 50:
            {
              global::alteria.EndowItemData index0 = null;
              index0 = new global::alteria.EndowItemData();
              if (reader.ReadMessageStart())
              {
                index0.Decode(reader);
                reader.ReadMessageEnd();
              }
              // The item is added even when ReadMessageStart returns false, keeping one list
              // element per tag 50 entry.
              this.endowItems.Add(index0);
            }
            break;
          case 56:
            this.packGroupID = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = (int)0;
      this.routeCfgID = (int)0;
      this.replayInfos = null;
      this.dailyChallengeCount = (int)0;
      this.level = (int)0;
      this.useDailyChallengeCount = false;
      this.endowItems.Clear();
      this.packGroupID = (int)0;
    }
  }

  /// <summary>
  /// ([0] => [73027])跨服航线领取挂机奖励请求
  ///([0] => [73028])跨服航线领取挂机奖励返回
  /// </summary>
  [ResponseType("ReceiveRouteRaidRewardAck")]
  public sealed class ReceiveRouteRaidRewardReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //路线Id
    public int routeCfgID { get; set; }

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // A routeCfgID of 0 produces an empty message, which decodes back to routeCfgID 0.
      if (this.routeCfgID != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.routeCfgID);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.routeCfgID = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.routeCfgID = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.routeCfgID = (int)0;
    }
  }

  public sealed class ReceiveRouteRaidRewardAck : global::GARBEZO.Google.Protobuf.IResponse
  {
    //错误码
    public int errCode { get; set; }

    //路线Id
    public int routeCfgID { get; set; }

    //通关的最高关卡
    public int level { get; set; }

    //结束时间,为0代表还未开始
    public long endTime { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != (int)0)
      {
        writer.WriteTag((int)8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.routeCfgID != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.routeCfgID);
      }
      if (this.level != (int)0)
      {
        writer.WriteTag((int)16);
        writer.WriteInt32(this.level);
      }
      // endTime is field 3 here (tag 24), unlike field 2 in SetRouteTroopAck.
      if (this.endTime != (long)0)
      {
        writer.WriteTag((int)24);
        writer.WriteInt64(this.endTime);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = (int)0;
      this.routeCfgID = (int)0;
      this.level = (int)0;
      this.endTime = (long)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 8:
            this.routeCfgID = reader.ReadInt32();
            break;
          case 16:
            this.level = reader.ReadInt32();
            break;
          case 24:
            this.endTime = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = (int)0;
      this.routeCfgID = (int)0;
      this.level = (int)0;
      this.endTime = (long)0;
    }
  }

  /// <summary>
  /// ([0] => [73050])跨服计算玩家战斗结果请求
  ///([0] => [73051])跨服计算玩家战斗结果返回
  /// </summary>
  [ResponseType("M2GCalcRouteBattleResultAck")]
  public sealed class M2GCalcRouteBattleResultReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// Field 1, length-delimited; when it is null, Encode skips tag 10 and the receiver's Decode
    /// leaves it null.
    /// </summary>
    public ReplayInfos replayInfos { get; set; } = null;
    //玩家Id
    public long playerId { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.replayInfos != null)
      {
        writer.WriteTag((int)10);
        writer.WriteMessageStart();
        if (this.replayInfos != null)
        {
          this.replayInfos.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.playerId != (long)0)
      {
        writer.WriteTag((int)16);
        // playerId is a 64-bit varint under tag 16 (field 2); 0 is not sent.
        writer.WriteInt64(this.playerId);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.replayInfos = null;
      this.playerId = (long)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            {
              // Assigned as soon as tag 10 is seen, so a present but empty replay block decodes to
              // a default ReplayInfos rather than null.
              this.replayInfos = new ReplayInfos();
              if (reader.ReadMessageStart())
              {
                this.replayInfos.Decode(reader);
                reader.ReadMessageEnd();
              }
            }
            break;
          case 16:
            this.playerId = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.replayInfos = null;
      this.playerId = (long)0;
    }
  }
}
