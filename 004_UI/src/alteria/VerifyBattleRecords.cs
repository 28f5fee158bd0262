/*
 * Declares the messages for pulling battle records that need verification and for asking that a
 * replay be recalculated with a given troop. PullVerifyBattleRecordsReq has no fields, so it
 * always encodes to zero bytes. CalcVerifyReplayInfoResultReq sends hero IDs, a soldiers map of
 * int to int, a ship slot, a monster type and a soldier type. Its acknowledgement returns an error
 * code, the replay, the soldier type, a VerifyBattleRecordInfo and an includeTryOutHero flag.
 * Encode, Decode and Reset follow the same protobuf pattern, with Decode resetting all fields
 * before reading tags until 0.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  /// <summary>
  /// ([0] => [4071])拉取其他玩家战报数据请求
  /// ([0] => [4072])拉取其他玩家战报数据返回
  /// 
  /// 用于拉取所有需要PVE验证或者照妖镜验证的数据
  /// </summary>
  [ResponseType("PullVerifyBattleRecordsAck")]
  public sealed class PullVerifyBattleRecordsReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // With no known fields, every tag is skipped, so any content decodes to the same empty
      // request.
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
    }
  }

  /// <summary>
  /// ([0] => [4829])贡献度数值记录
  ///
  /// 用于贡献度回放验算记录
  /// </summary>
  [ResponseType("CalcVerifyReplayInfoResultAck")]
  public sealed class CalcVerifyReplayInfoResultReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // heroIDs comes first as field 1 in a packed block that is written even when empty; the
      // layout matches SetRouteTroopReq but the field numbers differ.
      writer.WriteTag((int)10);
      writer.WriteMessageStart();
      foreach (var infoIndex47 in this.heroIDs)
      {
        writer.WriteInt64(infoIndex47);
      }
      writer.WriteMessageEnd();
      foreach (var infoIndex48 in this.soldiers)
      {
        // Tag 18 here is field 2, one block per soldiers entry, with the key as field 1 and the
        // value as field 2; zeros are left out of each entry.
        writer.WriteTag((int)18);
        writer.WriteMessageStart();
        if (infoIndex48.Key != (int)0)
        {
          writer.WriteTag((int)8);
          writer.WriteInt32(infoIndex48.Key);
        }
        if (infoIndex48.Value != (int)0)
        {
          writer.WriteTag((int)16);
          writer.WriteInt32(infoIndex48.Value);
        }
        writer.WriteMessageEnd();
      }
      if (this.shipID != (int)0)
      {
        writer.WriteTag((int)24);
        writer.WriteInt32(this.shipID);
      }
      // monsterTypeId (field 4) and soldierType (field 5) are varints; a value of 0 is not sent
      // and decodes as 0.
      if (this.monsterTypeId != (int)0)
      {
        writer.WriteTag((int)32);
        writer.WriteInt32(this.monsterTypeId);
      }
      if (this.soldierType != (int)0)
      {
        writer.WriteTag((int)40);
        writer.WriteInt32(this.soldierType);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.heroIDs.Clear();
      this.soldiers.Clear();
      this.shipID = (int)0;
      this.monsterTypeId = (int)0;
      this.soldierType = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            if (reader.ReadMessageStart())
            {
              // Reads packed int64 values until the block limit, since packed values carry no
              // per-value tags.
              while (!reader.ReachedLimit)
              {
                var index0_0 = reader.ReadInt64();
                this.heroIDs.Add(index0_0);
              }
              reader.ReadMessageEnd();
            }
            break;
          case 18:
            if (reader.ReadMessageStart())
            {
              global::System.Int32 key;
              global::System.Int32 value;
              key = (int)0;
              value = (int)0;
              uint index3;
              while ((index3 = reader.ReadTag()) != 0U)
              {
                switch (index3)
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
              // A repeated key in the stream makes Dictionary.Add throw, which stops the decode.
              this.soldiers.Add(key, value);
              reader.ReadMessageEnd();
            }
            break;
          case 24:
            this.shipID = reader.ReadInt32();
            break;
          case 32:
            this.monsterTypeId = reader.ReadInt32();
            break;
          case 40:
            this.soldierType = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.heroIDs.Clear();
      this.soldiers.Clear();
      this.shipID = (int)0;
      this.monsterTypeId = (int)0;
      this.soldierType = (int)0;
    }

    /// <summary>
    /// Both collections have private setters and are created once per instance; Decode and Reset
    /// clear them in place.
    /// </summary>
    public List<long> heroIDs { get; private set; } = new List<long>();

    public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

    //仓位Id
    public int shipID { get; set; }

    //怪物类型Id
    public int monsterTypeId { get; set; }

    //士兵类型
    public int soldierType { get; set; }
  }

  public sealed class CalcVerifyReplayInfoResultAck : global::GARBEZO.Google.Protobuf.IResponse
  {
    //错误码
    public int errCode { get; set; }
    /// <summary>
    /// Field 1, length-delimited; it stays null unless tag 10 appears, and a present but empty
    /// block yields a default ReplayInfos.
    /// </summary>
    public ReplayInfos replayInfos { get; set; } = null;
    //士兵类型
    public int soldierType { get; set; }
    /// <summary>
    /// Field 3 (tag 26); it is framed and null-handled the same way as replayInfos.
    /// </summary>
    public VerifyBattleRecordInfo record { get; set; } = null;

    //是否包含导师来判定
    public bool includeTryOutHero { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != (int)0)
      {
        writer.WriteTag((int)8032);
        writer.WriteInt32(this.errCode);
      }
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
      if (this.soldierType != (int)0)
      {
        writer.WriteTag((int)16);
        writer.WriteInt32(this.soldierType);
      }
      if (this.record != null)
      {
        writer.WriteTag((int)26);
        writer.WriteMessageStart();
        if (this.record != null)
        {
          this.record.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.includeTryOutHero != false)
      {
        writer.WriteTag((int)32);
        // Tag 32 is field 4 as a varint; false is omitted, so an absent field means false.
        writer.WriteBool(this.includeTryOutHero);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = (int)0;
      this.replayInfos = null;
      this.soldierType = (int)0;
      this.record = null;
      this.includeTryOutHero = false;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {

        // Every known tag, including errCode, has its own case; anything else is skipped.
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 10:
            {
              this.replayInfos = new ReplayInfos();
              if (reader.ReadMessageStart())
              {
                this.replayInfos.Decode(reader);
                reader.ReadMessageEnd();
              }
            }
            break;
          case 16:
            this.soldierType = reader.ReadInt32();
            break;
          case 26:
            {
              this.record = new VerifyBattleRecordInfo();
              if (reader.ReadMessageStart())
              {
                this.record.Decode(reader);
                reader.ReadMessageEnd();
              }
            }
            break;
          case 32:
            this.includeTryOutHero = reader.ReadBool();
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
      this.replayInfos = null;
      this.soldierType = (int)0;
      this.record = null;
      this.includeTryOutHero = false;
    }
  }
}
