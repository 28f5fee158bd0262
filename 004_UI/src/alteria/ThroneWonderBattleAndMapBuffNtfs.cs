/*
 * Defines wire message classes for throne and wonder battles, map passive-skill buffs, pack rally
 * monsters, quest resource troops and unit movement. Each class encodes and decodes itself as a
 * protobuf-style tag stream. Encode writes only fields that differ from their default, and wraps
 * nested messages and map entries in WriteMessageStart/WriteMessageEnd. Decode clears every field,
 * then loops over tags and skips any it does not know; Reset restores that cleared state so an
 * instance can be reused. Request classes carry a ResponseType attribute naming their
 * acknowledgement, and acknowledgements carry an errCode at a high field number next to their
 * payload.
 */
using System.Collections.Generic;
using System.Web;

using GARBEZO.Google.Protobuf;

namespace alteria
{
  /// <summary>
  /// Notification of a defending union ID and a time value, both int64 varints: field 1 (tag 8) and
  /// field 2 (tag 16).
  /// </summary>
  public sealed class UpdateThroneOccupyInfoNtf : IMessage
{
  public long defendUnionID { get; set; }
  public long defendStarTime { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    // A zero value is skipped entirely, so a receiver cannot tell an explicit 0 from a missing
    // field. Tags follow the protobuf layout of field number times 8 plus wire type; for example,
    // 16 = 2 * 8 + 0 is field 2 as a varint.
    if (defendUnionID != default) { writer.WriteTag(8u); writer.WriteInt64( defendUnionID); }
    if (defendStarTime != default) { writer.WriteTag(16u); writer.WriteInt64( defendStarTime); }
  }

  public void Decode( CodedInputStream reader )
  {
    // Fields are cleared before reading, so anything absent from the stream comes back as 0 rather
    // than keeping a value from an earlier Decode on the same instance.
    defendUnionID = default;
    defendStarTime = default;
    // Reads tags until ReadTag returns 0, which ends this message. Fields may arrive in any order,
    // and a repeated tag overwrites the earlier value.
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        defendUnionID = reader.ReadInt64();
        break;
        case 16u:
        defendStarTime = reader.ReadInt64();
        break;
        // Unknown tags are skipped rather than rejected, so a stream holding extra fields still
        // decodes.
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  /// <summary>
  /// Puts the instance into the same state Decode starts from.
  /// </summary>
  public void Reset()
  {
    defendUnionID = default;
    defendStarTime = default;
  }
}
  /// <summary>
  /// Request that pairs with StartExpdWonderBattleAck through the ResponseType string. It carries
  /// an embedded mailbox message plus a unit, a monument, an activity and an end time.
  /// </summary>
  [ResponseType("StartExpdWonderBattleAck")]
  public sealed class StartExpdWonderBattleReq : IRequest
{
  public EntityMailBox mailBox { get; set; }
  public long unitID { get; set; }
  public int monumentId { get; set; }
  public long activityId { get; set; }
  public long endTime { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    // The mailbox is written as tag 10 (field 1, length-delimited), with its own fields nested
    // between WriteMessageStart and WriteMessageEnd. A null mailbox writes nothing.
    if (mailBox != null) { writer.WriteTag(10u); writer.WriteMessageStart(); mailBox?.Encode(writer); writer.WriteMessageEnd(); }
    if (unitID != default) { writer.WriteTag(16u); writer.WriteInt64( unitID); }
    // monumentId is an int32 while the neighbouring IDs are int64, so tag 24 must be read back
    // with ReadInt32.
    if (monumentId != default) { writer.WriteTag(24u); writer.WriteInt32( monumentId); }
    if (activityId != default) { writer.WriteTag(32u); writer.WriteInt64( activityId); }
    if (endTime != default) { writer.WriteTag(40u); writer.WriteInt64( endTime); }
  }

  /// <summary>
  /// All five fields are cleared first, including the mailbox reference, so an omitted mailbox
  /// decodes as null.
  /// </summary>
  public void Decode( CodedInputStream reader )
  {
    mailBox = default;
    unitID = default;
    monumentId = default;
    activityId = default;
    endTime = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        // A fresh EntityMailBox is created before the nested block is opened. mailBox is therefore
        // non-null after a tag 10 even when ReadMessageStart returns false and nothing is decoded
        // into it.
        mailBox = new EntityMailBox();
        if (reader.ReadMessageStart()) { mailBox.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        case 16u:
        unitID = reader.ReadInt64();
        break;
        case 24u:
        monumentId = reader.ReadInt32();
        break;
        case 32u:
        activityId = reader.ReadInt64();
        break;
        case 40u:
        endTime = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    mailBox = default;
    unitID = default;
    monumentId = default;
    activityId = default;
    endTime = default;
  }
}
  /// <summary>
  /// Acknowledgement holding only an error code. A code of 0 is not written, so such a reply
  /// encodes to an empty body.
  /// </summary>
  public sealed class StartExpdWonderBattleAck : IResponse
{
  public int errCode { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    // Tag 8032 is field 1004 with varint wire type (1004 * 8 + 0). It is distinct from the field-1
    // payload tags used by the other acks here.
    if (errCode != default) { writer.WriteTag(8032u); writer.WriteInt32( errCode); }
  }

  public void Decode( CodedInputStream reader )
  {
    errCode = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8032u:
        errCode = reader.ReadInt32();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    errCode = default;
  }
}
  /// <summary>
  /// Request reporting a monument battle's winning union, answered by KvkMonumentBattleFinishAck.
  /// </summary>
  [ResponseType("KvkMonumentBattleFinishAck")]
  public sealed class KvkMonumentBattleFinishReq : IRequest
{
  public long winnerUnionID { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    // A winner ID of 0 is omitted, so the receiver sees the same thing as an unset winner.
    if (winnerUnionID != default) { writer.WriteTag(8u); writer.WriteInt64( winnerUnionID); }
  }

  public void Decode( CodedInputStream reader )
  {
    winnerUnionID = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        winnerUnionID = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    winnerUnionID = default;
  }
}
  /// <summary>
  /// Ack carrying a winner union ID alongside the error code.
  /// </summary>
  public sealed class KvkMonumentBattleFinishAck : IResponse
{
  public int errCode { get; set; }
  public long winnerUnionID { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    // Writes the error code before the payload even though it has the higher field number. Decode
    // switches on the tag, so the order in the stream does not matter.
    if (errCode != default) { writer.WriteTag(8032u); writer.WriteInt32( errCode); }
    if (winnerUnionID != default) { writer.WriteTag(8u); writer.WriteInt64( winnerUnionID); }
  }

  public void Decode( CodedInputStream reader )
  {
    errCode = default;
    winnerUnionID = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        winnerUnionID = reader.ReadInt64();
        break;
        case 8032u:
        errCode = reader.ReadInt32();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    errCode = default;
    winnerUnionID = default;
  }
}
  /// <summary>
  /// Notification carrying one scene ID as int64 field 1.
  /// </summary>
  public sealed class KvkWonderBattleFinishNtf : IMessage
{
  public long sceneID { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (sceneID != default) { writer.WriteTag(8u); writer.WriteInt64( sceneID); }
  }

  public void Decode( CodedInputStream reader )
  {
    sceneID = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        sceneID = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    sceneID = default;
  }
}
  /// <summary>
  /// Same layout as the monument finish request: a single winner field at tag 8, answered by
  /// KvkThroneBattleFinishAck.
  /// </summary>
  [ResponseType("KvkThroneBattleFinishAck")]
  public sealed class KvkThroneBattleFinishReq : IRequest
{
  public long winnerUnionID { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (winnerUnionID != default) { writer.WriteTag(8u); writer.WriteInt64( winnerUnionID); }
  }

  public void Decode( CodedInputStream reader )
  {
    winnerUnionID = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        winnerUnionID = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    winnerUnionID = default;
  }
}
  /// <summary>
  /// Same layout as KvkMonumentBattleFinishAck: error code at tag 8032, winner at tag 8.
  /// </summary>
  public sealed class KvkThroneBattleFinishAck : IResponse
{
  public int errCode { get; set; }
  public long winnerUnionID { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (errCode != default) { writer.WriteTag(8032u); writer.WriteInt32( errCode); }
    if (winnerUnionID != default) { writer.WriteTag(8u); writer.WriteInt64( winnerUnionID); }
  }

  public void Decode( CodedInputStream reader )
  {
    errCode = default;
    winnerUnionID = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        winnerUnionID = reader.ReadInt64();
        break;
        case 8032u:
        errCode = reader.ReadInt32();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    errCode = default;
    winnerUnionID = default;
  }
}
  /// <summary>
  /// Notification wrapping one BattleFightData as nested field 1.
  /// </summary>
  public sealed class BattleFightNtf : IMessage
{
  public BattleFightData fightData { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    // When fightData is null, nothing at all is written and the message body is empty.
    if (fightData != null) { writer.WriteTag(10u); writer.WriteMessageStart(); fightData?.Encode(writer); writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    fightData = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        // The object is created on seeing tag 10. A present but empty field therefore yields an
        // empty BattleFightData, while an absent field leaves null.
        fightData = new BattleFightData();
        if (reader.ReadMessageStart()) { fightData.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    fightData = default;
  }
}
  /// <summary>
  /// Notification carrying one BuildingUnionTrapInfo nested at field 1, decoded with the same
  /// create-then-fill pattern.
  /// </summary>
  public sealed class UpdateUnitUnionTrapInfoNtf : IMessage
{
  public BuildingUnionTrapInfo unionTrapInfo { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (unionTrapInfo != null) { writer.WriteTag(10u); writer.WriteMessageStart(); unionTrapInfo?.Encode(writer); writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    unionTrapInfo = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        unionTrapInfo = new BuildingUnionTrapInfo();
        if (reader.ReadMessageStart()) { unionTrapInfo.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    unionTrapInfo = default;
  }
}
  /// <summary>
  /// Same shape as BattleFightNtf, with the fight data held in attackFightData.
  /// </summary>
  public sealed class UpdateAttackFightInfoNtf : IMessage
{
  public BattleFightData attackFightData { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (attackFightData != null) { writer.WriteTag(10u); writer.WriteMessageStart(); attackFightData?.Encode(writer); writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    attackFightData = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        attackFightData = new BattleFightData();
        if (reader.ReadMessageStart()) { attackFightData.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    attackFightData = default;
  }
}
  /// <summary>
  /// Notification with a map of PassiveSkillCityData keyed by int64, plus a list of int64 IDs to
  /// remove.
  /// </summary>
  public sealed class UpdateMapPassiveSkillDataNtf : IMessage
{
  /// <summary>
  /// Setters are private, so the dictionary and list instances stay the same; Decode and Reset
  /// clear them in place instead of replacing them.
  /// </summary>
  public Dictionary<long, PassiveSkillCityData> updatePassiveSkillDatas { get; private set; } = new();
  public List<long> removeIds { get; private set; } = new();
  public void Encode( CodedOutputStream writer )
  {
    // Each dictionary pair becomes its own tag-10 entry message, with the key at tag 8 (omitted
    // when 0) and the value nested at tag 18 (omitted when null). Two pairs produce two tag-10
    // blocks.
    foreach ( var element in updatePassiveSkillDatas ) { writer.WriteTag(10u); writer.WriteMessageStart(); if (element.Key != default) { writer.WriteTag(8u); writer.WriteInt64( element.Key); } if (element.Value != null) { writer.WriteTag(18u); writer.WriteMessageStart(); element.Value?.Encode(writer); writer.WriteMessageEnd(); } writer.WriteMessageEnd(); }
    // The ID list is always written as one packed tag-18 block, with items back to back and no
    // per-item tags. When the list is empty the block holds no values but is still present.
    writer.WriteTag(18u); writer.WriteMessageStart(); foreach ( var item in removeIds ) { writer.WriteInt64( item); } writer.WriteMessageEnd();
  }

  public void Decode( CodedInputStream reader )
  {
    updatePassiveSkillDatas.Clear();
    removeIds.Clear();
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        // Tag 18 inside an entry is the value, read within the nested block, and is separate from
        // the top-level tag 18 removal list. Key and value start as 0 and null, so an entry
        // missing either adds that default. Dictionary.Add throws if two entries carry the same
        // key.
        if (reader.ReadMessageStart()) { long key1 = default; PassiveSkillCityData value1 = default; for (uint tag1; (tag1 = reader.ReadTag()) != 0;) { switch ((tag1)) { case 8u: key1 = reader.ReadInt64(); break; case 18u: value1 = new PassiveSkillCityData(); if (reader.ReadMessageStart()) { value1.Decode(reader); reader.ReadMessageEnd(false); } break; default: reader.SkipLastField(); break; } } updatePassiveSkillDatas.Add(key1, value1); reader.ReadMessageEnd(false); }
        break;
        case 18u:
        // Reads int64 values until the nested block's limit is reached. The list is only cleared
        // at the start of Decode, so several tag-18 blocks append into one list.
        if (reader.ReadMessageStart()) { while (!reader.ReachedLimit) { var item = reader.ReadInt64(); removeIds.Add(item); } ; reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    updatePassiveSkillDatas.Clear();
    removeIds.Clear();
  }
}
  /// <summary>
  /// Notification naming one int64 buff ID to remove.
  /// </summary>
  public sealed class RemoveMapPassiveSkillBuffNtf : IMessage
{
  public long buffId { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (buffId != default) { writer.WriteTag(8u); writer.WriteInt64( buffId); }
  }

  public void Decode( CodedInputStream reader )
  {
    buffId = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        buffId = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    buffId = default;
  }
}
  /// <summary>
  /// Adds a buff with an ID, start and end times, and optional extra data nested at tag 34 (field
  /// 4, length-delimited).
  /// </summary>
  public sealed class AddMapPassiveSkillBuffNtf : IMessage
{
  public long buffId { get; set; }
  public long startTime { get; set; }
  public long endTime { get; set; }
  public PassiveSkillExtraData extraData { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (buffId != default) { writer.WriteTag(8u); writer.WriteInt64( buffId); }
    if (startTime != default) { writer.WriteTag(16u); writer.WriteInt64( startTime); }
    if (endTime != default) { writer.WriteTag(24u); writer.WriteInt64( endTime); }
    if (extraData != null) { writer.WriteTag(34u); writer.WriteMessageStart(); extraData?.Encode(writer); writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    // extraData is reset to null, so it stays null unless tag 34 appears.
    buffId = default;
    startTime = default;
    endTime = default;
    extraData = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        buffId = reader.ReadInt64();
        break;
        case 16u:
        startTime = reader.ReadInt64();
        break;
        case 24u:
        endTime = reader.ReadInt64();
        break;
        case 34u:
        extraData = new PassiveSkillExtraData();
        if (reader.ReadMessageStart()) { extraData.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    buffId = default;
    startTime = default;
    endTime = default;
    extraData = default;
  }
}
  /// <summary>
  /// Same four fields and tags as AddMapPassiveSkillBuffNtf, plus an int-to-int buffs map at tag 42
  /// (field 5, length-delimited).
  /// </summary>
  public sealed class AddPassiveSkillBuffNtf : IMessage
{
  public long buffId { get; set; }
  public long startTime { get; set; }
  public long endTime { get; set; }
  public PassiveSkillExtraData extraData { get; set; }
  public Dictionary<int, int> buffs { get; private set; } = new();
  public void Encode( CodedOutputStream writer )
  {
    if (buffId != default) { writer.WriteTag(8u); writer.WriteInt64( buffId); }
    if (startTime != default) { writer.WriteTag(16u); writer.WriteInt64( startTime); }
    if (endTime != default) { writer.WriteTag(24u); writer.WriteInt64( endTime); }
    if (extraData != null) { writer.WriteTag(34u); writer.WriteMessageStart(); extraData?.Encode(writer); writer.WriteMessageEnd(); }
    // Each pair is its own entry message with the key at tag 8 and the value at tag 16, both int32
    // and each omitted when 0. For example, {3: 0} encodes as an entry holding only the key.
    foreach ( var element in buffs ) { writer.WriteTag(42u); writer.WriteMessageStart(); if (element.Key != default) { writer.WriteTag(8u); writer.WriteInt32( element.Key); } if (element.Value != default) { writer.WriteTag(16u); writer.WriteInt32( element.Value); } writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    buffId = default;
    startTime = default;
    endTime = default;
    extraData = default;
    buffs.Clear();
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        buffId = reader.ReadInt64();
        break;
        case 16u:
        startTime = reader.ReadInt64();
        break;
        case 24u:
        endTime = reader.ReadInt64();
        break;
        case 34u:
        extraData = new PassiveSkillExtraData();
        if (reader.ReadMessageStart()) { extraData.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        case 42u:
        // A missing key or value inside an entry decodes as 0, so the {3: 0} example comes back as
        // {3: 0}. A repeated key throws from Dictionary.Add.
        if (reader.ReadMessageStart()) { int key2 = default; int value2 = default; for (uint tag2; (tag2 = reader.ReadTag()) != 0;) { switch ((tag2)) { case 8u: key2 = reader.ReadInt32(); break; case 16u: value2 = reader.ReadInt32(); break; default: reader.SkipLastField(); break; } } buffs.Add(key2, value2); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    buffId = default;
    startTime = default;
    endTime = default;
    extraData = default;
    buffs.Clear();
  }
}
  /// <summary>
  /// Notification carrying one PackRallyMonsterInfo nested at field 1.
  /// </summary>
  public sealed class AddPackRallyMonsterInfoNtf : IMessage
{
  public PackRallyMonsterInfo packMonsterInfo { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (packMonsterInfo != null) { writer.WriteTag(10u); writer.WriteMessageStart(); packMonsterInfo?.Encode(writer); writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    packMonsterInfo = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        packMonsterInfo = new PackRallyMonsterInfo();
        if (reader.ReadMessageStart()) { packMonsterInfo.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    packMonsterInfo = default;
  }
}
  /// <summary>
  /// Notification naming one int64 ID to remove; 0 is not written.
  /// </summary>
  public sealed class RemovePackRallyMonsterInfoNtf : IMessage
{
  public long removeId { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (removeId != default) { writer.WriteTag(8u); writer.WriteInt64( removeId); }
  }

  public void Decode( CodedInputStream reader )
  {
    removeId = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        removeId = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    removeId = default;
  }
}
  /// <summary>
  /// Request naming one unit ID, paired with PullWonderOccupyRecordsAck by the ResponseType string.
  /// </summary>
  [ResponseType("PullWonderOccupyRecordsAck")]
  public sealed class PullWonderOccupyRecordsReq : IRequest
{
  public long unitId { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (unitId != default) { writer.WriteTag(8u); writer.WriteInt64( unitId); }
  }

  public void Decode( CodedInputStream reader )
  {
    unitId = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        unitId = reader.ReadInt64();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    unitId = default;
  }
}
  /// <summary>
  /// Notification with an int32-to-int64 map, each pair written as a separate tag-10 entry message.
  /// </summary>
  public sealed class AddQuestResTroopInfoNtf : IMessage
{
  public Dictionary<int, long> addResInfos { get; private set; } = new();
  public void Encode( CodedOutputStream writer )
  {
    foreach ( var element in addResInfos ) { writer.WriteTag(10u); writer.WriteMessageStart(); if (element.Key != default) { writer.WriteTag(8u); writer.WriteInt32( element.Key); } if (element.Value != default) { writer.WriteTag(16u); writer.WriteInt64( element.Value); } writer.WriteMessageEnd(); }
  }

  public void Decode( CodedInputStream reader )
  {
    addResInfos.Clear();
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        // An entry with key 0 or value 0 omits that field on the wire and decodes it back as 0. A
        // duplicate key makes Dictionary.Add throw and aborts the decode.
        if (reader.ReadMessageStart()) { int key3 = default; long value3 = default; for (uint tag1; (tag1 = reader.ReadTag()) != 0;) { switch ((tag1)) { case 8u: key3 = reader.ReadInt32(); break; case 16u: value3 = reader.ReadInt64(); break; default: reader.SkipLastField(); break; } } addResInfos.Add(key3, value3); reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    addResInfos.Clear();
  }
}
  /// <summary>
  /// Notification with two packed removal lists: int32 IDs at tag 10 and int64 troop IDs at tag 18.
  /// </summary>
  public sealed class RemoveQuestResTroopInfoNtf : IMessage
{
  public List<int> removeIds { get; private set; } = new();
  public List<long> removeTroopIds { get; private set; } = new();
  public void Encode( CodedOutputStream writer )
  {
    // Both lists are always emitted, each as one length-delimited block, so an empty list still
    // costs a tag and an empty block.
    writer.WriteTag(10u); writer.WriteMessageStart(); foreach ( var item in removeIds ) { writer.WriteInt32( item); } writer.WriteMessageEnd();
    writer.WriteTag(18u); writer.WriteMessageStart(); foreach ( var item in removeTroopIds ) { writer.WriteInt64( item); } writer.WriteMessageEnd();
  }

  public void Decode( CodedInputStream reader )
  {
    removeIds.Clear();
    removeTroopIds.Clear();
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        // Each list is read with its own element type, int32 for removeIds and int64 for
        // removeTroopIds, until the block's limit. Repeated blocks append to the list.
        if (reader.ReadMessageStart()) { while (!reader.ReachedLimit) { var item = reader.ReadInt32(); removeIds.Add(item); } ; reader.ReadMessageEnd(false); }
        break;
        case 18u:
        if (reader.ReadMessageStart()) { while (!reader.ReachedLimit) { var item = reader.ReadInt64(); removeTroopIds.Add(item); } ; reader.ReadMessageEnd(false); }
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    removeIds.Clear();
    removeTroopIds.Clear();
  }
}
  /// <summary>
  /// Notification with one int32 count at field 1.
  /// </summary>
  public sealed class UpdateGatheringPointNumNtf : IMessage
{
  public int resUnlockedNum { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (resUnlockedNum != default) { writer.WriteTag(8u); writer.WriteInt32( resUnlockedNum); }
  }

  public void Decode( CodedInputStream reader )
  {
    resUnlockedNum = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 8u:
        resUnlockedNum = reader.ReadInt32();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    resUnlockedNum = default;
  }
}
  /// <summary>
  /// Notification with nested movement info at tag 10 and a bool flag at tag 16.
  /// </summary>
  public sealed class UpdateUnitDestinationsNtf : IMessage
{
  public MovementUnitInfo movementInfo { get; set; }
  public bool isForce { get; set; }
  public void Encode( CodedOutputStream writer )
  {
    if (movementInfo != null) { writer.WriteTag(10u); writer.WriteMessageStart(); movementInfo?.Encode(writer); writer.WriteMessageEnd(); }
    // The flag is written only when true, so false and absent both decode as false.
    if (isForce != default) { writer.WriteTag(16u); writer.WriteBool( isForce); }
  }

  public void Decode( CodedInputStream reader )
  {
    movementInfo = default;
    isForce = default;
    for (uint tag; (tag = reader.ReadTag()) != 0;)
    {
      switch ((tag))
      {
        case 10u:
        // As with the other nested fields, the object exists once tag 10 is seen, even if its
        // block is empty.
        movementInfo = new MovementUnitInfo();
        if (reader.ReadMessageStart()) { movementInfo.Decode(reader); reader.ReadMessageEnd(false); }
        break;
        case 16u:
        isForce = reader.ReadBool();
        break;
        default:
        reader.SkipLastField();
        break;
      }
    }
  }

  public void Reset()
  {
    movementInfo = default;
    isForce = default;
  }
}
}
