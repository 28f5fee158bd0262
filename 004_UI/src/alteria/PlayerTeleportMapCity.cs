/*
 * Defines the request and acknowledgement for moving a player's position by Coord, plus one-way
 * notifications. These cover unit moves, protection state, home city HP and battle state, and the
 * add, update, timer and removal of incoming-attack warnings. Every message writes scalar and
 * nested fields as protobuf-style tag and value pairs and omits any field at its default (0,
 * false, null), so an all-default message encodes to nothing. Decode zeroes every field, then
 * loops until ReadTag yields 0, dispatching on the tag and skipping unknown ones. Nested messages
 * are bracketed by start and end calls on the writer and reader. The warning map is sent as
 * repeated key and value entry messages.
 */
namespace alteria
{
    /// <summary>
    /// 请求传送到玩家所在的中心城（所在当前野外地图）
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(PlayerTeleportMapCityAck))]
    public sealed class PlayerTeleportMapCityReq : GARBEZO.Google.Protobuf.IRequest
    {
        public long playerID { get; set; }
        public Coord coord { get; set; }
        /// <summary>
        /// Written under tag 24 ((3 &lt;&lt; 3) | 0) only when true. False and a missing field
        /// decode the same way.
        /// </summary>
        public bool onUnionCreated { get; set; }
        /// <summary>
        /// Writes fields in field-number order. A request with playerID 0, coord null and
        /// onUnionCreated false produces no bytes at all.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            if (this.coord != null)
            {
                // Tag 18 is (2 << 3) | 2, field 2 with length-delimited wire type.
                // WriteMessageStart and WriteMessageEnd enclose the Coord's own tag and value
                // pairs so the reader can tell where it stops.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.coord != null)
                {
                    this.coord.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
            if (this.onUnionCreated)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.onUnionCreated);
            }
        }

        /// <summary>
        /// Clearing all three fields first matters for reused instances: without it, a field absent
        /// from the new input would keep its value from the previous decode.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.playerID = 0L;
           this.coord = null;
           this.onUnionCreated = false;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.playerID = reader.ReadInt64();
                        break;
                    case 18: 
                        // The Coord is allocated before the start check, so a false
                        // ReadMessageStart leaves coord as an empty Coord, not null.
                        this.coord = new Coord(); 
                        if (reader.ReadMessageStart())
                        {
                            this.coord.Decode(reader);
                            // Closes the nested scope opened by ReadMessageStart. After it, the
                            // outer loop goes back to reading this message's own tags.
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24: 
                        this.onUnionCreated = reader.ReadBool();
                        break;
                    default:
                        // Any tag not listed is skipped together with its value, so extra fields
                        // in the input do not stop the decode.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the same defaults Decode starts from, so a reset request encodes to zero bytes.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0L;
            this.coord = null;
            this.onUnionCreated = false;
        }
    }

    public sealed class PlayerTeleportMapCityAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// Field 1004 (tag 8032) carries the error code, the same slot the other acknowledgements
        /// use. An errCode of 0 is not written and decodes as 0.
        /// </summary>
        public int errCode { get; set; }
        public Coord coord { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.coord != null)
            {
                // In the response the Coord sits in field 1 (tag 10 = (1 << 3) | 2), unlike field
                // 2 in the request, so the two Coord slots are not interchangeable.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.coord != null)
                {
                    this.coord.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.errCode = 0;
           this.coord = null;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 10: 
                        this.coord = new Coord(); 
                        if (reader.ReadMessageStart())
                        {
                            this.coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032: 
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
            this.errCode = 0;
            this.coord = null;
        }
    }

    /// <summary>
    /// 单位瞬移通知
    /// </summary>
    public sealed class TeleportUnitNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        /// <summary>
        /// oldCoord and newCoord are separate nested fields: field 2 (tag 18) and field 3 (tag 26 =
        /// (3 &lt;&lt; 3) | 2). Either may be absent and then decodes as null.
        /// </summary>
        public Coord oldCoord { get; set; }
        public Coord newCoord { get; set; }
        /// <summary>
        /// Field 4, tag 32 = (4 &lt;&lt; 3) | 0. An operatorPlayerID of 0 is not written and reads
        /// back as 0.
        /// </summary>
        public long operatorPlayerID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
            if (this.oldCoord != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.oldCoord != null)
                {
                    this.oldCoord.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
            if (this.newCoord != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.newCoord != null)
                {
                    this.newCoord.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
            if (this.operatorPlayerID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.operatorPlayerID);
            }
        }

        /// <summary>
        /// All four fields are reset before reading, so a reused notification never shows the
        /// previous move's coordinates when one Coord is omitted.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.unitID = 0L;
           this.oldCoord = null;
           this.newCoord = null;
           this.operatorPlayerID = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.unitID = reader.ReadInt64();
                        break;
                    case 18: 
                        this.oldCoord = new Coord(); 
                        if (reader.ReadMessageStart())
                        {
                            this.oldCoord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26: 
                        // As with oldCoord, the Coord is created before ReadMessageStart is
                        // checked. A false result leaves an empty instance here.
                        this.newCoord = new Coord(); 
                        if (reader.ReadMessageStart())
                        {
                            this.newCoord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 32: 
                        this.operatorPlayerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unitID = 0L;
            this.oldCoord = null;
            this.newCoord = null;
            this.operatorPlayerID = 0L;
        }
    }

    /// <summary>
    /// 部队保护状态通知
    /// </summary>
    public sealed class UpdateUnitProtectNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Only true is written, under tag 8. False and an absent field both decode to false.
        /// </summary>
        public bool inProtectStage { get; set; }
        /// <summary>
        /// Field 2 (tag 16). A finish time of 0 is omitted, so the receiver cannot distinguish 0
        /// from not sent.
        /// </summary>
        public long protectStageFinishTime { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.inProtectStage)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.inProtectStage);
            }
            if (this.protectStageFinishTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.protectStageFinishTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.inProtectStage = false;
           this.protectStageFinishTime = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.inProtectStage = reader.ReadBool();
                        break;
                    case 16: 
                        this.protectStageFinishTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.inProtectStage = false;
            this.protectStageFinishTime = 0L;
        }
    }

    /// <summary>
    /// 主城血量通知
    /// </summary>
    public sealed class UpdateHomeCityHpNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a varint int32. An HP value of 0 is omitted and decodes back as 0.
        /// </summary>
        public int homeCithHp { get; set; }
        public long homeCityHPRecoveTime { get; set; }
        public bool needPlayEffect { get; set; }
        /// <summary>
        /// Field 4, tag 32. It follows needPlayEffect (field 3, tag 24) in both Encode and Decode.
        /// </summary>
        public long startRecoverTime { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.homeCithHp != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.homeCithHp);
            }
            if (this.homeCityHPRecoveTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.homeCityHPRecoveTime);
            }
            if (this.needPlayEffect)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.needPlayEffect);
            }
            if (this.startRecoverTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.startRecoverTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.homeCithHp = 0;
           this.homeCityHPRecoveTime = 0L;
           this.needPlayEffect = false;
           this.startRecoverTime = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.homeCithHp = reader.ReadInt32();
                        break;
                    case 16: 
                        this.homeCityHPRecoveTime = reader.ReadInt64();
                        break;
                    case 24: 
                        this.needPlayEffect = reader.ReadBool();
                        break;
                    case 32: 
                        this.startRecoverTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.homeCithHp = 0;
            this.homeCityHPRecoveTime = 0L;
            this.needPlayEffect = false;
            this.startRecoverTime = 0L;
        }
    }

    /// <summary>
    /// 主城正在被攻击的状态通知
    /// </summary>
    public sealed class UpdateHomeCityInBattleNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public bool inBattle { get; set; }
        public long homeCityHPRecoveTime { get; set; }
        /// <summary>
        /// Shares names with UpdateHomeCityHpNtf, but here startRecoverTime is field 3 (tag 24)
        /// instead of field 4 (tag 32). The two layouts cannot decode each other's bytes correctly.
        /// </summary>
        public long startRecoverTime { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.inBattle)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.inBattle);
            }
            if (this.homeCityHPRecoveTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.homeCityHPRecoveTime);
            }
            if (this.startRecoverTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.startRecoverTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.inBattle = false;
           this.homeCityHPRecoveTime = 0L;
           this.startRecoverTime = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.inBattle = reader.ReadBool();
                        break;
                    case 16: 
                        this.homeCityHPRecoveTime = reader.ReadInt64();
                        break;
                    case 24: 
                        this.startRecoverTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.inBattle = false;
            this.homeCityHPRecoveTime = 0L;
            this.startRecoverTime = 0L;
        }
    }

    /// <summary>
    /// 更新被敌军攻击倒计时
    /// </summary>
    public sealed class UpdateBeAttackWarningEndTimeNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 (tag 8). Together with endTime (field 2, tag 16) it gives one warning's new end
        /// time. A zero troopID or endTime is not written.
        /// </summary>
        public long troopID { get; set; }
        public long endTime { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.troopID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.troopID);
            }
            if (this.endTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.endTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.troopID = 0L;
           this.endTime = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.troopID = reader.ReadInt64();
                        break;
                    case 16: 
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
            this.troopID = 0L;
            this.endTime = 0L;
        }
    }

    /// <summary>
    /// 新增敌军入侵预警
    /// </summary>
    public sealed class AddBeAttackWarningNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public BeAttackWarningInfo warningInfo { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.warningInfo != null)
            {
                // The warning is a single nested message in field 1 (tag 10 = (1 << 3) | 2). When
                // warningInfo is null nothing is written at all.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.warningInfo != null)
                {
                    this.warningInfo.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.warningInfo = null;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 10: 
                        // The BeAttackWarningInfo exists before the start check, so warningInfo
                        // can be non-null yet empty if ReadMessageStart returns false.
                        this.warningInfo = new BeAttackWarningInfo(); 
                        if (reader.ReadMessageStart())
                        {
                            this.warningInfo.Decode(reader);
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
            this.warningInfo = null;
        }
    }

    /// <summary>
    /// 移除敌军入侵预警
    /// </summary>
    public sealed class RemoveBeAttackWarningNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Only the troop ID is sent. A troopID of 0 is omitted, and an empty message decodes to
        /// troopID 0.
        /// </summary>
        public long troopID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.troopID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.troopID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.troopID = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.troopID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.troopID = 0L;
        }
    }

    /// <summary>
    /// 更新敌军入侵预警
    /// </summary>
    public sealed class UpdateBeAttackWarningNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// The property hands out the backing dictionary itself and has no setter. Callers add to
        /// and read from that one instance, and because Decode and Reset clear it in place, any
        /// reference taken earlier sees the cleared or refilled contents.
        /// </summary>
        public System.Collections.Generic.Dictionary<long, BeAttackWarningInfo> warningInfos => warningInfos_;
        System.Collections.Generic.Dictionary<long, BeAttackWarningInfo> warningInfos_ = new System.Collections.Generic.Dictionary<long, BeAttackWarningInfo>();
        public bool isNew { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each entry becomes its own length-delimited field 1 (tag 10) holding a small
            // message: key as field 1 (tag 8), value as field 2 (tag 18). Two entries produce two
            // tag 10 blocks in the dictionary's enumeration order. An empty dictionary writes
            // nothing for this field.
            foreach (var kv in this.warningInfos_)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A key of 0 is left out of its entry. The decoder starts key at 0, so such an
                // entry still comes back with key 0.
                if (kv.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                // A null value is left out. The decoder keeps value null and still adds the entry
                // under its key.
                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer) ;
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // isNew goes after all map entries as field 2 (tag 16) and is written only when true.
            if (this.isNew)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.isNew);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           // Clears the shared dictionary so entries from a previous decode do not mix with the
           // new ones.
           this.warningInfos_.Clear();
           this.isNew = false;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 10: 
                        if (reader.ReadMessageStart())
                        {
                            // key and value restart at 0 and null for each entry, so one entry's
                            // data never carries into the next.
                            long key = 0L;
                            BeAttackWarningInfo value = null;
                            // An inner tag loop reads the entry message until its own end, using
                            // the same tag numbers as Encode writes inside each entry.
                            while (reader.ReadTag() is uint tag2 and > 0)
                            {
                                switch (tag2)
                                {
                                    case 8: 
                                        key = reader.ReadInt64();
                                        break;
                                    case 18: 
                                        value = new BeAttackWarningInfo(); 
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if two entries in one
                            // message share a key, because the map is cleared only once at the top
                            // of Decode.
                            this.warningInfos_.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16: 
                        this.isNew = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Clears through the property, which is the same dictionary instance as warningInfos_,
            // and sets isNew to false.
            this.warningInfos.Clear();
            this.isNew = false;
        }
    }
}
