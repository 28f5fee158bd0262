/*
 * Serializes the request, reply and notice messages for troop recall during a migration, scouting,
 * defend troops, city protection, VIP state and visitor likes. Each class writes its non-default
 * properties to a CodedOutputStream in Encode, rebuilds them from a CodedInputStream in Decode,
 * and restores defaults in Reset. Each request's ResponseType attribute names its reply class by
 * type name, such as MigrationUnitBackAck for MigrationUnitBackReq. Ntf classes implement IMessage
 * and carry no such attribute. Every Ack keeps its error code in field 1004, apart from its
 * ordinary fields numbered from 1, and nested data is written by that type's own Encode between
 * WriteMessageStart and WriteMessageEnd.
 */
namespace alteria
{
    /// <summary>
    /// Request with three fields. The troop summary is field 1 as a length-delimited message (tag
    /// 10), and the two recall flags are varint fields 2 and 3 (tags 16 and 24).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("MigrationUnitBackAck")]
    public sealed class MigrationUnitBackReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 部队总览数据
        /// </summary>

        public UnitInfo unitInfo { get; set; }

        /// <summary>
        /// 是否立刻召回
        /// </summary>

        public bool immediately { get; set; }

        /// <summary>
        /// 是否强制召回
        /// </summary>

        public bool force { get; set; }

        /// <summary>
        /// Writes a field only when it differs from its default. For example, unitInfo null,
        /// immediately true and force false encode as tag 16 followed by the bool, and nothing
        /// else.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A null unitInfo is left out entirely, and Decode then leaves it null, so null
            // round-trips.
            if (unitInfo != null)
            {
                // Tag 10 is field 1 with wire type 2, the length-delimited form a nested message
                // needs: 1 << 3 | 2 = 10.
                writer.WriteTag(10);
                // The nested UnitInfo is written between WriteMessageStart and WriteMessageEnd so
                // its bytes are framed as one field. The two calls must stay paired.
                writer.WriteMessageStart();
                if (unitInfo != null)
                {
                    unitInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // False is the default and is not written. Decode gives false back when tag 16 is
            // missing.
            if (this.immediately == true)
            {
                // Tag 16 is field 2 as a varint: 2 << 3 | 0 = 16.
                writer.WriteTag(16);
                writer.WriteBool(this.immediately);
            }
            if (this.force == true)
            {
                // Tag 24 is field 3 as a varint: 3 << 3 | 0 = 24.
                writer.WriteTag(24);
                writer.WriteBool(this.force);
            }
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0 and matches each by value, so fields may arrive in
        /// any order. A repeated scalar tag overwrites the earlier value.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field is first set to the default that Encode leaves out. Without this, a
            // reused instance would keep values from an earlier message for any field absent from
            // this one.
            this.unitInfo = null;
            this.immediately = false;
            this.force = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10: {
                            // A fresh UnitInfo is assigned before ReadMessageStart is tested. If
                            // that call returns false, the field is non-null but holds only the
                            // constructor's state, and a second tag 10 replaces the first instead
                            // of merging into it.
                            this.unitInfo = new UnitInfo(); if (reader.ReadMessageStart())
                            {
                                this.unitInfo.Decode(reader);
                                // Closes the nested read opened by ReadMessageStart. It is only
                                // reached when the start returned true.
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    case 16: {
                            this.immediately = reader.ReadBool(); break;
                        }
                    case 24: {
                            this.force = reader.ReadBool(); break;
                        }
                    default: {
                            // Unknown tags, including fields this class does not know, are skipped
                            // rather than ending the decode.
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        /// <summary>
        /// Restores the same defaults Decode starts from, so an instance can be reused for another
        /// message.
        /// </summary>
        public void Reset()
        {
            this.unitInfo = null;
            this.immediately = false;
            this.force = false;
        }
    }
    /// <summary>
    /// Reply holding only an error code under tag 8032, which is field 1004 as a varint (1004
    /// &lt;&lt; 3 | 0 = 8032). A zero code is not written and decodes back as zero.
    /// </summary>
    public sealed class MigrationUnitBackAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
        }

        /// <summary>
        /// Any tag other than 8032 is skipped, so a reply carrying extra fields still decodes to
        /// just its error code.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032: {
                            this.errCode = reader.ReadInt32(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }
    /// <summary>
    /// Request carrying one nested MoveSnapshotData as field 1 (tag 10). With a null snapshot,
    /// Encode writes nothing and the body is empty.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("MigrationUnitBackCityAck")]
    public sealed class MigrationUnitBackCityReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 当前迁城数据
        /// </summary>

        public MoveSnapshotData moveSnapshotData { get; set; }

        /// <summary>
        /// Uses the same framing as the troop summary above: the snapshot's own Encode writes its
        /// fields between WriteMessageStart and WriteMessageEnd.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (moveSnapshotData != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (moveSnapshotData != null)
                {
                    moveSnapshotData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Cleared first so a missing tag 10 leaves null rather than a snapshot from an earlier
            // decode.
            this.moveSnapshotData = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10: {
                            // Created before ReadMessageStart is tested, so a false result leaves
                            // an empty, non-null snapshot.
                            this.moveSnapshotData = new MoveSnapshotData(); if (reader.ReadMessageStart())
                            {
                                this.moveSnapshotData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.moveSnapshotData = null;
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004 and two nested messages. The migration snapshot is
    /// field 1 (tag 10), and the destination data is field 2 (tag 18 = 2 &lt;&lt; 3 | 2).
    /// </summary>
    public sealed class MigrationUnitBackCityAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 当前迁城数据
        /// </summary>

        public MoveSnapshotData moveSnapshotData { get; set; }

        /// <summary>
        /// 迁移目的地的数据
        /// </summary>

        public TargetInfoData targetInfo { get; set; }

        /// <summary>
        /// Writes the error code first even though its field number is the highest. Decode matches
        /// on tag values, so write order does not matter to it.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (moveSnapshotData != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (moveSnapshotData != null)
                {
                    moveSnapshotData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Tag 18 marks field 2 as length-delimited, keeping targetInfo apart from the snapshot
            // under tag 10.
            if (targetInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (targetInfo != null)
                {
                    targetInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Both nested fields are cleared up front, so either one that is absent from the input
        /// stays null after Decode.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.moveSnapshotData = null;
            this.targetInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032: {
                            this.errCode = reader.ReadInt32(); break;
                        }
                    case 10: {
                            this.moveSnapshotData = new MoveSnapshotData(); if (reader.ReadMessageStart())
                            {
                                this.moveSnapshotData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    case 18: {
                            // Same rule as the snapshot: the TargetInfoData instance exists even
                            // when ReadMessageStart returns false.
                            this.targetInfo = new TargetInfoData(); if (reader.ReadMessageStart())
                            {
                                this.targetInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.moveSnapshotData = null;
            this.targetInfo = null;
        }
    }
    /// <summary>
    /// Request with no fields: Encode writes nothing, Reset has nothing to clear, and the attribute
    /// names CheckUnitSoulExitAck as the reply.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("CheckUnitSoulExitAck")]
    public sealed class CheckUnitSoulExitReq : GARBEZO.Google.Protobuf.IRequest
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        /// <summary>
        /// Although the class has no fields of its own, Decode still consumes the input, skipping
        /// every tag until ReadTag returns 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004 and a nested TroopSoulData as field 1 (tag 10).
    /// </summary>
    public sealed class CheckUnitSoulExitAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Nested soul data. Null is left out by Encode and is also what Decode leaves when tag 10
        /// is absent.
        /// </summary>
        public TroopSoulData soulData { get; set; }
        /// <summary>
        /// For example, errCode 0 with soulData set writes only tag 10 and the framed soul data,
        /// because a zero code is skipped.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (soulData != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (soulData != null)
                {
                    soulData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.soulData = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    // The break inside the braces leaves the switch at once when ReadMessageStart
                    // returns false. That skips Decode and ReadMessageEnd but keeps the new, empty
                    // TroopSoulData; otherwise control reaches the break after the block.
                    case 10: {
                            this.soulData = new TroopSoulData();
                            if (!reader.ReadMessageStart()) break;
                            this.soulData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032: {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                    default: {
                            // Unknown tags are skipped so the loop can continue to the next tag.
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.soulData = null;
        }
    }
    /// <summary>
    /// Request with five fields: two 64-bit ids as fields 1 and 2 (tags 8 and 16), a 32-bit type as
    /// field 3 (tag 24), a string as field 4 (tag 34 = 4 &lt;&lt; 3 | 2), and a nested
    /// EntityUnitMailBox as field 5 (tag 42 = 5 &lt;&lt; 3 | 2).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("ScoutAck")]
    public sealed class ScoutReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 被侦查玩家ID
        /// </summary>

        public long playerID { get; set; }

        /// <summary>
        /// 侦察部队ID
        /// </summary>

        public long unitID { get; set; }

        /// <summary>
        /// 侦察部队类型
        /// </summary>

        public int unitType { get; set; }

        /// <summary>
        /// 被侦查玩家名称集合
        /// </summary>

        public string showName { get; set; } = "";

        /// <summary>
        /// Optional nested mailbox. When it is null, Encode leaves out field 5 and Decode keeps it
        /// null.
        /// </summary>
        public EntityUnitMailBox mailbox { get; set; }

        /// <summary>
        /// Each field is guarded by its default. For example, a request with only playerID = 5
        /// encodes as tag 8 followed by the varint 5, and the other four fields add no bytes.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            if (this.unitID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unitID);
            }
            if (this.unitType != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.unitType);
            }
            // Both null and the empty string skip field 4. Either one decodes back as the empty
            // string set at the top of Decode.
            if (!string.IsNullOrEmpty(this.showName))
            {
                writer.WriteTag(34);
                writer.WriteString(this.showName);
            }
            if (this.mailbox != null)
            {
                // Field 5 uses wire type 2, so the mailbox is framed like the other nested
                // messages in this document.
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (this.mailbox != null)
                {
                    mailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0;
            this.unitID = 0;
            this.unitType = 0;
            // Reset to the empty string, matching the property initializer, so Decode, Reset and a
            // new instance all start from the same state.
            this.showName = "";
            this.mailbox = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.playerID = reader.ReadInt64(); break;
                        }
                    case 16: {
                            this.unitID = reader.ReadInt64(); break;
                        }
                    case 24: {
                            this.unitType = reader.ReadInt32(); break;
                        }
                    case 34: {
                            this.showName = reader.ReadString(); break;
                        }
                    case 42: {
                            // The mailbox instance is created before ReadMessageStart is tested,
                            // so a false result leaves it empty but non-null.
                            this.mailbox = new EntityUnitMailBox(); if (reader.ReadMessageStart())
                            {
                                this.mailbox.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.playerID = 0;
            this.unitID = 0;
            this.unitType = 0;
            this.showName = "";
            this.mailbox = null;
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004, a nested ScoutInfo as field 1 (tag 10), and a flag
    /// as field 2 (tag 16). A false flag is not written.
    /// </summary>
    public sealed class ScoutAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 侦查报告
        /// </summary>

        public ScoutInfo info { get; set; }

        /// <summary>
        /// 是否解除保护
        /// </summary>

        public bool breakProtect { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (info != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (info != null)
                {
                    info.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.breakProtect == true)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.breakProtect);
            }
        }

        /// <summary>
        /// Tag 8032 is listed last in the switch, but case order has no effect: each tag is matched
        /// by value wherever it appears in the stream.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.info = null;
            this.breakProtect = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10: {
                            this.info = new ScoutInfo(); if (reader.ReadMessageStart())
                            {
                                this.info.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    case 16: {
                            this.breakProtect = reader.ReadBool(); break;
                        }
                    case 8032: {
                            this.errCode = reader.ReadInt32(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.info = null;
            this.breakProtect = false;
        }
    }
    /// <summary>
    /// Request naming a player by a 64-bit id in field 1 (tag 8) and a string in field 2 (tag 18).
    /// Since zero and empty are left out, either, both or neither may be written.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("FindScoutDataAck")]
    public sealed class FindScoutDataReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 玩家ID
        /// </summary>

        public long playerID { get; set; }

        /// <summary>
        /// 玩家名称
        /// </summary>

        public string playerName { get; set; } = "";

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            // A null or empty name writes nothing, and Decode gives it back as the empty string.
            if (!string.IsNullOrEmpty(this.playerName))
            {
                writer.WriteTag(18);
                writer.WriteString(this.playerName);
            }
        }

        /// <summary>
        /// Both fields are reset first, so a request carrying only the name decodes with playerID
        /// 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0;
            this.playerName = "";
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.playerID = reader.ReadInt64(); break;
                        }
                    case 18: {
                            this.playerName = reader.ReadString(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.playerID = 0;
            this.playerName = "";
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004, two nested messages as fields 1 and 2 (tags 10 and
    /// 18), and a 64-bit varint as field 3 (tag 24).
    /// </summary>
    public sealed class FindScoutDataAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 搜索到的侦查数据
        /// </summary>

        public ScoutInfo info { get; set; }

        /// <summary>
        /// 本方部队信息
        /// </summary>

        public TroopInfoData troopInfo { get; set; }

        /// <summary>
        /// 本城的评估战力
        /// </summary>

        public long powerCap { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (info != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (info != null)
                {
                    info.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (troopInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (troopInfo != null)
                {
                    troopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // powerCap is a long and goes through WriteInt64. Zero is skipped like every other
            // default, so a zero value and a missing value decode the same.
            if (this.powerCap != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.powerCap);
            }
        }

        /// <summary>
        /// info and troopInfo are decoded independently, so either can be present while the other
        /// is still null.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.info = null;
            this.troopInfo = null;
            this.powerCap = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032: {
                            this.errCode = reader.ReadInt32(); break;
                        }
                    case 10: {
                            this.info = new ScoutInfo(); if (reader.ReadMessageStart())
                            {
                                this.info.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    case 18: {
                            this.troopInfo = new TroopInfoData(); if (reader.ReadMessageStart())
                            {
                                this.troopInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    case 24: {
                            this.powerCap = reader.ReadInt64(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.info = null;
            this.troopInfo = null;
            this.powerCap = 0;
        }
    }
    /// <summary>
    /// Request with no fields. The encoded body is empty, and the attribute names
    /// GetAutoCreateDefendTroopAck as the reply.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("GetAutoCreateDefendTroopAck")]
    public sealed class GetAutoCreateDefendTroopReq : GARBEZO.Google.Protobuf.IRequest
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        /// <summary>
        /// Skips every incoming tag, so any bytes that arrive are consumed without changing state.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004 and a nested TroopInfoData as field 1 (tag 10).
    /// </summary>
    public sealed class GetAutoCreateDefendTroopAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 自动生成的驻防部队
        /// </summary>

        public TroopInfoData troopInfo { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (troopInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (troopInfo != null)
                {
                    troopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.troopInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    // The break inside the braces exits the switch when ReadMessageStart returns
                    // false, keeping the new, empty TroopInfoData without decoding into it.
                    case 10: {
                            this.troopInfo = new TroopInfoData();
                            if (!reader.ReadMessageStart()) break;
                            this.troopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032: {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                    default: {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.troopInfo = null;
        }
    }
    /// <summary>
    /// 侦查盾解除提醒
    /// </summary>
    public sealed class UpdateBeScoutTipNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 侦查玩家的昵称
        /// </summary>
        public string playerName { get; set; } = "";

        /// <summary>
        /// Notice with a single string in field 1 (tag 10 = 1 &lt;&lt; 3 | 2). A null or empty name
        /// writes nothing, so the notice body is then empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.playerName))
            {
                writer.WriteTag(10);
                writer.WriteString(this.playerName);
            }
        }

        /// <summary>
        /// The name is reset to empty first, so a notice without tag 10 decodes to the empty
        /// string.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerName = "";
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10: {
                            this.playerName = reader.ReadString(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.playerName = "";
        }
    }
    /// <summary>
    /// Request with no fields. Encode writes nothing and Reset has nothing to restore.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("BreakCityProtectStageAck")]
    public sealed class BreakCityProtectStageReq : GARBEZO.Google.Protobuf.IRequest
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004 and a flag in field 1 as a varint (tag 8 = 1
    /// &lt;&lt; 3 | 0). The two fields do not collide because 8 and 8032 are different tags.
    /// </summary>
    public sealed class BreakCityProtectStageAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 是否在保护期格挡中
        /// </summary>

        public bool inProtectStage { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // Only true is written, so a reply with errCode 0 and the flag false has an empty body
            // and decodes to those same values.
            if (this.inProtectStage == true)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.inProtectStage);
            }
        }

        /// <summary>
        /// The flag is matched on tag 8. Any other tag besides 8032 is skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.inProtectStage = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.inProtectStage = reader.ReadBool();
                        }
                        break;
                    case 8032: {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                    default: {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.inProtectStage = false;
        }
    }
    /// <summary>
    /// 玩家Vip信息变更通知
    /// </summary>
    public sealed class VipInfoChangedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 会员等级
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// vip累积充值经验
        /// </summary>
        public long exp { get; set; }

        /// <summary>
        /// 会员到期时间
        /// </summary>
        public long expireTime { get; set; }

        /// <summary>
        /// 会员经验增减值
        /// </summary>
        public long expDelta { get; set; }

        /// <summary>
        /// Notice with four varint fields numbered 1 to 4 (tags 8, 16, 24 and 32). level is written
        /// with WriteInt32 and the other three with WriteInt64.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.level != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.level);
            }
            if (this.exp != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.exp);
            }
            if (this.expireTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.expireTime);
            }
            // Only an exact zero is skipped, so a negative change is still sent.
            if (this.expDelta != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.expDelta);
            }
        }

        /// <summary>
        /// A field missing from the notice decodes as zero. That cannot be told apart from a zero
        /// that was meant, since Encode never writes zeros.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.level = 0;
            this.exp = 0;
            this.expireTime = 0;
            this.expDelta = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.level = reader.ReadInt32(); break;
                        }
                    case 16: {
                            this.exp = reader.ReadInt64(); break;
                        }
                    case 24: {
                            this.expireTime = reader.ReadInt64(); break;
                        }
                    case 32: {
                            this.expDelta = reader.ReadInt64(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        /// <summary>
        /// Clears all four values to the same zeros Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.level = 0;
            this.exp = 0;
            this.expireTime = 0;
            this.expDelta = 0;
        }
    }
    /// <summary>
    /// 会员Vip每日签到
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("VipSignAck")]
    public sealed class VipSignReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// Request with no fields, so the encoded body is empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
        }
    }
    public sealed class VipSignAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 签到时间戳
        /// </summary>

        public long signTime { get; set; }

        /// <summary>
        /// signTime is field 1 (tag 8) and the error code is field 1004. A zero timestamp is left
        /// out and decodes back as zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.signTime != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.signTime);
            }
        }

        /// <summary>
        /// Both fields start at zero. Tags other than 8 and 8032 are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.signTime = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.signTime = reader.ReadInt64();
                        }
                        break;
                    case 8032: {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                    default: {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.signTime = 0;
        }
    }
    /// <summary>
    /// 会员Vip领取每日奖励
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("VipClaimDailyRewardAck")]
    public sealed class VipClaimDailyRewardReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// vip等级
        /// </summary>

        public int level { get; set; }

        /// <summary>
        /// Sends the level as field 1 (tag 8) only when it is nonzero, so level 0 produces an empty
        /// body.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.level != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.level);
            }
        }

        /// <summary>
        /// A missing tag 8 leaves level at zero.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.level = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.level = reader.ReadInt32(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.level = 0;
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004 and claimTime as field 1 (tag 8). Both are 64-bit or
    /// 32-bit varints skipped when zero.
    /// </summary>
    public sealed class VipClaimDailyRewardAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 领取时间戳
        /// </summary>

        public long claimTime { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.claimTime != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.claimTime);
            }
        }

        /// <summary>
        /// Resets both fields, then reads tags 8 and 8032 in whatever order they arrive.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.claimTime = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.claimTime = reader.ReadInt64();
                        }
                        break;
                    case 8032: {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                    default: {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.claimTime = 0;
        }
    }
    /// <summary>
    /// Request with one flag as field 1 (tag 8). hide false sends an empty body, and hide true
    /// sends tag 8 followed by the bool.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("VipShowAck")]
    public sealed class VipShowReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 是否隐藏vip展示
        /// </summary>

        public bool hide { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.hide == true)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.hide);
            }
        }

        /// <summary>
        /// Starts from false, so an empty body decodes as hide false.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.hide = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.hide = reader.ReadBool(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.hide = false;
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004 and the same flag as the request in field 1 (tag 8).
    /// </summary>
    public sealed class VipShowAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 是否隐藏vip展示
        /// </summary>

        public bool hide { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.hide == true)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.hide);
            }
        }

        /// <summary>
        /// Both fields are reset first. The flag stays false unless tag 8 carries true.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.hide = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.hide = reader.ReadBool();
                        }
                        break;
                    case 8032: {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                    default: {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.hide = false;
        }
    }
    /// <summary>
    /// 访客点赞推送
    /// </summary>
    public sealed class VisitorThumbsUpNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 被访问玩家信息
        /// </summary>
        public VisitorThumbsUpData data { get; set; }

        /// <summary>
        /// Notice wrapping one VisitorThumbsUpData as field 1 (tag 10). A null data writes nothing.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (data != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (data != null)
                {
                    data.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// A new VisitorThumbsUpData is created on tag 10 before ReadMessageStart is tested, so a
        /// false result leaves it empty but non-null.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.data = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10: {
                            this.data = new VisitorThumbsUpData(); if (reader.ReadMessageStart())
                            {
                                this.data.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.data = null;
        }
    }
    /// <summary>
    /// Request with a 64-bit id in field 1 (tag 8) and two 32-bit counts in fields 3 and 4 (tags 24
    /// and 32).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("VisitorThumbsUpAck")]
    public sealed class VisitorThumbsUpReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 被访问玩家ID
        /// </summary>

        public long visitedPlayerID { get; set; }

        /// <summary>
        /// 礼物点赞数
        /// </summary>

        public int giftThumbsUpCounts { get; set; }

        /// <summary>
        /// 普通点赞数
        /// </summary>

        public int normalThumbsUpCounts { get; set; }

        /// <summary>
        /// For example, visitedPlayerID 7, giftThumbsUpCounts 0 and normalThumbsUpCounts 2 write
        /// tag 8 with 7, skip the gift count, then write tag 32 with 2.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.visitedPlayerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.visitedPlayerID);
            }
            if (this.giftThumbsUpCounts != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.giftThumbsUpCounts);
            }
            if (this.normalThumbsUpCounts != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.normalThumbsUpCounts);
            }
        }

        /// <summary>
        /// Reads tags 8, 24 and 32. Any other tag is skipped and leaves its field at zero.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.visitedPlayerID = 0;
            this.giftThumbsUpCounts = 0;
            this.normalThumbsUpCounts = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8: {
                            this.visitedPlayerID = reader.ReadInt64(); break;
                        }
                    case 24: {
                            this.giftThumbsUpCounts = reader.ReadInt32(); break;
                        }
                    case 32: {
                            this.normalThumbsUpCounts = reader.ReadInt32(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.visitedPlayerID = 0;
            this.giftThumbsUpCounts = 0;
            this.normalThumbsUpCounts = 0;
        }
    }
    /// <summary>
    /// Reply with the error code in field 1004, the id in field 1 (tag 8), and the two counts in
    /// fields 2 and 3 (tags 16 and 24).
    /// </summary>
    public sealed class VisitorThumbsUpAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>

        public int errCode { get; set; }

        /// <summary>
        /// 被点赞玩家ID
        /// </summary>

        public long visitedPlayerID { get; set; }

        /// <summary>
        /// 礼物点赞次数
        /// </summary>

        public int giftThumbsUpCounts { get; set; }

        /// <summary>
        /// 普通点赞次数
        /// </summary>

        public int normalThumbsUpCounts { get; set; }

        /// <summary>
        /// Each count is written only when nonzero, so a reply whose counts are both zero carries
        /// at most the error code and the id.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.visitedPlayerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.visitedPlayerID);
            }
            if (this.giftThumbsUpCounts != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.giftThumbsUpCounts);
            }
            if (this.normalThumbsUpCounts != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.normalThumbsUpCounts);
            }
        }

        /// <summary>
        /// All four fields start at zero. Tags 8032, 8, 16 and 24 are read in any order and others
        /// are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.visitedPlayerID = 0;
            this.giftThumbsUpCounts = 0;
            this.normalThumbsUpCounts = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032: {
                            this.errCode = reader.ReadInt32(); break;
                        }
                    case 8: {
                            this.visitedPlayerID = reader.ReadInt64(); break;
                        }
                    case 16: {
                            this.giftThumbsUpCounts = reader.ReadInt32(); break;
                        }
                    case 24: {
                            this.normalThumbsUpCounts = reader.ReadInt32(); break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.visitedPlayerID = 0;
            this.giftThumbsUpCounts = 0;
            this.normalThumbsUpCounts = 0;
        }
    }
    /// <summary>
    /// 被访问者给访客点赞
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("VisitorBeThumbsUpAck")]
    public sealed class VisitorBeThumbsUpReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 点赞者信息
        /// </summary>
        public VisitorThumbsUpData data { get; set; }

        /// <summary>
        /// Request wrapping one VisitorThumbsUpData as field 1 (tag 10), the same nested type and
        /// tag the like notice uses. The attribute names VisitorBeThumbsUpAck as the reply.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (data != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (data != null)
                {
                    data.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Same decode path as the like notice: the field is cleared, then rebuilt from tag 10 if
        /// that tag is present.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.data = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10: {
                            this.data = new VisitorThumbsUpData(); if (reader.ReadMessageStart())
                            {
                                this.data.Decode(reader);
                                reader.ReadMessageEnd(false);
                            } break;
                        }
                    default: {
                            reader.SkipLastField(); break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.data = null;
        }
    }
}
