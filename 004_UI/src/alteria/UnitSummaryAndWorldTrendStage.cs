/*
 * Defines hand-written protobuf-style messages for unit summaries, mini-map units, skin-change and
 * scout notifications, and world-trend stage progress and rankings. Each class exposes Encode,
 * Decode and Reset. Encode writes a field only when it differs from its default, using tags built
 * as field number shifted left by 3 plus the wire type. Decode first resets every field, then
 * loops over tags until ReadTag returns 0. It dispatches on known tags and skips unknown ones, so
 * absent fields read as defaults and extra fields are tolerated. Nested messages and map entries
 * are framed with WriteMessageStart/WriteMessageEnd and ReadMessageStart/ReadMessageEnd, and
 * GetWorldTrendStageSpecialDataReq is paired with its Ack through the ResponseType attribute.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

// 消息体，以及 RespType
namespace alteria
{
    /// <summary>
    /// Fields 1 to 5 are unitID, position, typeID, unitType and ownerID. The numbers come from the
    /// tags: 8 is field 1 varint, 18 is field 2 length-delimited, and 24, 32 and 40 are fields 3 to
    /// 5 varint.
    /// </summary>
    public sealed class UnitShortSummary : GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public alteria.Coord position { get; set; }
        public int typeID { get; set; }
        public int unitType { get; set; }
        public long ownerID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Zero and null values are not written at all, and the decoder's reset restores them.
            // An all-default summary therefore encodes to zero bytes.
            if (unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if (position != null)
            {
                // Tag 18 marks a length-delimited field, and the Coord is written between the
                // start and end calls so that it becomes one nested message.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                this.position.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (typeID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(typeID);
            }
            if (unitType != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(unitType);
            }
            if (ownerID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(ownerID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // The reset is needed because instances can be decoded more than once. Without it, a
            // field missing from the new bytes would keep the value from the previous decode.
            this.unitID = 0L;
            this.position = null;
            this.typeID = 0;
            this.unitType = 0;
            this.ownerID = 0L;
            uint num;
            // A tag of 0 ends the loop, meaning the end of the input or of the current nested
            // message.
            while ((num = reader.ReadTag()) != 0u)
            {
                // Splitting at 18 is a small binary search over the known tags. Any tag that falls
                // through both branches reaches SkipLastField.
                if (num <= 18u)
                {
                    if (num == 8u)
                    {
                        this.unitID = reader.ReadInt64();
                        continue;
                    }
                    if (num == 18u)
                    {
                        // The Coord is created before ReadMessageStart is checked, so when that
                        // call returns false, position ends up as an empty Coord rather than null.
                        this.position = new alteria.Coord();
                        bool flag = reader.ReadMessageStart();
                        if (flag)
                        {
                            this.position.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        continue;
                    }
                }
                else
                {
                    if (num == 24u)
                    {
                        this.typeID = reader.ReadInt32();
                        continue;
                    }
                    if (num == 32u)
                    {
                        this.unitType = reader.ReadInt32();
                        continue;
                    }
                    if (num == 40u)
                    {
                        this.ownerID = reader.ReadInt64();
                        continue;
                    }
                }
                // Unknown tags are skipped instead of failing, which lets a sender add fields this
                // class does not know.
                reader.SkipLastField();
            }
        }
        /// <summary>
        /// Sets the same defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.unitID = 0L;
            this.position = null;
            this.typeID = 0;
            this.unitType = 0;
            this.ownerID = 0L;
        }

        public UnitShortSummary()
        {
        }
    }
    /// <summary>
    /// Fields 1 to 5 use the same numbers and wire types as UnitShortSummary. Bytes from a short
    /// summary therefore decode here with fields 6 to 10 left at 0, and bytes from this class
    /// decode as a short summary with fields 6 to 10 skipped.
    /// </summary>
    public sealed class UnitFightSummary : GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public alteria.Coord position { get; set; }
        public int typeID { get; set; }
        public int unitType { get; set; }
        public long ownerID { get; set; }
        public int ownerUnitType { get; set; }
        public int ownerTypeID { get; set; }
        public long playerId { get; set; }
        public long unionId { get; set; }
        public int firstHeroCfgID { get; set; }  // 大关卡战役，玩家进入关卡的驻守武将
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if (position != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                this.position.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (typeID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(typeID);
            }
            if (unitType != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(unitType);
            }
            if (ownerID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(ownerID);
            }
            // Fields 6 to 10 follow as varints with tags 48, 56, 64, 72 and 80. playerId and
            // unionId are written as int64, the others as int32.
            if (ownerUnitType != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(ownerUnitType);
            }
            if (ownerTypeID != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(ownerTypeID);
            }
            if (this.playerId != 0L)
            {
                writer.WriteTag(64);
                writer.WriteInt64(playerId);
            }
            if (this.unionId != 0L)
            {
                writer.WriteTag(72);
                writer.WriteInt64(unionId);
            }
            if (firstHeroCfgID != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(firstHeroCfgID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unitID = 0L;
            this.position = null;
            this.typeID = 0;
            this.unitType = 0;
            this.ownerID = 0L;
            this.ownerUnitType = 0;
            this.ownerTypeID = 0;
            this.playerId = 0;
            this.unionId = 0L;
            this.firstHeroCfgID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // Two-level split: at 40 between fields 1–5 and 6–10, then at 18 and 56 inside
                // each half.
                if (num <= 40u)
                {
                    if (num <= 18u)
                    {
                        if (num == 8u)
                        {
                            this.unitID = reader.ReadInt64();
                            continue;
                        }
                        if (num == 18u)
                        {
                            // As in UnitShortSummary, position is non-null after any field-2 tag,
                            // even if the nested read does not start.
                            this.position = new alteria.Coord();
                            bool flag = reader.ReadMessageStart();
                            if (flag)
                            {
                                this.position.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            continue;
                        }
                    }
                    else
                    {
                        if (num == 24u)
                        {
                            this.typeID = reader.ReadInt32();
                            continue;
                        }
                        if (num == 32u)
                        {
                            this.unitType = reader.ReadInt32();
                            continue;
                        }
                        if (num == 40u)
                        {
                            this.ownerID = reader.ReadInt64();
                            continue;
                        }
                    }
                }
                else
                {
                    if (num <= 56u)
                    {
                        if (num == 48u)
                        {
                            this.ownerUnitType = reader.ReadInt32();
                            continue;
                        }
                        if (num == 56u)
                        {
                            this.ownerTypeID = reader.ReadInt32();
                            continue;
                        }
                    }
                    else
                    {
                        if (num == 64u)
                        {
                            this.playerId = reader.ReadInt64();
                            continue;
                        }
                        if (num == 72u)
                        {
                            this.unionId = reader.ReadInt64();
                            continue;
                        }
                        if (num == 80u)
                        {
                            this.firstHeroCfgID = reader.ReadInt32();
                            continue;
                        }
                    }
                }
                // Reached by every tag that no branch above consumed with continue.
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.unitID = 0L;
            this.position = null;
            this.typeID = 0;
            this.unitType = 0;
            this.ownerID = 0L;
            this.ownerUnitType = 0;
            this.ownerTypeID = 0;
            this.playerId = 0L;
            this.unionId = 0L;
            this.firstHeroCfgID = 0;
        }
    }

    /// <summary>
    /// Field numbers here differ from the unit summaries. unitType is field 2 (tag 16) and position
    /// is field 4 (tag 34), so UnitShortSummary bytes do not decode correctly as this type. Their
    /// tag 18 is skipped here, and their tag 24 lands in typeID.
    /// </summary>
    public sealed class MiniMapUnitInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public long id { get; set; }
        public int unitType { get; set; }
        public int typeID { get; set; }
        public alteria.Coord position { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.id != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.id);
            }
            if (this.unitType != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.unitType);
            }
            if (this.typeID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.typeID);
            }
            if (this.position != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                this.position.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.id = 0L;
            this.unitType = 0;
            this.typeID = 0;
            this.position = null;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // Tags up to 24 are the three varint fields. Tag 34, the nested position, is the
                // only other one handled.
                if (num <= 24u)
                {
                    if (num == 8u)
                    {
                        this.id = reader.ReadInt64();
                        continue;
                    }
                    if (num == 16u)
                    {
                        this.unitType = reader.ReadInt32();
                        continue;
                    }
                    if (num == 24u)
                    {
                        this.typeID = reader.ReadInt32();
                        continue;
                    }
                }
                else if (num == 34u)
                {
                    // position is allocated before ReadMessageStart is checked, so it becomes
                    // non-null whenever tag 34 appears.
                    this.position = new alteria.Coord();
                    bool flag = reader.ReadMessageStart();
                    if (flag)
                    {
                        this.position.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.id = 0L;
            this.unitType = 0;
            this.typeID = 0;
            this.position = null;
        }
    }
    /// <summary>
    /// Carries a unit id as field 1 and a full UnitInfo as nested field 2.
    /// </summary>
    public sealed class UnitSkinChangedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long unitId { get; set; }
        public alteria.UnitInfo unitInfo { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unitId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitId);
            }
            if (this.unitInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                this.unitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unitId = 0L;
            this.unitInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // An if/else chain rather than continue statements, so SkipLastField is reached
                // only in the final else.
                if (num == 8u)
                {
                    this.unitId = reader.ReadInt64();
                }
                else if (num == 18u)
                {
                    // unitInfo becomes a fresh UnitInfo for every field-2 tag. If the tag appears
                    // twice, the last occurrence wins.
                    this.unitInfo = new alteria.UnitInfo();
                    bool flag = reader.ReadMessageStart();
                    if (flag)
                    {
                        this.unitInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }
        public void Reset()
        {
            this.unitId = 0L;
            this.unitInfo = null;
        }
    }
    /// <summary>
    /// Sends playerID, unitID, scoutEndTime, uniqueID and unitType as plain fields 1, 2, 4, 5 and
    /// 6, plus the resDict map as field 3.
    /// </summary>
    public sealed class ScoutInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public long playerID { get; set; }

        public long unitID { get; set; }

        /// <summary>
        /// The private setter keeps resDict the same instance for the object's lifetime. Decode and
        /// Reset therefore clear it rather than replace it.
        /// </summary>
        public Dictionary<int, long> resDict { get; private set; } = new Dictionary<int, long>();

        public long scoutEndTime { get; set; }

        public long uniqueID { get; set; }
        public int unitType { get; set; } //军队类型，参照ScoutUnitType枚举

        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.unitID);
            }
            // Each dictionary pair becomes its own field-3 entry (tag 26, length-delimited)
            // containing key as field 1 and value as field 2. This is the standard protobuf map
            // layout.
            IEnumerator<KeyValuePair<int, long>> enumerator;
            if (resDict != null)
            {
                enumerator = this.resDict.GetEnumerator();
                // This try/finally with an explicit Dispose matches what a foreach over the
                // dictionary does.
                try
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, long> item = enumerator.Current;
                        writer.WriteTag(26u);
                        writer.WriteMessageStart();
                        // Inside an entry, a zero key or value is omitted like any default field.
                        // For example, {0: 500} is written as an entry holding only field 2.
                        if (item.Key != 0)
                        {
                            writer.WriteTag(8u);
                            writer.WriteInt32(item.Key);
                        }
                        if (item.Value != 0L)
                        {
                            writer.WriteTag(16u);
                            writer.WriteInt64(item.Value);
                        }
                        writer.WriteMessageEnd();
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
            if (this.scoutEndTime != 0L)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(this.scoutEndTime);
            }
            if (this.uniqueID != 0L)
            {
                writer.WriteTag(40u);
                writer.WriteInt64(this.uniqueID);
            }
            if (this.unitType != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(this.unitType);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0L;
            this.unitID = 0L;
            // resDict is emptied here, so entries from a previous decode do not carry over.
            this.resDict.Clear();
            this.scoutEndTime = 0L;
            this.uniqueID = 0L;
            this.unitType = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 8u)
                {
                    this.playerID = reader.ReadInt64();
                }
                else if (num == 16u)
                {
                    this.unitID = reader.ReadInt64();
                }
                else if (num != 26u)
                {
                    if (num == 32u)
                    {
                        this.scoutEndTime = reader.ReadInt64();
                    }
                    else if (num == 40u)
                    {
                        this.uniqueID = reader.ReadInt64();
                    }
                    else if (num == 48u)
                    {
                        this.unitType = reader.ReadInt32();
                    }
                    else
                    {
                        reader.SkipLastField();
                    }
                }
                else
                {
                    bool flag = reader.ReadMessageStart();
                    if (flag)
                    {
                        // Key and value start at 0, so a missing part of the entry decodes as 0.
                        // The entry written for {0: 500} reads back as key 0 and value 500.
                        int num2 = 0;
                        long num3 = 0L;
                        uint num4;
                        // This inner loop reads the entry's own tags until ReadTag returns 0.
                        // Unknown tags inside an entry are skipped.
                        while ((num4 = reader.ReadTag()) != 0u)
                        {
                            num = num4;
                            if (num != 8u)
                            {
                                if (num != 16u)
                                {
                                    reader.SkipLastField();
                                }
                                else
                                {
                                    num3 = reader.ReadInt64();
                                }
                            }
                            else
                            {
                                num2 = reader.ReadInt32();
                            }
                        }
                        // Dictionary.Add throws on a key that is already present, so a payload
                        // with two entries for the same key fails here. An entry whose
                        // ReadMessageStart returns false adds nothing.
                        this.resDict.Add(num2, num3);
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }
        public void Reset()
        {
            this.playerID = 0L;
            this.unitID = 0L;
            this.resDict.Clear();
            this.scoutEndTime = 0L;
            this.uniqueID = 0L;
            this.unitType = 0;
        }

    }

    /// <summary>
    /// Per-task progress: taskId and progress as varints, then the finished and received flags as
    /// fields 3 and 4.
    /// </summary>
    public sealed class WorldTrendSelfProgressItem : GARBEZO.Google.Protobuf.IMessage
    {
        public int taskId { get; set; }

        public long progress { get; set; }

        public bool finished { get; set; }

        public bool received { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.taskId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.taskId);
            }
            if (this.progress != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.progress);
            }
            // Booleans are written only when true, so false flags take no bytes and decode as
            // false after the reset.
            if (this.finished)
            {
                writer.WriteTag(24u);
                writer.WriteBool(this.finished);
            }
            if (this.received)
            {
                writer.WriteTag(32u);
                writer.WriteBool(this.received);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.taskId = 0;
            this.progress = 0L;
            this.finished = false;
            this.received = false;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // Tags 8, 16 and 24 are matched in the first branch, and tag 32 in the second.
                if (num <= 24u)
                {
                    if (num == 8u)
                    {
                        this.taskId = reader.ReadInt32();
                        continue;
                    }
                    if (num == 16u)
                    {
                        this.progress = reader.ReadInt64();
                        continue;
                    }
                    if (num == 24u)
                    {
                        this.finished = reader.ReadBool();
                        continue;
                    }
                }
                else
                {
                    if (num == 32u)
                    {
                        this.received = reader.ReadBool();
                        continue;
                    }
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.taskId = 0;
            this.progress = 0L;
            this.finished = false;
            this.received = false;
        }
    }
    /// <summary>
    /// Stage progress for one player: stageID, progress and rank as fields 1 to 3, then the
    /// finished and end flags as fields 4 and 5.
    /// </summary>
    public sealed class WorldTrendStagePlayerSpecialItem : GARBEZO.Google.Protobuf.IMessage
    {
        public int stageID { get; set; }

        public long progress { get; set; }

        public int rank { get; set; }

        public bool finished { get; set; }

        public bool end { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.stageID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.stageID);
            }
            if (this.progress != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.progress);
            }
            // A rank of 0 is not written, so a 0 rank and an absent rank are the same on the wire.
            if (this.rank != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(this.rank);
            }
            if (this.finished)
            {
                writer.WriteTag(32u);
                writer.WriteBool(this.finished);
            }
            if (this.end)
            {
                writer.WriteTag(40u);
                writer.WriteBool(this.end);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.stageID = 0;
            this.progress = 0L;
            this.rank = 0;
            this.finished = false;
            this.end = false;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // Same split pattern: varint fields 1 to 3 below or at 24, and the two bool fields
                // above it.
                if (num <= 24u)
                {
                    if (num == 8u)
                    {
                        this.stageID = reader.ReadInt32();
                        continue;
                    }
                    if (num == 16u)
                    {
                        this.progress = reader.ReadInt64();
                        continue;
                    }
                    if (num == 24u)
                    {
                        this.rank = reader.ReadInt32();
                        continue;
                    }
                }
                else
                {
                    if (num == 32u)
                    {
                        this.finished = reader.ReadBool();
                        continue;
                    }
                    if (num == 40u)
                    {
                        this.end = reader.ReadBool();
                        continue;
                    }
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.stageID = 0;
            this.progress = 0L;
            this.rank = 0;
            this.finished = false;
            this.end = false;
        }
    }
    /// <summary>
    /// Carries only a stage id and a rank, as fields 1 and 2.
    /// </summary>
    public sealed class UpdateWorldTrendPlayerStageRewardNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int stageID { get; set; }

        public int rank { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.stageID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.stageID);
            }
            if (this.rank != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(this.rank);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.stageID = 0;
            this.rank = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 8u)
                {
                    this.stageID = reader.ReadInt32();
                    continue;
                }
                if (num == 16u)
                {
                    this.rank = reader.ReadInt32();
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.stageID = 0;
            this.rank = 0;
        }
    }

    /// <summary>
    /// The attribute names the Ack class as this request's response type.
    /// </summary>
    [ResponseType("GetWorldTrendStageSpecialDataAck")]
    public sealed class GetWorldTrendStageSpecialDataReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public int stageID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.stageID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.stageID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.stageID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 8u)
                {
                    this.stageID = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }
        public void Reset()
        {
            this.stageID = 0;
        }
    }
    /// <summary>
    /// Returns the ranking list for a stage: stageID as field 1, totalRanklist as repeated field 2,
    /// and errCode under tag 8032, which is field 1004 varint.
    /// </summary>
    public sealed class GetWorldTrendStageSpecialDataAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public int stageID { get; set; }

        /// <summary>
        /// Same pattern as resDict: a private setter and an initialized list, cleared in place by
        /// Decode and Reset.
        /// </summary>
        public List<RankSlotItemData> totalRanklist { get; private set; } = new List<RankSlotItemData>();

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                // errCode is written first. This does not affect decoding, since the loop accepts
                // fields in any order.
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }
            if (this.stageID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.stageID);
            }
            // Every list element becomes its own field-2 entry, in list order. A null element is
            // still written as an empty nested message.
            if (totalRanklist != null)
            {
                IEnumerator<RankSlotItemData> enumerator = totalRanklist.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        RankSlotItemData item = enumerator.Current;
                        writer.WriteTag(18u);
                        writer.WriteMessageStart();
                        if (item != null)
                        {
                            item.Encode(writer);
                        }
                        writer.WriteMessageEnd();
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.stageID = 0;
            this.totalRanklist.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        this.stageID = reader.ReadInt32();
                        break;
                    case 18u:
                        {
                            // A new item is added for every field-2 tag, even when
                            // ReadMessageStart returns false. The decoded count therefore matches
                            // the number of entries, and null elements sent by Encode come back as
                            // default RankSlotItemData objects.
                            RankSlotItemData rankSlotItemData = null;
                            rankSlotItemData = new RankSlotItemData();
                            bool flag = reader.ReadMessageStart();
                            if (flag)
                            {
                                rankSlotItemData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.totalRanklist.Add(rankSlotItemData);
                            break;
                        }
                    default:
                        // Tag 8032 is checked inside default because the switch cases cover only 8
                        // and 18.
                        if (num != 8032u)
                        {
                            reader.SkipLastField();
                        }
                        else
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Clears the list in place, matching Decode's starting state.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.stageID = 0;
            this.totalRanklist.Clear();
        }
    }
}
