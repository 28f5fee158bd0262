/*
 * Holds message classes that write their fields as protobuf-style tagged values in Encode, rebuild
 * them from a CodedInputStream in Decode, and set them back to defaults in Reset. Request classes
 * carry a ResponseType attribute naming the reply class in this file, and each reply puts its
 * error code under tag 8032 ahead of its other fields. Nested messages (UnionLogInfo,
 * MemberSetting, UnionSpeedUpExtraInfo) are written between WriteMessageStart and WriteMessageEnd
 * and read between ReadMessageStart and ReadMessageEnd, which hand the work to their own Encode
 * and Decode. Every class keeps the same rules: zero, false, empty and null values are not
 * written, Decode first puts every field back to that default, and unknown tags are skipped.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS1591

namespace alteria
{
    /// <summary>
    /// 联盟捷径奖池内的物品更新
    /// </summary>
    public sealed class UpdateUnionDonateItemsNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 捷径奖池
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> donateItems { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();
        /// <summary>
        /// 奖池物品解锁时间
        /// </summary>
        public System.Collections.Generic.Dictionary<int, long> donateItemTimes { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();
        /// <summary>
        /// Each dictionary pair becomes one entry block under tag 10, which is field 1 with the
        /// length-delimited wire type. Inside the block the key sits under tag 8 and the value
        /// under tag 16. For example, {1001: 3} writes tag 10 and then a block holding 8, 1001, 16,
        /// 3. Pairs come out in the Dictionary's own enumeration order.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var item in donateItems)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key or value is left out of the entry, but the entry block itself is
                // still written. The decoder's starting value of 0 restores whatever was left out,
                // so {0: 5} comes back as {0: 5}.
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }
            // The second map goes under tag 18 (field 2) with the same key and value layout,
            // except that the value is written with WriteInt64.
            foreach (var item in donateItemTimes)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Both maps are cleared, and then each top-level tag 10 or 18 opens one entry that an
        /// inner loop parses into a single key and value.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clearing first makes a reused instance hold only the entries from this stream, never
            // any left over from an earlier decode.
            donateItems.Clear();
            donateItemTimes.Clear();
            uint tag;
            // The loop ends when ReadTag returns 0. A zero tag is never a valid field, so it
            // serves as the stop value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10: /* donateItems */
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The key and value start at 0 because Encode leaves zeros out. An
                                // entry that carries only a key therefore gets a value of 0.
                                int key = 0;
                                int value = 0;
                                uint tag2;
                                // This loop reads the entry's own tags. It ends when ReadTag
                                // returns 0, which the code treats as the end of the block opened
                                // by ReadMessageStart.
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt32();
                                            break;
                                        // Unknown tags inside an entry are skipped, so an entry
                                        // with extra fields still gives up its key and value.
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Keys must be unique within one message. Dictionary.Add throws
                                // ArgumentException on a repeated key, and the map then keeps only
                                // the entries read before that point.
                                donateItems.Add(key, value);
                                // ReadMessageEnd runs only after a successful ReadMessageStart.
                                // When ReadMessageStart returns false, no pair is added and the
                                // end is not read.
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    // This case mirrors the tag 10 case, but the value is read with ReadInt64 to
                    // match the long values of the second map.
                    case 18: /* donateItemTimes */
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                long value = 0L;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                donateItemTimes.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    // Unknown top-level tags are skipped, so fields outside these two maps do not
                    // stop the decode.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// The setters are private, so both maps stay the same Dictionary objects and are only
        /// emptied. Any caller holding a reference to one of them sees it become empty.
        /// </summary>
        public void Reset()
        {
            donateItems.Clear();
            donateItemTimes.Clear();
        }
    }

    /// <summary>
    /// 联盟资源变化通知
    /// </summary>
    public sealed class AddUnionResNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 资源配置ID
        /// </summary>
        public int itemCfgID { get; set; }
        /// <summary>
        /// 增加的数量
        /// </summary>
        public long num { get; set; }
        /// <summary>
        /// 原因
        /// </summary>
        public string reason { get; set; } = "";
        /// <summary>
        /// Only non-default fields are written. playerID goes under tag 8, itemCfgID under 16 and
        /// num under 24, and reason is a length-delimited string under 34 (field 4). For example,
        /// playerID 5, itemCfgID 0, num 100 and reason "" writes only tags 8 and 24.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if (itemCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(itemCfgID);
            }
            if (num != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(num);
            }
            // A null reason and an empty one are both skipped. Decode starts reason at "", so a
            // null reason comes back as an empty string.
            if (!global::System.String.IsNullOrEmpty(reason))
            {
                writer.WriteTag(34);
                writer.WriteString(reason);
            }
        }

        /// <summary>
        /// Every field is reset before reading, so tags missing from the stream leave zero or ""
        /// rather than earlier values.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            itemCfgID = 0;
            num = 0L;
            reason = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    case 16: /* itemCfgID */
                        itemCfgID = reader.ReadInt32();
                        break;
                    case 24: /* num */
                        num = reader.ReadInt64();
                        break;
                    case 34: /* reason */
                        reason = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset uses the same defaults Decode starts from, so a reset instance encodes to an empty
        /// body.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
            itemCfgID = 0;
            num = 0L;
            reason = "";
        }
    }

    /// <summary>
    /// 联盟成员经验或贡献变化
    /// </summary>
    public sealed class AddUnionMemberContributionNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 增加的数量
        /// </summary>
        public long num { get; set; }
        /// <summary>
        /// 原因
        /// </summary>
        public string reason { get; set; } = "";
        /// <summary>
        /// The layout is the previous class without itemCfgID, so num moves to tag 16 and reason to
        /// tag 26 (field 3). The two layouts use different tags for the same names and cannot be
        /// read with each other's class.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if (num != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(num);
            }
            if (!global::System.String.IsNullOrEmpty(reason))
            {
                writer.WriteTag(26);
                writer.WriteString(reason);
            }
        }

        /// <summary>
        /// All three fields are reset first, and any tag other than 8, 16 or 26 is skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            num = 0L;
            reason = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    case 16: /* num */
                        num = reader.ReadInt64();
                        break;
                    case 26: /* reason */
                        reason = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset returns the instance to the state that Encode writes as an empty body.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
            num = 0L;
            reason = "";
        }
    }

    /// <summary>
    /// 领取盟矿宝箱奖励
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("ReceiveUnionMpBoxRewardAck")]
    public sealed class ReceiveUnionMpBoxRewardReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 玩家id
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// The body holds only playerID under tag 8. A playerID of 0 produces an empty body.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
        }

        /// <summary>
        /// playerID is reset to 0 first, so a body without tag 8 decodes as 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the only field.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
        }
    }

    /// <summary>
    /// Reply to ReceiveUnionMpBoxRewardReq, matching the name in that class's ResponseType
    /// attribute, and it carries only an error code.
    /// </summary>
    public sealed class ReceiveUnionMpBoxRewardAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 8032 is field 1004 with wire type 0 (1004 × 8 = 8032). An errCode of 0 is not written,
        /// so that reply has an empty body.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// A body without tag 8032 leaves errCode at 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the only field.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
        }
    }

    /// <summary>
    /// 联盟加速
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("UnionSpeedUpAck")]
    public sealed class UnionSpeedUpReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 加速类型
        /// </summary>
        public UnionSpeedUpType speedUpType { get; set; }
        /// <summary>
        /// 任务ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 加速时长，单位分钟
        /// speedUpType == SpeedUpTime时必须填，值小于等于0使用该类型时所有时间
        /// 大于0不能超过该类型的总时长
        /// </summary>
        public long timeInMinutes { get; set; }
        /// <summary>
        /// The flag is written under tag 32 (field 4) only when true. False and absent both decode
        /// as false.
        /// </summary>
        public bool useFreeCount { get; set; }
        /// <summary>
        /// 玩家id【用于联盟宝箱奖励的加速】
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// Fields go out in field-number order from 1 to 5, each only when non-default. The enum is
        /// compared through its int value, so a type whose number is 0 is not written.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if ((int)speedUpType != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)speedUpType);
            }
            if (id != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(id);
            }
            // Zero is not written and reads back as 0. A negative value is nonzero, so it is
            // written as an int64. Both cases fall under the "less than or equal to 0" rule in the
            // property's comment.
            if (timeInMinutes != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(timeInMinutes);
            }
            if (useFreeCount)
            {
                writer.WriteTag(32);
                writer.WriteBool(useFreeCount);
            }
            if (playerID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(playerID);
            }
        }

        /// <summary>
        /// All five fields go back to their defaults before reading. speedUpType starts at
        /// UnionSpeedUpType.None.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            speedUpType = global::alteria.UnionSpeedUpType.None;
            id = 0L;
            timeInMinutes = 0L;
            useFreeCount = false;
            playerID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* speedUpType */
                        // The int from ReadEnum is cast directly. A C# enum can hold numbers with
                        // no named member, so an unrecognised type number comes through unchanged.
                        speedUpType = (global::alteria.UnionSpeedUpType)reader.ReadEnum();
                        break;
                    case 16: /* id */
                        id = reader.ReadInt64();
                        break;
                    case 24: /* timeInMinutes */
                        timeInMinutes = reader.ReadInt64();
                        break;
                    case 32: /* useFreeCount */
                        useFreeCount = reader.ReadBool();
                        break;
                    case 40: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset uses the same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            speedUpType = global::alteria.UnionSpeedUpType.None;
            id = 0L;
            timeInMinutes = 0L;
            useFreeCount = false;
            playerID = 0L;
        }
    }

    /// <summary>
    /// Reply to UnionSpeedUpReq. It repeats the request's first four fields under the same tags and
    /// adds errCode and extraInfo, but has no playerID. Field 5 here is extraInfo under tag 42,
    /// while field 5 in the request is playerID under tag 40.
    /// </summary>
    public sealed class UnionSpeedUpAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 加速类型
        /// </summary>
        public global::alteria.UnionSpeedUpType speedUpType { get; set; }
        /// <summary>
        /// 任务ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 加速时长，分钟
        /// </summary>
        public long timeInMinutes { get; set; }
        /// <summary>
        /// The flag is written under tag 32 only when true, as in the request.
        /// </summary>
        public bool useFreeCount { get; set; }
        /// <summary>
        /// Null means the field is not sent. A decoded reply leaves it null only when tag 42 is
        /// absent.
        /// </summary>
        public global::alteria.UnionSpeedUpExtraInfo extraInfo { get; set; }
        /// <summary>
        /// errCode is written first under tag 8032, and the remaining fields follow in field-number
        /// order.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if ((int)speedUpType != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)speedUpType);
            }
            if (id != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(id);
            }
            if (timeInMinutes != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(timeInMinutes);
            }
            if (useFreeCount)
            {
                writer.WriteTag(32);
                writer.WriteBool(useFreeCount);
            }
            // The nested message is framed by WriteMessageStart and WriteMessageEnd, and extraInfo
            // writes its own fields in between.
            if (extraInfo != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                extraInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// extraInfo is set to null before reading, so a reply without tag 42 does not keep an
        /// object from an earlier decode.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            speedUpType = global::alteria.UnionSpeedUpType.None;
            id = 0L;
            timeInMinutes = 0L;
            useFreeCount = false;
            extraInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    case 8: /* speedUpType */
                        speedUpType = (global::alteria.UnionSpeedUpType)reader.ReadEnum();
                        break;
                    case 16: /* id */
                        id = reader.ReadInt64();
                        break;
                    case 24: /* timeInMinutes */
                        timeInMinutes = reader.ReadInt64();
                        break;
                    case 32: /* useFreeCount */
                        useFreeCount = reader.ReadBool();
                        break;
                    case 42: /* extraInfo */
                        {
                            // The object is created before ReadMessageStart is checked. Tag 42
                            // therefore makes extraInfo non-null even when the block is not
                            // opened, and the object then keeps its freshly constructed values.
                            extraInfo = new global::alteria.UnionSpeedUpExtraInfo();
                            if (reader.ReadMessageStart())
                            {
                                extraInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset drops extraInfo to null along with the scalar fields.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            speedUpType = global::alteria.UnionSpeedUpType.None;
            id = 0L;
            timeInMinutes = 0L;
            useFreeCount = false;
            extraInfo = null;
        }
    }

    /// <summary>
    /// 请求联盟日志
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("PullUnionLogAck")]
    public sealed class PullUnionLogReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// playerID is written under tag 8 only when nonzero.
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// The body holds only playerID. A value of 0 sends an empty body.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
        }

        /// <summary>
        /// playerID is reset first, and unknown tags are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the only field.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
        }
    }

    /// <summary>
    /// 请求联盟日志
    /// </summary>
    public sealed class PullUnionLogAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// err code
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 日志
        /// </summary>
        public System.Collections.Generic.List<global::alteria.UnionLogInfo> logs { get; private set; } = new System.Collections.Generic.List<global::alteria.UnionLogInfo>();
        /// <summary>
        /// errCode comes first, then one tag 10 block for each log in list order, so the decoder
        /// rebuilds the same order.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            foreach (var item in logs)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null entry still writes an empty block. Decoding turns it into a default
                // UnionLogInfo at the same position, so the list keeps its count but no longer
                // holds the null.
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// logs is cleared, and each tag 10 then appends one element in arrival order.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            logs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    case 10: /* logs */
                        {
                            global::alteria.UnionLogInfo item = null;
                            // A fresh object is made for each entry so that list elements never
                            // share one instance.
                            item = new global::alteria.UnionLogInfo();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            // The append is outside the ReadMessageStart check. An entry whose
                            // block is not opened is still added as a default UnionLogInfo.
                            logs.Add(item);
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset empties the existing list object rather than replacing it.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            logs.Clear();
        }
    }

    /// <summary>
    /// 发起联盟传送邀请
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("InviteUnionTeleportAck")]
    public sealed class InviteUnionTeleportReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 是否强制传送离线成员
        /// </summary>
        public bool forceOfflineInvite { get; set; }
        /// <summary>
        /// playerID goes under tag 8, and forceOfflineInvite under tag 16 only when true.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if (forceOfflineInvite)
            {
                writer.WriteTag(16);
                writer.WriteBool(forceOfflineInvite);
            }
        }

        /// <summary>
        /// Both fields are reset first. A body without tag 16 decodes as forceOfflineInvite false.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            forceOfflineInvite = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    case 16: /* forceOfflineInvite */
                        forceOfflineInvite = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset matches the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
            forceOfflineInvite = false;
        }
    }

    /// <summary>
    /// Reply to InviteUnionTeleportReq, holding only errCode under tag 8032.
    /// </summary>
    public sealed class InviteUnionTeleportAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// An errCode of 0 is not written, which gives an empty body.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// A missing tag 8032 leaves errCode at 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the only field.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
        }
    }

    /// <summary>
    /// 收到联盟传送邀请时发送给在线玩家的通知
    /// </summary>
    public sealed class InviteUnionTeleportNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 邀请id
        /// </summary>
        public long inviteId { get; set; }
        /// <summary>
        /// 发起邀请的玩家ID
        /// </summary>
        public long invitePlayerId { get; set; }
        /// <summary>
        /// Both ids are int64 varints, under tags 8 and 16. Either one is left out when it is 0.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (inviteId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(inviteId);
            }
            if (invitePlayerId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(invitePlayerId);
            }
        }

        /// <summary>
        /// Both ids are reset to 0 first, so an id that is not sent reads as 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            inviteId = 0L;
            invitePlayerId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* inviteId */
                        inviteId = reader.ReadInt64();
                        break;
                    case 16: /* invitePlayerId */
                        invitePlayerId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset matches the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            inviteId = 0L;
            invitePlayerId = 0L;
        }
    }

    /// <summary>
    /// 强制传送离线成员的结果通知
    /// </summary>
    public sealed class UnionOfflinePlayersForceTeleportNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 被传送的离线玩家ID列表
        /// </summary>
        public System.Collections.Generic.List<long> offlinePlayerIds { get; private set; } = new System.Collections.Generic.List<long>();
        /// <summary>
        /// 传送目标玩家ID
        /// </summary>
        public long targetPlayerId { get; set; }
        /// <summary>
        /// All ids go into one packed block under tag 10, back to back with no per-item tags. For
        /// example, [7, 9] writes tag 10 and then a block containing 7 and 9. The block is written
        /// even when the list is empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // Items are written in list order, and duplicates are kept.
            foreach (long item in offlinePlayerIds)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            // targetPlayerId follows the list under tag 16 and is left out when it is 0.
            if (targetPlayerId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(targetPlayerId);
            }
        }

        /// <summary>
        /// The list is cleared only here, so the loop below fills it from empty.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            offlinePlayerIds.Clear();
            targetPlayerId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Only the packed form is read. An id sent under its own tag 8 does not match
                    // this case and is skipped by the default branch. Several tag 10 blocks append
                    // to the same list in order.
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Int64 values are read until ReachedLimit reports the end of the
                                // block opened by ReadMessageStart. An empty block adds nothing.
                                while (reader.ReachedLimit == false)
                                {
                                    long item = reader.ReadInt64();
                                    offlinePlayerIds.Add(item);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 16: /* targetPlayerId */
                        targetPlayerId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset empties the list in place and zeroes the target id.
        /// </summary>
        public void Reset()
        {
            offlinePlayerIds.Clear();
            targetPlayerId = 0L;
        }
    }

    /// <summary>
    /// 发送联盟邮件
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("SendUnionMailAck")]
    public sealed class SendUnionMailReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 邮件标题
        /// </summary>
        public string title { get; set; } = "";
        /// <summary>
        /// 邮件正文
        /// </summary>
        public string content { get; set; } = "";
        /// <summary>
        /// 收件人ID
        /// </summary>
        public System.Collections.Generic.List<long> playerIDs { get; private set; } = new System.Collections.Generic.List<long>();
        /// <summary>
        /// playerID, title and content are each written only when non-default. The recipient ids
        /// are then written as a packed block under tag 34 (field 4).
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            // Null and empty titles are both left out, and they decode as "".
            if (!global::System.String.IsNullOrEmpty(title))
            {
                writer.WriteTag(18);
                writer.WriteString(title);
            }
            if (!global::System.String.IsNullOrEmpty(content))
            {
                writer.WriteTag(26);
                writer.WriteString(content);
            }
            // The recipient block is written even when playerIDs is empty, in which case it is
            // just the tag and an empty block.
            writer.WriteTag(34);
            writer.WriteMessageStart();
            foreach (long item in playerIDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }

        /// <summary>
        /// All four fields are reset first, so only this stream's recipients end up in playerIDs.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            title = "";
            content = "";
            playerIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    case 18: /* title */
                        title = reader.ReadString();
                        break;
                    case 26: /* content */
                        content = reader.ReadString();
                        break;
                    // Tag 34 holds the packed recipient ids. Further tag 34 blocks append to the
                    // ids already read.
                    case 34:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Ids are read until the block's limit. Their order and any
                                // repeated ids are kept as sent.
                                while (reader.ReachedLimit == false)
                                {
                                    long item = reader.ReadInt64();
                                    playerIDs.Add(item);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the recipient list in place and restores the empty strings.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
            title = "";
            content = "";
            playerIDs.Clear();
        }
    }

    /// <summary>
    /// Reply to SendUnionMailReq, holding only errCode.
    /// </summary>
    public sealed class SendUnionMailAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// An errCode of 0 is not written.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// A missing tag 8032 leaves errCode at 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the only field.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
        }
    }

    /// <summary>
    /// 修改联盟成员个人设置
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("UpdateMemberSettingAck")]
    public sealed class UpdateMemberSettingReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        public global::alteria.MemberSetting setting { get; set; }
        /// <summary>
        /// playerID goes under tag 8, and setting is written as a nested block under tag 18 (field
        /// 2).
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            // A null setting is left out entirely. Decode reads that back as null, not as an empty
            // MemberSetting.
            if (setting != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                setting.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// setting is set to null before reading, so it becomes non-null only when tag 18 appears.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            setting = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    case 18: /* setting */
                        {
                            // The object is created before the block is opened. Tag 18 yields a
                            // default MemberSetting even when ReadMessageStart returns false.
                            setting = new global::alteria.MemberSetting();
                            if (reader.ReadMessageStart())
                            {
                                setting.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset drops setting to null and zeroes playerID.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
            setting = null;
        }
    }

    /// <summary>
    /// Reply to UpdateMemberSettingReq. Here setting is under tag 10 (field 1), not tag 18 as in
    /// the request.
    /// </summary>
    public sealed class UpdateMemberSettingAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        public global::alteria.MemberSetting setting { get; set; }
        /// <summary>
        /// errCode goes under tag 8032, then setting as a nested block under tag 10 when it is not
        /// null.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (setting != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                setting.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Both fields are reset first. setting is created only when tag 10 is present.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            setting = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    case 10: /* setting */
                        {
                            // As in the request, the object exists even when ReadMessageStart
                            // returns false.
                            setting = new global::alteria.MemberSetting();
                            if (reader.ReadMessageStart())
                            {
                                setting.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset matches the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            setting = null;
        }
    }

    /// <summary>
    /// Carries a MemberSetting alone under tag 10, the same tag the Ack uses.
    /// </summary>
    public sealed class UpdateMemberSettingNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 设置
        /// </summary>
        public global::alteria.MemberSetting setting { get; set; }
        /// <summary>
        /// Nothing is written when setting is null, so the body is then empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (setting != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                setting.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// setting stays null unless tag 10 is read.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            setting = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10: /* setting */
                        {
                            // The object is made before the block check, the same as in the Ack.
                            setting = new global::alteria.MemberSetting();
                            if (reader.ReadMessageStart())
                            {
                                setting.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset clears the only field.
        /// </summary>
        public void Reset()
        {
            setting = null;
        }
    }

    /// <summary>
    /// 修改联盟预约开启时间
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("UnionReserveOpenAck")]
    public sealed class UnionReserveOpenReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public global::alteria.ReserveOpenType type { get; set; }
        /// <summary>
        /// 时(0-23)
        /// </summary>
        public int hour { get; set; }
        /// <summary>
        /// 分(0-59)
        /// </summary>
        public int minute { get; set; }
        /// <summary>
        /// Fields go under tags 8, 16, 24 and 32, each only when nonzero. For example, 20:00 writes
        /// hour 20 under tag 24 but no minute tag, and the decoder supplies minute 0. Neither
        /// method checks the 0–23 or 0–59 ranges, so a value like 25 passes through unchanged.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if ((int)type != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)type);
            }
            if (hour != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(hour);
            }
            if (minute != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(minute);
            }
        }

        /// <summary>
        /// Every field is reset first, and type starts at ReserveOpenType.None.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = 0L;
            type = global::alteria.ReserveOpenType.None;
            hour = 0;
            minute = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* playerID */
                        playerID = reader.ReadInt64();
                        break;
                    case 16: /* type */
                        // The enum number is cast directly, so values without a named member are
                        // kept.
                        type = (global::alteria.ReserveOpenType)reader.ReadEnum();
                        break;
                    case 24: /* hour */
                        hour = reader.ReadInt32();
                        break;
                    case 32: /* minute */
                        minute = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset uses the same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            playerID = 0L;
            type = global::alteria.ReserveOpenType.None;
            hour = 0;
            minute = 0;
        }
    }

    /// <summary>
    /// Reply to UnionReserveOpenReq. It has no playerID, so type, hour and minute move down one
    /// field to tags 8, 16 and 24, where the request uses 16, 24 and 32.
    /// </summary>
    public sealed class UnionReserveOpenAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public global::alteria.ReserveOpenType type { get; set; }
        /// <summary>
        /// 时(0-23)
        /// </summary>
        public int hour { get; set; }
        /// <summary>
        /// 分(0-59)
        /// </summary>
        public int minute { get; set; }
        /// <summary>
        /// errCode goes under tag 8032, and the rest follows in field order, each only when
        /// nonzero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if ((int)type != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)type);
            }
            if (hour != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(hour);
            }
            if (minute != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(minute);
            }
        }

        /// <summary>
        /// All four fields are reset before reading, and unknown tags are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            type = global::alteria.ReserveOpenType.None;
            hour = 0;
            minute = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: /* errCode */
                        errCode = reader.ReadInt32();
                        break;
                    case 8: /* type */
                        type = (global::alteria.ReserveOpenType)reader.ReadEnum();
                        break;
                    case 16: /* hour */
                        hour = reader.ReadInt32();
                        break;
                    case 24: /* minute */
                        minute = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset matches the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            type = global::alteria.ReserveOpenType.None;
            hour = 0;
            minute = 0;
        }
    }

    /// <summary>
    /// 联盟预约开启时间修改通知
    /// </summary>
    public sealed class UnionReserveOpenNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 类型
        /// </summary>
        public global::alteria.ReserveOpenType type { get; set; }
        /// <summary>
        /// 时(0-23)
        /// </summary>
        public int hour { get; set; }
        /// <summary>
        /// 分(0-59)
        /// </summary>
        public int minute { get; set; }
        /// <summary>
        /// Uses the same type, hour and minute tags as the Ack, without errCode. A midnight time of
        /// 00:00 writes only the type.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if ((int)type != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)type);
            }
            if (hour != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(hour);
            }
            if (minute != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(minute);
            }
        }

        /// <summary>
        /// Fields are reset first, so a missing hour or minute reads as 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            type = global::alteria.ReserveOpenType.None;
            hour = 0;
            minute = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: /* type */
                        type = (global::alteria.ReserveOpenType)reader.ReadEnum();
                        break;
                    case 16: /* hour */
                        hour = reader.ReadInt32();
                        break;
                    case 24: /* minute */
                        minute = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset matches the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            type = global::alteria.ReserveOpenType.None;
            hour = 0;
            minute = 0;
        }
    }

    /// <summary>
    /// 拉取联盟舰队信息
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("PullUnionShipInfosAck")]
    public sealed class PullUnionShipInfosReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// The request has no fields, so Encode writes nothing and the body is empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        /// <summary>
        /// Every tag goes to the default branch and is skipped. The loop only moves the reader to
        /// the end of the body.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// There is no state, so Reset has nothing to clear.
        /// </summary>
        public void Reset()
        {
        }
    }
}
