/*
 * Three request/response message pairs in the protobuf wire format: querying auto-defend troop
 * info, recalling all troops from a special rally, and pulling a wonder's rally defend troops.
 * Each request's ResponseTypeAttribute names its matching Ack class by string. Encode emits a
 * field only when it differs from its default. Decode first resets every field, then reads tags
 * until ReadTag returns 0 and skips unknown ones, so an absent field decodes as its default and a
 * reused instance keeps no stale values. Every Ack carries errCode as field 1004 beside its
 * payload.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
  /// <summary>
  /// Names QueryPlayerAutoDefendTroopInfoAck, defined below, as this request's response type.
  /// </summary>
  [global::GARBEZO.Google.Protobuf.ResponseTypeAttribute("QueryPlayerAutoDefendTroopInfoAck")]
  public class QueryPlayerAutoDefendTroopInfoReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long unitID { get; set; }

    /// <summary>
    /// When unitID is 0 the message is empty, and Encode writes no bytes.
    /// </summary>
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // A zero unitID is not written at all; the receiver's Decode then sees no tag 8 and keeps
      // its reset value of 0.
      if (unitID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unitID);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Clearing before the loop matters: without it, a reused instance that receives no tag 8
      // would keep the previous unitID.
      this.unitID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.unitID = reader.ReadInt64();
            break;
          default:
            // Any tag other than 8 is skipped, so fields added by a newer sender are ignored
            // instead of breaking the read.
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.unitID = default(long);
    }
  }

  public class QueryPlayerAutoDefendTroopInfoAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }

    public long unitID { get; set; }

    public alteria.UnionWarRallyMember member { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        // 8032 = (1004 << 3) | 0: errCode is field 1004, varint-encoded, well apart from the
        // payload's field numbers 1 and 2.
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (unitID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unitID);
      }

      if (member != null)
      {
        writer.WriteTag(18);
        // The callback writes member's own fields as the body of length-delimited field 2 (tag 18
        // = 2 << 3 | 2).
        writer.WriteMessage((msrw) =>
        {
          if (member != null)
          {
            member.Encode(msrw);
          }
        });
      }

    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // All three fields are reset first, leaving member null until a tag 18 arrives.
      this.errCode = default(int);
      this.unitID = default(long);
      this.member = default(alteria.UnionWarRallyMember);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 8:
            this.unitID = reader.ReadInt64();
            break;
          case 18:
            // A new UnionWarRallyMember is allocated for each tag 18, so if the field repeats, the
            // last copy wins instead of merging.
            this.member = new alteria.UnionWarRallyMember();
            reader.ReadMessage((msgr) =>
            { this.member.Decode(msgr); });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.errCode = default(int);
      this.unitID = default(long);
      this.member = default(alteria.UnionWarRallyMember);
    }
  }

  /// <summary>
  /// Pairs this request with RecallAllTroopFromSpecialRallyAck, defined below.
  /// </summary>
  [global::GARBEZO.Google.Protobuf.ResponseTypeAttribute("RecallAllTroopFromSpecialRallyAck")]
  public class RecallAllTroopFromSpecialRallyReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long unitID { get; set; }

    public int unitType { get; set; }

    public long unionID { get; set; }

    public long playerID { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (unitID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unitID);
      }

      // Fields 2 to 4 follow the same rule; tags 16, 24 and 32 are field numbers 2, 3 and 4
      // shifted left by three, with varint wire type 0.
      if (unitType != default(int))
      {
        writer.WriteTag(16);
        writer.WriteInt32(unitType);
      }

      if (unionID != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(unionID);
      }

      if (playerID != default(long))
      {
        writer.WriteTag(32);
        writer.WriteInt64(playerID);
      }

    }

    /// <summary>
    /// Each of the tags 8, 16, 24 and 32 sets exactly one field; a tag seen twice keeps the last
    /// value read.
    /// </summary>
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.unitID = default(long);
      this.unitType = default(int);
      this.unionID = default(long);
      this.playerID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.unitID = reader.ReadInt64();
            break;
          case 16:
            this.unitType = reader.ReadInt32();
            break;
          case 24:
            this.unionID = reader.ReadInt64();
            break;
          case 32:
            this.playerID = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.unitID = default(long);
      this.unitType = default(int);
      this.unionID = default(long);
      this.playerID = default(long);
    }
  }

  public class RecallAllTroopFromSpecialRallyAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }

    public long unitID { get; set; }

    public int unitType { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        // A nonzero errCode is written first, but Decode matches by tag, so field order on the
        // wire does not matter.
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (unitID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unitID);
      }

      if (unitType != default(int))
      {
        writer.WriteTag(16);
        writer.WriteInt32(unitType);
      }

    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = default(int);
      this.unitID = default(long);
      this.unitType = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 8:
            this.unitID = reader.ReadInt64();
            break;
          case 16:
            this.unitType = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    /// <summary>
    /// Reset clears errCode too, so a reused Ack does not carry over a previous errCode.
    /// </summary>
    public void Reset()
    {
      this.errCode = default(int);
      this.unitID = default(long);
      this.unitType = default(int);
    }
  }

  /// <summary>
  /// Pairs this request with PullRallyWonderDefendTroopsAck, defined below.
  /// </summary>
  [global::GARBEZO.Google.Protobuf.ResponseTypeAttribute("PullRallyWonderDefendTroopsAck")]
  public class PullRallyWonderDefendTroopsReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long wonderUnitID { get; set; }

    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (wonderUnitID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(wonderUnitID);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Same reset-then-loop pattern as the other requests; only tag 8 carries data here.
      this.wonderUnitID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.wonderUnitID = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.wonderUnitID = default(long);
    }
  }

  public class PullRallyWonderDefendTroopsAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }

    public long wonderUnitID { get; set; }

    public alteria.SpecialUnionWarRallyInfo info { get; set; }

    public long wonderOwnerUnionID { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (wonderUnitID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(wonderUnitID);
      }

      // A null info writes nothing, and Decode then leaves info null, so a decoded Ack can hold a
      // null info.
      if (info != null)
      {
        writer.WriteTag(18);
        writer.WriteMessage((msrw) =>
        {
          if (info != null)
          {
            info.Encode(msrw);
          }
        });
      }

      // wonderOwnerUnionID is field 3, written after the nested message; tag 24 = 3 << 3 | 0.
      if (wonderOwnerUnionID != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(wonderOwnerUnionID);
      }

    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = default(int);
      this.wonderUnitID = default(long);
      this.info = default(alteria.SpecialUnionWarRallyInfo);
      this.wonderOwnerUnionID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 8:
            this.wonderUnitID = reader.ReadInt64();
            break;
          case 18:
            // Field 2 gets a fresh SpecialUnionWarRallyInfo, which ReadMessage fills from the
            // nested length-delimited block.
            this.info = new alteria.SpecialUnionWarRallyInfo();
            reader.ReadMessage((msgr) =>
            { this.info.Decode(msgr); });
            break;
          case 24:
            this.wonderOwnerUnionID = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    /// <summary>
    /// Reset puts every field back to the defaults Decode starts from, leaving info null.
    /// </summary>
    public void Reset()
    {
      this.errCode = default(int);
      this.wonderUnitID = default(long);
      this.info = default(alteria.SpecialUnionWarRallyInfo);
      this.wonderOwnerUnionID = default(long);
    }
  }
}
