/*
 * Message classes for troop operations, each encoding and decoding itself in protobuf wire format
 * through the GARBEZO coded streams. They cover capacity notifications; request and reply pairs
 * for curing, replenishing, battle-loss lookup, template edits and snapshot queries; ship
 * durability and kill-record notifications; and a march start request. Requests carry a
 * ResponseType attribute naming their reply class, and every reply puts errCode under tag 0x1f60.
 * Encode writes only non-default scalars, non-null nested messages and each collection entry.
 * Decode resets every field and then reads tags until ReadTag returns 0. Dictionaries travel as
 * repeated key/value entry records.
 */
namespace alteria
{
    /// <summary>
    /// Carries a single int64 capacity as field 1. A capacity of 0 is not written, so an empty body
    /// decodes back to 0.
    /// </summary>
    public sealed class UpdateTroopRallySoldierCapacityNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long capacity { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.capacity != default)
            {
                // 0x08 is field 1 with the varint wire type (1 << 3 | 0).
                writer.WriteTag(0x08);
                writer.WriteInt64(this.capacity);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resetting before the loop makes an absent field read as 0 rather than keep the value
            // from an earlier decode.
            this.capacity = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.capacity = reader.ReadInt64();
                        break;
                    // SkipLastField passes over any tag this class does not list, so extra fields
                    // do not break decoding.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Sets the same value Decode starts from, so Reset followed by Decode behaves like
            // Decode alone.
            this.capacity = default;
        }
    }

    /// <summary>
    /// Same layout as the soldier capacity notification, except capacity is an int32 written and
    /// read with the 32-bit calls.
    /// </summary>
    public sealed class UpdateTroopRallyMemberCapacityNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int capacity { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.capacity != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt32(this.capacity);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.capacity = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.capacity = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.capacity = default;
        }
    }

    /// <summary>
    /// Another single-field notification: an int32 capacity at field 1, omitted when 0.
    /// </summary>
    public sealed class UpdateTroopHospitalLeftCapacityCapacityNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int capacity { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.capacity != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt32(this.capacity);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.capacity = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.capacity = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.capacity = default;
        }
    }

    #region 一键治疗

    /// <summary>
    /// The attribute's string matches the name of the reply class defined right after this request.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("CureSeriousAndDeathSoldiersAck")]
    public sealed class CureSeriousAndDeathSoldiersReq : GARBEZO.Google.Protobuf.IRequest
    {
        public long troopId { get; set; }

        /// <summary>
        /// Repeated field 2; each element is framed as its own nested message.
        /// </summary>
        public System.Collections.Generic.List<global::alteria.TroopSoldierDetailInfo> soldierDetailInfos { get; private set; } = new System.Collections.Generic.List<global::alteria.TroopSoldierDetailInfo>();

        public long mailUniqueID { get; set; }

        public long activityID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // 0 is never written for troopId, so a receiver cannot tell a 0 id from a missing one.
            if (this.troopId != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.troopId);
            }

            // A null element writes an empty frame, which Decode turns into a default
            // TroopSoldierDetailInfo, not null.
            foreach (var item in this.soldierDetailInfos)
            {
                writer.WriteTag(0x12);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            // 0x18 and 0x20 are fields 3 and 4 as varints. Either one is left out when 0 and reads
            // back as 0.
            if (this.mailUniqueID != default)
            {
                writer.WriteTag(0x18);
                writer.WriteInt64(this.mailUniqueID);
            }

            if (this.activityID != default)
            {
                writer.WriteTag(0x20);
                writer.WriteInt64(this.activityID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopId = default;
            this.soldierDetailInfos.Clear();
            this.mailUniqueID = default;
            this.activityID = default;

            var tag = 0u;
            // Fields may arrive in any order. Each field 2 tag appends one decoded
            // TroopSoldierDetailInfo, in arrival order.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.troopId = reader.ReadInt64();
                        break;
                    case 0x12:
                        global::alteria.TroopSoldierDetailInfo v1 = null;
                        v1 = new global::alteria.TroopSoldierDetailInfo();
                        // The element is appended even when ReadMessageStart returns false, and
                        // then it keeps its default values.
                        if (reader.ReadMessageStart())
                        {
                            v1.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.soldierDetailInfos.Add(v1);
                        break;
                    case 0x18:
                        this.mailUniqueID = reader.ReadInt64();
                        break;
                    case 0x20:
                        this.activityID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.troopId = default;
            this.soldierDetailInfos.Clear();
            this.mailUniqueID = default;
            this.activityID = default;
        }
    }

    /// <summary>
    /// Reply to the cure request: errCode at field 1004 and the remaining hospital capacity at
    /// field 1.
    /// </summary>
    public sealed class CureSeriousAndDeathSoldiersAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public int hospitalLeftCapacity { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                // 0x1f60 is 8032, which is field 1004 (8032 >> 3) with the varint wire type (8032
                // & 7 = 0). Every reply in this file uses this same tag for errCode.
                writer.WriteTag(0x1f60);
                writer.WriteInt32(this.errCode);
            }

            // Written after errCode even though its field number is lower; Decode accepts the
            // fields in either order.
            if (this.hospitalLeftCapacity != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt32(this.hospitalLeftCapacity);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.hospitalLeftCapacity = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.hospitalLeftCapacity = reader.ReadInt32();
                        break;
                    case 0x1f60:
                        // With no 0x1f60 tag in the input, errCode stays at the 0 set above.
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = default;
            this.hospitalLeftCapacity = default;
        }
    }


    #endregion

    #region 一键补兵

    [GARBEZO.Google.Protobuf.ResponseType("ReplenishSoldiersAck")]
    public sealed class ReplenishSoldiersReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// Field 1 as a varint, omitted when 0.
        /// </summary>
        public long troopID { get; set; }

        public long replenishTroopID { get; set; }

        /// <summary>
        /// Map from int key to int count, sent as repeated field 3 entries. The Dictionary's
        /// enumeration order decides the entry order on the wire.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> soldiers { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

        public System.Collections.Generic.Dictionary<int, int> minorSoldiers { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.troopID != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.troopID);
            }

            if (this.replenishTroopID != default)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.replenishTroopID);
            }

            // Each pair becomes one field 3 entry whose body holds the key as inner field 1 and
            // the value as inner field 2. A zero key or value is left out of the body; for
            // example, {0: 5} writes only inner tag 0x10 with 5.
            foreach (var item in this.soldiers)
            {
                writer.WriteTag(0x1a);
                writer.WriteMessageStart();
                if (item.Key != default)
                {
                    writer.WriteTag(0x08);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != default)
                {
                    writer.WriteTag(0x10);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }

            foreach (var item in this.minorSoldiers)
            {
                // 0x22 is field 4, length-delimited, with the same entry layout, used for
                // minorSoldiers.
                writer.WriteTag(0x22);
                writer.WriteMessageStart();
                if (item.Key != default)
                {
                    writer.WriteTag(0x08);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != default)
                {
                    writer.WriteTag(0x10);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopID = default;
            this.replenishTroopID = default;
            this.soldiers.Clear();
            this.minorSoldiers.Clear();

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.troopID = reader.ReadInt64();
                        break;
                    case 0x10:
                        this.replenishTroopID = reader.ReadInt64();
                        break;
                    case 0x1a:
                        // The entry's inner tags are read in a nested loop until its frame ends.
                        // v1 and v2 start at 0, so an omitted key or value comes back as 0,
                        // matching the encoder's rule of leaving zeros out.
                        if (reader.ReadMessageStart())
                        {
                            var v1 = 0;
                            var v2 = 0;
                            var t_tag = 0u;
                            while ((t_tag = reader.ReadTag()) != 0)
                            {
                                switch (t_tag)
                                {
                                    case 0x08:
                                        v1 = reader.ReadInt32();
                                        break;
                                    case 0x10:
                                        v2 = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws if the same key appears in two entries of one
                            // message. An entry whose frame cannot be started adds nothing.
                            this.soldiers.Add(v1, v2);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 0x22:
                        if (reader.ReadMessageStart())
                        {
                            var v1 = 0;
                            var v2 = 0;
                            var t_tag = 0u;
                            while ((t_tag = reader.ReadTag()) != 0)
                            {
                                switch (t_tag)
                                {
                                    case 0x08:
                                        v1 = reader.ReadInt32();
                                        break;
                                    case 0x10:
                                        v2 = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // The same entry decoding as field 3, but it fills minorSoldiers, with
                            // the same duplicate-key behaviour.
                            this.minorSoldiers.Add(v1, v2);
                            reader.ReadMessageEnd(false);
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
            this.troopID = default;
            this.replenishTroopID = default;
            this.soldiers.Clear();
            this.minorSoldiers.Clear();
        }
    }

    /// <summary>
    /// Reply that returns the two troop ids at fields 1 and 2 together with errCode at field 1004.
    /// </summary>
    public sealed class ReplenishSoldiersAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long troopID { get; set; }

        public long replenishTroopID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(0x1f60);
                writer.WriteInt32(this.errCode);
            }

            // Both ids follow the omit-when-0 rule, so 0 on the receiving side can mean the id was
            // absent.
            if (this.troopID != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.troopID);
            }

            if (this.replenishTroopID != default)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.replenishTroopID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.troopID = default;
            this.replenishTroopID = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.troopID = reader.ReadInt64();
                        break;
                    case 0x10:
                        this.replenishTroopID = reader.ReadInt64();
                        break;
                    case 0x1f60:
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = default;
            this.troopID = default;
            this.replenishTroopID = default;
        }
    }


    #endregion

    #region 部队行军后，获取战败时损失的资源
    [GARBEZO.Google.Protobuf.ResponseType("GetBattleFailLoseResAck")]
    public sealed class GetBattleFailLoseResReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// Field 1 as an int64 varint.
        /// </summary>
        public long targetLoadCapacity { get; set; }

        /// <summary>
        /// Field 2, sent as a 32-bit float, not a varint.
        /// </summary>
        public float targetPlunderingMaxResource { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.targetLoadCapacity != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.targetLoadCapacity);
            }

            if (this.targetPlunderingMaxResource != default)
            {
                // 0x15 is field 2 with wire type 5, the fixed 32-bit encoding used for float. Only
                // exactly 0 is skipped; NaN compares unequal to default and is written.
                writer.WriteTag(0x15);
                writer.WriteFloat(this.targetPlunderingMaxResource);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.targetLoadCapacity = default;
            this.targetPlunderingMaxResource = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.targetLoadCapacity = reader.ReadInt64();
                        break;
                    case 0x15:
                        this.targetPlunderingMaxResource = reader.ReadFloat();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.targetLoadCapacity = default;
            this.targetPlunderingMaxResource = default;
        }
    }

    public sealed class GetBattleFailLoseResAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        /// <summary>
        /// Map from int key to int64 amount, sent as repeated field 1 entries next to errCode.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, long> loseRes { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(0x1f60);
                writer.WriteInt32(this.errCode);
            }

            foreach (var item in this.loseRes)
            {
                // Entry bodies hold the int32 key as inner field 1 and the int64 value as inner
                // field 2, each omitted when 0.
                writer.WriteTag(0x0a);
                writer.WriteMessageStart();
                if (item.Key != default)
                {
                    writer.WriteTag(0x08);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != default)
                {
                    writer.WriteTag(0x10);
                    writer.WriteInt64(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.loseRes.Clear();

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x0a:
                        if (reader.ReadMessageStart())
                        {
                            var v1 = 0;
                            // v2 starts as a long zero so that an entry without a value still adds
                            // a 64-bit 0.
                            var v2 = (long)0;
                            var t_tag = 0u;
                            while ((t_tag = reader.ReadTag()) != 0)
                            {
                                switch (t_tag)
                                {
                                    case 0x08:
                                        v1 = reader.ReadInt32();
                                        break;
                                    case 0x10:
                                        v2 = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A key repeated across entries makes Dictionary.Add throw partway
                            // through decoding.
                            this.loseRes.Add(v1, v2);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 0x1f60:
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = default;
            this.loseRes.Clear();
        }
    }
    #endregion

    #region 客户端同步舰队耐久度

    /// <summary>
    /// Carries a troop id, a ship id and a durability loss as varint fields 1, 2 and 3, each left
    /// out when 0.
    /// </summary>
    public sealed class ReduceShipDurabilityNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long troopID { get; set; }

        public long shipID { get; set; }

        /// <summary>
        /// int32, so it is written with WriteInt32, unlike the two int64 ids.
        /// </summary>
        public int loseDurability { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.troopID != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.troopID);
            }

            if (this.shipID != default)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.shipID);
            }

            if (this.loseDurability != default)
            {
                writer.WriteTag(0x18);
                writer.WriteInt32(this.loseDurability);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopID = default;
            this.shipID = default;
            this.loseDurability = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.troopID = reader.ReadInt64();
                        break;
                    case 0x10:
                        this.shipID = reader.ReadInt64();
                        break;
                    case 0x18:
                        this.loseDurability = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.troopID = default;
            this.shipID = default;
            this.loseDurability = default;
        }
    }

    /// <summary>
    /// Records a troop's kill counts: troopID at field 1, pvpKilledNums at field 2, and
    /// killSoldiers as repeated field 3 map entries.
    /// </summary>
    public sealed class RecordKillSoldiersNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long troopID { get; set; }

        public System.Collections.Generic.Dictionary<int, int> killSoldiers { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

        public int pvpKilledNums { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.troopID != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.troopID);
            }

            // pvpKilledNums is written before the map, following field number order rather than
            // the order the properties are declared.
            if (this.pvpKilledNums != default)
            {
                writer.WriteTag(0x10);
                writer.WriteInt32(this.pvpKilledNums);
            }

            foreach (var item in this.killSoldiers)
            {
                writer.WriteTag(0x1a);
                writer.WriteMessageStart();
                if (item.Key != default)
                {
                    writer.WriteTag(0x08);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != default)
                {
                    writer.WriteTag(0x10);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopID = default;
            this.pvpKilledNums = default;
            this.killSoldiers.Clear();

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.troopID = reader.ReadInt64();
                        break;
                    case 0x10:
                        this.pvpKilledNums = reader.ReadInt32();
                        break;
                    case 0x1a:
                        // Entry decoding matches the other maps: missing key or value becomes 0,
                        // and an empty or unopenable frame adds nothing.
                        if (reader.ReadMessageStart())
                        {
                            var v1 = 0;
                            var v2 = 0;
                            var t_tag = 0u;
                            while ((t_tag = reader.ReadTag()) != 0)
                            {
                                switch (t_tag)
                                {
                                    case 0x08:
                                        v1 = reader.ReadInt32();
                                        break;
                                    case 0x10:
                                        v2 = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A key that appears twice in one message makes Dictionary.Add throw.
                            this.killSoldiers.Add(v1, v2);
                            reader.ReadMessageEnd(false);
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
            this.troopID = default;
            this.pvpKilledNums = default;
            this.killSoldiers.Clear();
        }
    }
    #endregion

    #region 部队模板

    /// <summary>
    /// Sends one TroopTemplateData as field 1; a null template leaves the body empty.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("ModifyTroopTemplateAck")]
    public sealed class ModifyTroopTemplateReq : GARBEZO.Google.Protobuf.IRequest
    {
        public global::alteria.TroopTemplateData templateData { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The inner null check repeats this outer one, so only non-null templates reach
            // Encode.
            if (this.templateData != null)
            {
                writer.WriteTag(0x0a);
                writer.WriteMessageStart();
                if (this.templateData != null)
                {
                    this.templateData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.templateData = null;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x0a:
                        // Any field 1 record gives a non-null templateData, even when its frame
                        // cannot be opened. Only a missing field leaves it null.
                        this.templateData = new global::alteria.TroopTemplateData();
                        if (reader.ReadMessageStart())
                        {
                            this.templateData.Decode(reader);
                            reader.ReadMessageEnd(false);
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
            this.templateData = null;
        }
    }

    /// <summary>
    /// Reply carrying errCode and, when present, the template as field 1.
    /// </summary>
    public sealed class ModifyTroopTemplateAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public global::alteria.TroopTemplateData templateData { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(0x1f60);
                writer.WriteInt32(this.errCode);
            }

            if (this.templateData != null)
            {
                writer.WriteTag(0x0a);
                writer.WriteMessageStart();
                if (this.templateData != null)
                {
                    this.templateData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.templateData = null;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x0a:
                        // As in the request, a new TroopTemplateData is created for each field 1
                        // record, and the last one kept replaces earlier ones.
                        this.templateData = new global::alteria.TroopTemplateData();
                        if (reader.ReadMessageStart())
                        {
                            this.templateData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 0x1f60:
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = default;
            this.templateData = null;
        }
    }

    /// <summary>
    /// Asks to remove a template by its int32 id at field 1. Id 0 is not written, so it reads back
    /// the same as no id.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("RemoveTroopTemplateAck")]
    public sealed class RemoveTroopTemplateReq : GARBEZO.Google.Protobuf.IRequest
    {
        public int templateID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.templateID != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt32(this.templateID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.templateID = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.templateID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.templateID = default;
        }
    }

    /// <summary>
    /// Reply that returns the template id along with errCode.
    /// </summary>
    public sealed class RemoveTroopTemplateAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public int templateID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(0x1f60);
                writer.WriteInt32(this.errCode);
            }

            if (this.templateID != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt32(this.templateID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.templateID = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.templateID = reader.ReadInt32();
                        break;
                    case 0x1f60:
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = default;
            this.templateID = default;
        }
    }
    #endregion

    #region 查询快照

    /// <summary>
    /// Sends the int64 uniqueId as field 1, omitted when 0.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("GetTroopSnapshotAck")]
    public sealed class GetTroopSnapshotReq : GARBEZO.Google.Protobuf.IRequest
    {
        public long uniqueId { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.uniqueId != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.uniqueId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.uniqueId = default;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.uniqueId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.uniqueId = default;
        }
    }

    /// <summary>
    /// Reply with errCode, uniqueId at field 1 and an optional TroopSnapshotData at field 2.
    /// </summary>
    public sealed class GetTroopSnapshotAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long uniqueId { get; set; }

        public global::alteria.TroopSnapshotData snapshot { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(0x1f60);
                writer.WriteInt32(this.errCode);
            }

            if (this.uniqueId != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.uniqueId);
            }

            // snapshot is left out when null; 0x12 is field 2, length-delimited.
            if (this.snapshot != null)
            {
                writer.WriteTag(0x12);
                writer.WriteMessageStart();
                if (this.snapshot != null)
                {
                    this.snapshot.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.uniqueId = default;
            this.snapshot = null;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.uniqueId = reader.ReadInt64();
                        break;
                    case 0x12:
                        this.snapshot = new global::alteria.TroopSnapshotData();
                        // snapshot is set before the frame is opened, so it is non-null whenever a
                        // field 2 record appears, even one with an unopenable frame.
                        if (reader.ReadMessageStart())
                        {
                            this.snapshot.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 0x1f60:
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = default;
            this.uniqueId = default;
            this.snapshot = null;
        }
    }
    #endregion

    /// <summary>
    /// Carries a troop id, a TroopState sent as an enum varint at field 2, and an optional
    /// MoveSnapshotData at field 3.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("StartPerMarchTroopAck")]
    public sealed class StartPerMarchTroopReq : GARBEZO.Google.Protobuf.IRequest
    {
        public long troopId { get; set; }

        public global::alteria.TroopState troopState { get; set; }

        public global::alteria.MoveSnapshotData snapshot { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.troopId != default)
            {
                writer.WriteTag(0x08);
                writer.WriteInt64(this.troopId);
            }

            // The state is left out when it equals the enum's default (the value 0); otherwise it
            // is written as its integer value.
            if (this.troopState != default)
            {
                writer.WriteTag(0x10);
                writer.WriteEnum((int)this.troopState);
            }

            if (this.snapshot != null)
            {
                writer.WriteTag(0x1a);
                writer.WriteMessageStart();
                if (this.snapshot != null)
                {
                    this.snapshot.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopId = default;
            // With no field 2 in the input the state stays Standby; Reset sets the same value.
            this.troopState = global::alteria.TroopState.Standby;
            this.snapshot = null;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x08:
                        this.troopId = reader.ReadInt64();
                        break;
                    case 0x10:
                        // The integer is cast straight to TroopState, so a number with no matching
                        // named member is kept as it is.
                        this.troopState = (global::alteria.TroopState)reader.ReadEnum();
                        break;
                    case 0x1a:
                        // 0x1a is field 3, length-delimited. A new MoveSnapshotData replaces any
                        // earlier one on each occurrence.
                        this.snapshot = new global::alteria.MoveSnapshotData();
                        if (reader.ReadMessageStart())
                        {
                            this.snapshot.Decode(reader);
                            reader.ReadMessageEnd(false);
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
            this.troopId = default;
            this.troopState = global::alteria.TroopState.Standby;
            this.snapshot = null;
        }
    }
}
