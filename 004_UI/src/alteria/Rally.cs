/*
 * Defines the wire messages for alliance rallies and alliance tech: client requests, the server's
 * replies, and notifications. Each class keeps plain properties. Encode writes them to a
 * CodedOutputStream as protobuf-style tag/value pairs, Decode reads them back, and Reset clears
 * them. Encode skips every field that holds its default (0, false, empty string, null, empty
 * collection), and Decode first puts every field back to that default, so an omitted field comes
 * out at its default. Decode reads tags until ReadTag returns 0 and matches on the whole tag
 * value. It hands unknown tags to SkipLastField, so fields this side does not know are ignored.
 */
using pb = alteria;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// 请求回复-玩家被邀请加入联盟集结
    /// </summary>
    public sealed class RallyInviteAck : IResponse, IMessage
    {
        // 错误码
        public int errCode { get; set; } = 0;
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 被邀请玩家Id
        public long targetPlayerId { get; set; } = 0;

        /// <summary>
        /// Writes only the fields that differ from their defaults, so a reply with every field at
        /// its default produces no bytes. Each tag follows the protobuf layout of field number
        /// times 8 plus wire type. Tag 8 is field 1 (varint) and tag 16 is field 2 (varint). Tag
        /// 8032 is 1004 × 8 + 0, which is field 1004 (varint), used for the error code.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // An error code of 0 is not written, and Decode starts errCode at 0, so a reader sees
            // 0 both when the code is 0 and when the field is absent.
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.targetPlayerId);
            }
        }
        /// <summary>
        /// Reads tags until ReadTag returns 0. Fields may arrive in any order because each value is
        /// matched by its tag, not by its position.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // Clearing first means that a reused instance keeps nothing from a previous message
            // when the new input leaves a field out.
            this.errCode = 0;
            this.rallyID = 0L;
            this.targetPlayerId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0U)
            {
                switch (tag)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.targetPlayerId = reader.ReadInt64();
                    continue;
                // The error code's tag 8032 is not a case label, so it is checked here. Any other
                // tag falls through to SkipLastField.
                default:
                    if (tag != 8032U)
                    {
                        // SkipLastField consumes the value that belongs to the unrecognised tag,
                        // so the next ReadTag starts at a real tag and not in the middle of a
                        // value.
                        reader.SkipLastField();
                        continue;
                    }
                    this.errCode = reader.ReadInt32();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets the same defaults that Decode starts from, without reading any input.
        /// </summary>
        public void Reset() {
            this.errCode = 0;
            this.rallyID = 0L;
            this.targetPlayerId = 0L;
        }
    }
    /// <summary>
    /// 被邀请加入联盟集结
    /// </summary>
    public sealed class RallyBeInvitedNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 集结部队数量
        public int rallySoldierCount { get; set; } = 0;
        // 邀请人ID
        public long invitePlayerID { get; set; } = 0;
        // 邀请人名字
        public string invitePlayerName { get; set; } = "";
        // 是否自动集结
        public bool isAutoRally { get; set; } = false;
        // 集结目标位置
        public Vec3 rallyPos { get; set; } = null;
        // 集结目标信息
        public TargetInfoData target { get; set; } = null;
        // 集结数据
        public UnionWarRally rallyInfo { get; set; } = null;

        /// <summary>
        /// Uses fields 1 to 8 in order. Tag 34 is field 4 with the length-delimited type, for the
        /// name string. Tags 50, 58 and 66 are fields 6, 7 and 8, which are the nested messages.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.rallySoldierCount != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.rallySoldierCount);
            }
            if (this.invitePlayerID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.invitePlayerID);
            }
            // Both null and "" are left out. Decode starts the name at "", so a null name comes
            // back as "" after a round trip.
            if (!string.IsNullOrEmpty(this.invitePlayerName))
            {
                writer.WriteTag(34);
                writer.WriteString(this.invitePlayerName);
            }
            // A false flag is not written. Decode defaults it to false, so false and absent read
            // the same.
            if (this.isAutoRally != false)
            {
                writer.WriteTag(40);
                writer.WriteBool(this.isAutoRally);
            }
            // The nested Vec3 is written between WriteMessageStart and WriteMessageEnd, and its
            // own Encode supplies the inner tags. A null position writes nothing at all.
            if (this.rallyPos != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (this.rallyPos != null)
                {
                    rallyPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.target != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (this.target != null)
                {
                    target.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.rallyInfo != null)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (this.rallyInfo != null)
                {
                    rallyInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Scalars, the string and the three nested references all return to their defaults before
        /// the loop, so a field missing from this message cannot keep an earlier value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.rallySoldierCount = 0;
            this.invitePlayerID = 0L;
            this.invitePlayerName = "";
            this.isAutoRally = false;
            this.rallyPos = null;
            this.target = null;
            this.rallyInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0U)
            {
                switch (tag)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.rallySoldierCount = reader.ReadInt32();
                    continue;
                case 24:
                    this.invitePlayerID = reader.ReadInt64();
                    continue;
                case 34:
                    this.invitePlayerName = reader.ReadString();
                    continue;
                case 40:
                    this.isAutoRally = reader.ReadBool();
                    continue;
                // The Vec3 is created before ReadMessageStart is checked. If that call returns
                // false, rallyPos stays as an empty Vec3 rather than null, so the tag alone makes
                // the property non-null.
                case 50:
                    this.rallyPos = new Vec3();
                    if (reader.ReadMessageStart())
                    {
                        this.rallyPos.Decode(reader);
                        // ReadMessageEnd is called only after a successful ReadMessageStart and
                        // the nested Decode, so starts and ends stay paired. The outer loop then
                        // goes on with this message's remaining tags.
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                case 58:
                    this.target = new TargetInfoData();
                    if (reader.ReadMessageStart())
                    {
                        this.target.Decode(reader);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                case 66:
                    // If tag 66 appears more than once, each occurrence builds a new
                    // UnionWarRally, so the last one replaces the earlier ones instead of merging
                    // with them.
                    this.rallyInfo = new UnionWarRally();
                    if (reader.ReadMessageStart())
                    {
                        this.rallyInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets the same defaults that Decode applies, including "" for the name and null for the
        /// three nested objects.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.rallySoldierCount = 0;
            this.invitePlayerID = 0L;
            this.invitePlayerName = "";
            this.isAutoRally = false;
            this.rallyPos = null;
            this.target = null;
            this.rallyInfo = null;
        }
    }
    /// <summary>
    /// 通知 - 角色集结数量变化
    /// </summary>
    public sealed class UpdateRallyCountAndCreateTipNtf : IMessage
    {
        // 集结次数
        public int count { get; set; } = 0;
        // 显示跨频道提示
        public bool showTips { get; set; } = false;
        // 提示参数
        public List<string> tipParams { get; private set; } = new List<string>();
        /// <summary>
        /// Sent as field 4, tag 32, with the varint type. A value of 0 is not written.
        /// </summary>
        public long playerID { get; set; } = 0;
        // 目标服务器ID
        public int targetServerID { get; set; } = 0;
        // 服务器集结上限
        public int crossRallyCount { get; set; } = 0;

        /// <summary>
        /// Field numbers 1, 2, 3, 4, 6 and 7 are used. No field 5 is written, and Decode has no
        /// case for tag 40, so a peer that sends tag 40 has it skipped.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.count != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.count);
            }
            if (this.showTips != false)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.showTips);
            }
            // Each list element is written as its own tag 26 record (field 3, length-delimited).
            // For example, ["3","Lv5"] becomes two tag 26 records in list order. An empty list
            // writes nothing.
            foreach (string _tipParams in this.tipParams)
            {
                writer.WriteTag(26);
                writer.WriteString(_tipParams);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.playerID);
            }
            if (this.targetServerID != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(this.targetServerID);
            }
            if (this.crossRallyCount != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(this.crossRallyCount);
            }
        }
        /// <summary>
        /// The list property has a private setter, so Decode clears the existing list in place
        /// rather than assigning a new one. Any reference to it held elsewhere sees the new
        /// contents.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.count = 0;
            this.showTips = false;
            // Clearing here stops tip parameters from an earlier decode piling up in front of the
            // new ones.
            this.tipParams.Clear();
            this.playerID = 0L;
            this.targetServerID = 0;
            this.crossRallyCount = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.count = reader.ReadInt32();
                    continue;
                case 16:
                    this.showTips = reader.ReadBool();
                    continue;
                // Elements are appended in the order they arrive, which keeps the list order from
                // Encode. Repeated values are all kept.
                case 26:
                    string item = reader.ReadString();
                    this.tipParams.Add(item);
                    continue;
                case 32:
                    this.playerID = reader.ReadInt64();
                    continue;
                case 48:
                    this.targetServerID = reader.ReadInt32();
                    continue;
                case 56:
                    this.crossRallyCount = reader.ReadInt32();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Empties the list in place along with resetting the scalar fields.
        /// </summary>
        public void Reset() {
            this.count = 0;
            this.showTips = false;
            this.tipParams.Clear();
            this.playerID = 0L;
            this.targetServerID = 0;
            this.crossRallyCount = 0;
        }
    }
    /// <summary>
    /// 通知 - 集结行军进度变化
    /// </summary>
    public sealed class UpdateRallyTroopArrivedNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 目标角色ID
        public long targetPlayerID { get; set; } = 0;

        /// <summary>
        /// Both IDs are int64 varints in fields 1 and 2. If both are 0 the message encodes to
        /// nothing.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.targetPlayerID);
            }
        }
        /// <summary>
        /// Anything other than tag 8 or 16 is skipped, so extra fields from a newer peer do not
        /// break the read.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.targetPlayerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.targetPlayerID = reader.ReadInt64();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Returns both IDs to 0, the same state Decode starts from.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.targetPlayerID = 0L;
        }
    }
    /// <summary>
    /// 通知 - 更新集结中某部队的到达时间
    /// </summary>
    public sealed class UpdateRallyTroopArrivedTimeNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 目标角色ID
        public long targetPlayerID { get; set; } = 0;
        // 部队ID
        public long targetTroopID { get; set; } = 0;
        // Int64 到达时间
        public long arrivedTime { get; set; } = 0;

        /// <summary>
        /// Four int64 varint fields, numbered 1 to 4. An arrivedTime of 0 is not written, so a
        /// receiver cannot tell a time of 0 from a missing time.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.targetPlayerID);
            }
            if (this.targetTroopID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.targetTroopID);
            }
            if (this.arrivedTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.arrivedTime);
            }
        }
        /// <summary>
        /// Each ID and the time start at 0 and are overwritten only by their own tags. If a tag
        /// repeats, the last value wins.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.targetPlayerID = 0L;
            this.targetTroopID = 0L;
            this.arrivedTime = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.targetPlayerID = reader.ReadInt64();
                    continue;
                case 24:
                    this.targetTroopID = reader.ReadInt64();
                    continue;
                case 32:
                    this.arrivedTime = reader.ReadInt64();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Clears all four fields to 0.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.targetPlayerID = 0L;
            this.targetTroopID = 0L;
            this.arrivedTime = 0L;
        }
    }
    /// <summary>
    /// 当某支部队英雄发生变化时
    /// </summary>
    public sealed class UpdateRallyTroopMapHeroDataNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 目标角色ID
        public long targetPlayerID { get; set; } = 0;
        // Int64 目标英雄ID
        public long heroID { get; set; } = 0;
        // 更新类型
        public MapHeroUpdateDataFlag flag { get; set; } = MapHeroUpdateDataFlag.None;
        /// <summary>
        /// The hero's map data, sent as a nested message in field 5 (tag 42, length-delimited). It
        /// stays null when absent.
        /// </summary>
        public MapHeroData mapHeroData { get; set; } = null;

        /// <summary>
        /// Writes fields 1 to 3 as int64 varints, the flag as an enum in field 4, and the hero data
        /// as a nested message in field 5.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.targetPlayerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.targetPlayerID);
            }
            if (this.heroID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.heroID);
            }
            // The flag goes out as its integer value. None is the default on both sides and is
            // never written.
            if (this.flag != MapHeroUpdateDataFlag.None)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.flag);
            }
            if (this.mapHeroData != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (this.mapHeroData != null)
                {
                    mapHeroData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Clears every field first, so a reused object left with no mapHeroData in the new input
        /// ends up null.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.targetPlayerID = 0L;
            this.heroID = 0L;
            this.flag = MapHeroUpdateDataFlag.None;
            this.mapHeroData = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.targetPlayerID = reader.ReadInt64();
                    continue;
                case 24:
                    this.heroID = reader.ReadInt64();
                    continue;
                case 32:
                    // The integer from ReadEnum is cast straight to MapHeroUpdateDataFlag. C# does
                    // not check casts to an enum, so a number the enum does not define is kept
                    // unchanged.
                    this.flag = (MapHeroUpdateDataFlag)reader.ReadEnum();
                    continue;
                // A tag 42 with no readable body still leaves a new, empty MapHeroData in place of
                // null.
                case 42:
                    this.mapHeroData = new MapHeroData();
                    if (reader.ReadMessageStart())
                    {
                        this.mapHeroData.Decode(reader);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets the flag back to None and drops the hero data reference.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.targetPlayerID = 0L;
            this.heroID = 0L;
            this.flag = MapHeroUpdateDataFlag.None;
            this.mapHeroData = null;
        }
    }
    /// <summary>
    /// 通知 - 更新集结中玩家兵力信息
    /// </summary>
    public sealed class UpdateRallyTroopPowersNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // key玩家ID、value玩家派遣兵力
        public Dictionary<Int64, Int64> playerTroopPowers { get; private set; } = new Dictionary<Int64, Int64>();

        /// <summary>
        /// The dictionary goes out as a list of entry messages. rallyID is field 1, and each entry
        /// uses field 2 (tag 18).
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            // Each pair becomes one nested entry with the key in field 1 (tag 8) and the value in
            // field 2 (tag 16). For example, {1001: 500} writes tag 18, start, tag 8 with 1001,
            // tag 16 with 500, end. Dictionary enumeration order is not defined, so entries may
            // appear in any order.
            foreach (KeyValuePair<long, long> keyValuePair in this.playerTroopPowers)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A key or value of 0 is left out of its entry. The reader starts both at 0, so an
                // entry {0: 0} goes out as an empty nested message and still decodes to key 0 with
                // value 0.
                if (keyValuePair.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(keyValuePair.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// The dictionary has a private setter, so it is cleared in place before any entries are
        /// read.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.playerTroopPowers.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 18:
                    // Entries are read with an inline loop here, not by a nested type's Decode.
                    if (reader.ReadMessageStart())
                    {
                        // Each entry starts with key and value at 0, so a field missing from one
                        // entry does not take its value from the previous entry.
                        long key = 0L;
                        long value = 0L;
                        uint num2;
                        // The inner loop ends when ReadTag returns 0, which the code treats as the
                        // end of the current entry.
                        while ((num2 = reader.ReadTag()) != 0u)
                        {
                            switch (num2)
                            {
                            case 8:
                                key = reader.ReadInt64();
                                // This break leaves only the switch, so the inner while keeps
                                // reading the entry's tags.
                                break;
                            case 16:
                                value = reader.ReadInt64();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Add is called before ReadMessageEnd. If two entries carry the same
                        // player ID, Add throws ArgumentException and does not overwrite the first
                        // value.
                        this.playerTroopPowers.Add(key, value);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    // If ReadMessageStart fails, no entry is added and reading goes on with the
                    // next outer tag.
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Empties the dictionary in place and sets rallyID back to 0.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.playerTroopPowers.Clear();
        }
    }
    /// <summary>
    /// 更新集结容量
    /// </summary>
    public sealed class UpdateRallySoldierCapacityNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 当前集结容量
        public long rallyCapacity { get; set; } = 0;

        /// <summary>
        /// Two int64 varints, in fields 1 and 2. A capacity of 0 is not written, so a receiver
        /// reads a missing capacity as 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.rallyCapacity != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.rallyCapacity);
            }
        }
        /// <summary>
        /// Other tags are skipped. If a tag repeats, the later value replaces the earlier one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.rallyCapacity = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.rallyCapacity = reader.ReadInt64();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets both values back to 0.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.rallyCapacity = 0L;
        }
    }
    /// <summary>
    /// 请求状态更改
    /// </summary>
    [ResponseType("UpdateRallyStateAck")]
    public sealed class UpdateRallyStateReq : IRequest, IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 集结状态
        public RallyState state { get; set; } = RallyState.RallyStateIdle;

        /// <summary>
        /// Writes the rally ID in field 1 and the target state as an enum in field 2.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            // RallyStateIdle is the default, so a request for the idle state sends no state field.
            // The receiver reads it back as RallyStateIdle.
            if (this.state != RallyState.RallyStateIdle)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.state);
            }
        }
        /// <summary>
        /// The state starts at RallyStateIdle, so an input without tag 16 decodes as a request for
        /// idle.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.state = RallyState.RallyStateIdle;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    // The cast does not check the number, so a state value that RallyState does
                    // not define is kept as that number.
                    this.state = (RallyState)reader.ReadEnum();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets the rally ID to 0 and the state to RallyStateIdle.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.state = RallyState.RallyStateIdle;
        }
    }
    /// <summary>
    /// 回复状态更改
    /// </summary>
    public sealed class UpdateRallyStateAck : IResponse, IMessage
    {
        // 错误码
        public int errCode { get; set; } = 0;
        // 集结ID
        public long rallyID { get; set; } = 0;

        /// <summary>
        /// The error code goes out first, under tag 8032 (field 1004, varint), and rallyID follows
        /// in field 1. Their order on the wire makes no difference to Decode.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
        }
        /// <summary>
        /// Uses an if chain in place of a switch. Tag 8 reads the rally ID, tag 8032 reads the
        /// error code, and anything else is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0U)
            {
                // Only tags other than 8 enter this branch, and the continue statements inside it
                // keep them away from the rally ID read below.
                if (tag != 8U)
                {
                    if (tag != 8032U)
                    {
                        reader.SkipLastField();
                        continue;
                    }
                    this.errCode = reader.ReadInt32();
                    continue;
                }
                // Only tag 8 reaches this point, because every other tag was handled in the branch
                // above.
                this.rallyID = reader.ReadInt64();
            }
        }
        public void Reset() {
            this.errCode = 0;
            this.rallyID = 0L;
        }
    }
    /// <summary>
    /// 请求快速加入集结
    /// </summary>
    [ResponseType("AutoJoinRallyAck")]
    public sealed class AutoJoinRallyReq : IRequest, IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 联盟ID
        public long unionID { get; set; } = 0;
        // 自动集结上限
        public long maxRallySoldierCount { get; set; } = 0;
        // 集结发起位置坐标
        public Vec3 rallyPos { get; set; } = null;
        // 集结目标数据
        public TargetInfoData joinRallyTarget { get; set; } = null;
        // 推荐兵种
        public int recommendSoldierType { get; set; } = 0;

        /// <summary>
        /// Uses fields 1 to 6: three int64 values, two nested messages (tags 34 and 42) and an
        /// int32 soldier type (tag 48).
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
            if (this.maxRallySoldierCount != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.maxRallySoldierCount);
            }
            // Both nested objects are optional. A null reference writes no tag, so the receiver's
            // property stays null.
            if (this.rallyPos != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (this.rallyPos != null)
                {
                    rallyPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.joinRallyTarget != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (this.joinRallyTarget != null)
                {
                    joinRallyTarget.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.recommendSoldierType != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(this.recommendSoldierType);
            }
        }
        /// <summary>
        /// Every field is reset first, so a missing rallyPos or joinRallyTarget is null rather than
        /// left over from an earlier request.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.unionID = 0L;
            this.maxRallySoldierCount = 0L;
            this.rallyPos = null;
            this.joinRallyTarget = null;
            this.recommendSoldierType = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.unionID = reader.ReadInt64();
                    continue;
                case 24:
                    this.maxRallySoldierCount = reader.ReadInt64();
                    continue;
                // The Vec3 exists from the moment tag 34 is seen, even if ReadMessageStart fails,
                // so the position is then non-null but empty.
                case 34:
                    this.rallyPos = new Vec3();
                    if (reader.ReadMessageStart())
                    {
                        this.rallyPos.Decode(reader);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                // As with the position, a repeated tag 42 swaps in a new TargetInfoData, so only
                // the last one remains.
                case 42:
                    this.joinRallyTarget = new TargetInfoData();
                    if (reader.ReadMessageStart())
                    {
                        this.joinRallyTarget.Decode(reader);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                // The soldier type is read as a plain int32. 0 is also what Decode assigns when
                // the field is absent.
                case 48:
                    this.recommendSoldierType = reader.ReadInt32();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets both nested references to null and all numbers to 0.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.unionID = 0L;
            this.maxRallySoldierCount = 0L;
            this.rallyPos = null;
            this.joinRallyTarget = null;
            this.recommendSoldierType = 0;
        }
    }
    /// <summary>
    /// 回复快速加入集结
    /// </summary>
    public sealed class AutoJoinRallyAck : IResponse, IMessage
    {
        // 错误码
        public int errCode { get; set; } = 0;
        // 集结ID
        public long rallyID { get; set; } = 0;
        // Int64 总共自动加入集结的数量
        public long autoJoinRallySoldierCount { get; set; } = 0;

        /// <summary>
        /// Field 1004 (tag 8032) holds the error code, field 1 holds the rally ID and field 2 holds
        /// the total soldier count. Only non-zero values are written.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.autoJoinRallySoldierCount != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.autoJoinRallySoldierCount);
            }
        }
        /// <summary>
        /// If a tag repeats, the last value read wins, because each case overwrites its property.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyID = 0L;
            this.autoJoinRallySoldierCount = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.autoJoinRallySoldierCount = reader.ReadInt64();
                    continue;
                // Tag 8032 is handled in the default branch, because only tags 8 and 16 have case
                // labels.
                default:
                    if (num != 8032U)
                    {
                        reader.SkipLastField();
                        continue;
                    }
                    this.errCode = reader.ReadInt32();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets all three fields back to 0.
        /// </summary>
        public void Reset() {
            this.errCode = 0;
            this.rallyID = 0L;
            this.autoJoinRallySoldierCount = 0L;
        }
    }
    /// <summary>
    /// 同步更新联盟集结队伍成员数据
    /// </summary>
    public sealed class UpdateUnionRallyMemberNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 成员数据
        public UnionWarRallyMember member { get; set; } = null;

        /// <summary>
        /// Writes the rally ID in field 1 and the member as a nested message in field 2 (tag 18).
        /// The member's own Encode writes its inner fields.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.member != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.member != null)
                {
                    member.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Starts with member set to null. Only a tag 18 in the input creates a member.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.member = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                // A member object is created even if ReadMessageStart returns false, so member is
                // then an empty UnionWarRallyMember and not null.
                case 18:
                    this.member = new UnionWarRallyMember();
                    if (reader.ReadMessageStart())
                    {
                        this.member.Decode(reader);
                        reader.ReadMessageEnd(false);
                        continue;
                    }
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Drops the member reference and sets the rally ID to 0.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.member = null;
        }
    }
    /// <summary>
    /// 移除联盟集结队伍成员
    /// </summary>
    public sealed class RemoveUnionRallyMemberNtf : IMessage
    {
        // 集结ID
        public long rallyID { get; set; } = 0;
        // 要移除的玩家ID
        public long removePlayerID { get; set; } = 0;

        /// <summary>
        /// Two int64 varints, in fields 1 and 2. A player ID of 0 is not written.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.rallyID);
            }
            if (this.removePlayerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.removePlayerID);
            }
        }
        /// <summary>
        /// A missing removePlayerID decodes as 0, the same value Reset assigns.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0L;
            this.removePlayerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.rallyID = reader.ReadInt64();
                    continue;
                case 16:
                    this.removePlayerID = reader.ReadInt64();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets both IDs back to 0.
        /// </summary>
        public void Reset() {
            this.rallyID = 0L;
            this.removePlayerID = 0L;
        }
    }
    /// <summary>
    /// 联盟集结队伍队员上限变更
    /// </summary>
    public sealed class UpdateRallyMemberCapacityNtf : IMessage
    {
        // 联盟ID
        public long unionID { get; set; } = 0;
        // 队员上限
        public int memberCapacity { get; set; } = 0;

        /// <summary>
        /// The alliance ID is an int64 in field 1 and the member limit is an int32 in field 2. A
        /// limit of 0 is not sent.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.unionID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }
            if (this.memberCapacity != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.memberCapacity);
            }
        }
        /// <summary>
        /// Reads the limit with ReadInt32, matching Encode's WriteInt32, so the wire values agree
        /// in width.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unionID = 0L;
            this.memberCapacity = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.unionID = reader.ReadInt64();
                    continue;
                case 16:
                    this.memberCapacity = reader.ReadInt32();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets the alliance ID and limit to 0.
        /// </summary>
        public void Reset() {
            this.unionID = 0L;
            this.memberCapacity = 0;
        }
    }
    /// <summary>
    ///  联盟科技数据更新
    /// </summary>
    public sealed class UpdateUnionTechInfoNtf : IMessage
    {
        // 科技信息
        public UnionTechInfo techInfo { get; set; } = null;

        /// <summary>
        /// The only field is the nested tech info at tag 10 (field 1, length-delimited). A null
        /// techInfo encodes to nothing.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.techInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.techInfo != null)
                {
                    techInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Uses an if/else in place of a switch because tag 10 is the only tag it recognises.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.techInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // Every tag except 10 is skipped.
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    // Each tag 10 replaces techInfo with a new object, so if the tag repeats only
                    // the last one is kept. If ReadMessageStart fails, the object stays empty but
                    // non-null.
                    this.techInfo = new UnionTechInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.techInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }
        /// <summary>
        /// Sets techInfo back to null, its state before any decode.
        /// </summary>
        public void Reset() {
            this.techInfo = null;
        }
    }

    /// <summary>
    /// 请求 联盟科技数据查询
    /// </summary>
    [ResponseType("PullUnionTechInfoAck")]
    public sealed class PullUnionTechInfoReq : IRequest, IMessage
    {
        // 玩家ID
        public long playerID { get; set; } = 0;

        /// <summary>
        /// Has a single field, the player ID in field 1. An ID of 0 makes the request encode to
        /// nothing.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
        }
        /// <summary>
        /// Tag 8 reads the player ID and every other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // Because the player ID is the only known field, a single check decides between
                // reading and skipping.
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.playerID = reader.ReadInt64();
                }
            }
        }
        /// <summary>
        /// Sets the player ID to 0.
        /// </summary>
        public void Reset() {
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// 回复 联盟科技数据查询
    /// </summary>
    public sealed class PullUnionTechInfoAck : IResponse, IMessage
    {
        // 错误码
        public int errCode { get; set; } = 0;
        // 科技信息
        public UnionTechInfo techInfo { get; set; } = null;
        // 联盟科技总等级
        public int totalTechScore { get; set; } = 0;

        /// <summary>
        /// The error code uses tag 8032 (field 1004), the tech info uses tag 10 (field 1, nested)
        /// and the total score uses tag 16 (field 2, varint). Each one is left out when it holds
        /// its default.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.techInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.techInfo != null)
                {
                    techInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.totalTechScore != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.totalTechScore);
            }
        }
        /// <summary>
        /// Here break inside the switch does the same job as continue in the other Decode methods:
        /// control returns to the while loop for the next tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.techInfo = null;
            this.totalTechScore = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                // A new UnionTechInfo is assigned before the start check, so a tag 10 with no
                // readable body leaves an empty object and not null.
                case 10:
                    this.techInfo = new UnionTechInfo();
                    // ReadMessageEnd is skipped when ReadMessageStart failed, so an end is called
                    // only when a start succeeded.
                    if (!reader.ReadMessageStart())
                    {
                        break;
                    }
                    this.techInfo.Decode(reader);
                    reader.ReadMessageEnd(false);
                    break;
                case 16:
                    this.totalTechScore = reader.ReadInt32();
                    break;
                default:
                    // Tag 8032 sets the error code. Every other unknown tag is consumed by
                    // SkipLastField.
                    if (num != 8032U)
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
        /// Sets the error code and score to 0 and techInfo to null.
        /// </summary>
        public void Reset() {
            this.errCode = 0;
            this.techInfo = null;
            this.totalTechScore = 0;
        }
    }

    /// <summary>
    /// 请求研发联盟科技
    /// </summary>
    [ResponseType("ResearchUnionTechAck")]
    public sealed class ResearchUnionTechReq : IRequest, IMessage
    {
        // 研究的科技ID
        public int researchID { get; set; } = 0;
        // 玩家ID
        public long playerID { get; set; } = 0;

        /// <summary>
        /// The tech ID is an int32 in field 1 and the player ID is an int64 in field 2. A tech ID
        /// of 0 is not written, so the receiver reads it as 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
        }
        /// <summary>
        /// Both fields start at 0, and each one is set only by its own tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.researchID = 0;
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                case 8:
                    this.researchID = reader.ReadInt32();
                    continue;
                case 16:
                    this.playerID = reader.ReadInt64();
                    continue;
                default:
                    reader.SkipLastField();
                    continue;
                }
            }
        }
        /// <summary>
        /// Sets both IDs back to 0, the same state Decode starts from.
        /// </summary>
        public void Reset() {
            this.researchID = 0;
            this.playerID = 0L;
        }
    }
}
