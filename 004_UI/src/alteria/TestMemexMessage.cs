namespace alteria
{
    /// <summary>
    /// Star-upgrade reply with three int32 fields: errCode on field 1004, memoryId on field 1 (tag
    /// 8) and star on field 2 (tag 16).
    /// </summary>
    public sealed class DateMemoryStarUpgradeAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Id
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public int star { get; set; }

        /// <summary>
        /// Writes errCode, memoryId and star in that order, each as WriteTag then WriteInt32; all
        /// three tags end in wire type 0, the varint type.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // 8032 is field 1004 with varint wire type (1004 × 8 + 0); Decode matches by tag
            // rather than position, so errCode being written first is not something the reader
            // relies on.
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // Zero values are never written. Example: memoryId 5, star 0, errCode 0 produces only
            // tag 8 and the value 5, and Decode's reset brings errCode and star back as 0.
            if (this.memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.memoryId);
            }
            if (this.star != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.star);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clearing before the loop makes any field absent from the stream read as 0 instead of
            // keeping a value from an earlier decode into this instance.
            this.errCode = 0;
            this.memoryId = 0;
            this.star = 0;
            uint num;
            // ReadTag returning 0 ends the loop; a tag that appears twice overwrites the first
            // value, so the last occurrence wins.
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.memoryId = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.star = reader.ReadInt32();
                        continue;
                    // The errCode tag is tested inside the default branch; any tag still
                    // unmatched, including field 1 with another wire type such as tag 10, is
                    // passed to SkipLastField and dropped rather than stopping the loop.
                    default:
                        if (num == 8032U)
                        {
                            this.errCode = reader.ReadInt32();
                            continue;
                        }
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        /// <summary>
        /// Leaves the instance exactly as Decode starts it, with errCode, memoryId and star at 0.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.memoryId = 0;
            this.star = 0;
        }
    }

    /// <summary>
    /// Star-change notification using the same field 1 memoryId and field 2 star layout as the
    /// upgrade reply, but with no errCode.
    /// </summary>
    public sealed class DateMemoryStarChangedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Id
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public int star { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.memoryId);
            }
            if (this.star != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.star);
            }
        }

        /// <summary>
        /// An incoming 8032 tag is unknown to this type and falls to SkipLastField like any other
        /// unmatched tag.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.memoryId = 0;
            this.star = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.memoryId = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.star = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.memoryId = 0;
            this.star = 0;
        }
    }

    /// <summary>
    /// The attribute names DateMemoryGroupActivateAck, declared below, as this request's response
    /// type by string; the compiler does not check that string against the class name.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("DateMemoryGroupActivateAck")]
    public sealed class DateMemoryGroupActivateReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 组Id
        /// </summary>
        public int groupId { get; set; }

        /// <summary>
        /// A groupId of 0 writes nothing, so an empty body decodes back to groupId 0.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.groupId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.groupId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.groupId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // With one known field an if/else stands in for the switch: tag 8 reads groupId
                // and every other tag is skipped.
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.groupId = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.groupId = 0;
        }
    }

    /// <summary>
    /// Activation reply echoing groupId on field 1 beside errCode on field 1004.
    /// </summary>
    public sealed class DateMemoryGroupActivateAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 组Id
        /// </summary>
        public int groupId { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.groupId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.groupId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.groupId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // Tag 8 sets groupId, tag 8032 sets errCode, anything else is skipped; the two may
                // arrive in either order.
                if (num != 8U)
                {
                    if (num != 8032U)
                    {
                        reader.SkipLastField();
                    }
                    else
                    {
                        this.errCode = reader.ReadInt32();
                    }
                }
                else
                {
                    this.groupId = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.groupId = 0;
        }
    }

    /// <summary>
    /// Six fields numbered 1 to 6 in declaration order: playerID, unionID and unitID as int64
    /// varints, sessionID as a string on field 2, enterPos as a nested Vec3 on field 4 and serverID
    /// as int32 on field 6.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("PlayerOpenExpdMapAck")]
    public sealed class PlayerOpenExpdMapReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// player id
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// session id
        /// </summary>
        public string sessionID { get; set; } = "";
        /// <summary>
        /// union id
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// enter spawn pos
        /// </summary>
        public Vec3 enterPos { get; set; }
        /// <summary>
        /// union entity id
        /// </summary>
        public long unitID { get; set; }
        /// <summary>
        /// union owner server id
        /// </summary>
        public int serverID { get; set; }

        /// <summary>
        /// Tags used are 8, 18, 24, 34, 40 and 48; 18 and 34 end in wire type 2 (length-delimited)
        /// for the string and the nested message, the rest in 0.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            // A null and an empty sessionID are both omitted; after Decode the property is ""
            // whenever tag 18 was absent.
            if (!string.IsNullOrEmpty(this.sessionID))
            {
                // Tag 18 is field 2 with length-delimited wire type (2 × 8 + 2).
                writer.WriteTag(18);
                writer.WriteString(this.sessionID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }
            // enterPos is written only when set: tag 34 (4 × 8 + 2), then the Vec3 fields between
            // WriteMessageStart and WriteMessageEnd.
            if (this.enterPos != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (this.enterPos != null)
                {
                    this.enterPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // unitID and serverID follow on tags 40 and 48, fields 5 and 6, both varints and both
            // omitted at 0.
            if (this.unitID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.unitID);
            }
            if (this.serverID != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(this.serverID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0L;
            this.sessionID = "";
            this.unionID = 0L;
            // Resetting enterPos to null lets a stream without tag 34 be told apart from one
            // carrying a Vec3 whose own fields are all default.
            this.enterPos = null;
            this.unitID = 0L;
            this.serverID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.playerID = reader.ReadInt64();
                        continue;
                    case 18U:
                        this.sessionID = reader.ReadString();
                        continue;
                    case 24U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 34U:
                        // The Vec3 is assigned before ReadMessageStart is checked, so even when
                        // that call returns false the property holds a freshly constructed Vec3
                        // and ReadMessageEnd is not called; a second tag 34 replaces the earlier
                        // Vec3 instead of merging into it.
                        this.enterPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            // Vec3.Decode reads its own tags from the same reader, and
                            // ReadMessageEnd(false) follows it before the outer loop reads the
                            // next tag.
                            this.enterPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 40U:
                        this.unitID = reader.ReadInt64();
                        continue;
                    case 48U:
                        this.serverID = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        /// <summary>
        /// Same state Decode starts from: numeric fields 0, sessionID "" and enterPos null.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0L;
            this.sessionID = "";
            this.unionID = 0L;
            this.enterPos = null;
            this.unitID = 0L;
            this.serverID = 0;
        }
    }

    /// <summary>
    /// Reply carrying only errCode, so a success with errCode 0 encodes to no fields at all and
    /// decodes back to 0 because ReadTag yields 0 at once.
    /// </summary>
    public sealed class PlayerOpenExpdMapAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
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

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8032U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.errCode = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    /// <summary>
    /// Close request with only playerID as int64 on field 1; its attribute names
    /// PlayerCloseExpdMapAck as the response type.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("PlayerCloseExpdMapAck")]
    public sealed class PlayerCloseExpdMapReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// player id
        /// </summary>
        public long playerID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
        }

        /// <summary>
        /// playerID is read only for tag 8; a field sent under another tag is skipped and playerID
        /// stays at the reset value 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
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

        public void Reset()
        {
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// Same errCode-only layout as PlayerOpenExpdMapAck; the two differ only in type name, which is
    /// what the request attributes refer to.
    /// </summary>
    public sealed class PlayerCloseExpdMapAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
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

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8032U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.errCode = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    /// <summary>
    /// Kick notification with reasonCode as int32 on field 1 (tag 8).
    /// </summary>
    public sealed class PlayerKickOutExpdMapNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 踢出原因
        /// </summary>
        public int reasonCode { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A reasonCode of 0 is not written and decodes as 0, so on the wire it cannot be told
            // apart from a notification carrying no reason.
            if (this.reasonCode != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.reasonCode);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.reasonCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.reasonCode = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.reasonCode = 0;
        }
    }

    /// <summary>
    /// unionID is int64 on field 1 and createIdx int32 on field 2; either one at 0 is omitted and
    /// reads back as 0.
    /// </summary>
    public sealed class CreateExpdUnionBaseNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// unionID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// 殖民创建的第几个基地
        /// </summary>
        public int createIdx { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }
            if (this.createIdx != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.createIdx);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = 0L;
            this.createIdx = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 16U:
                        this.createIdx = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.unionID = 0L;
            this.createIdx = 0;
        }
    }

    /// <summary>
    /// playerID and unionID are int64 on fields 1 and 2; the target position is a nested Coord on
    /// field 3, tag 26 (3 × 8 + 2).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("TeleportExpdUnionBaseAck")]
    public sealed class TeleportExpdUnionBaseReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 操作者 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// unionID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// 目标坐标
        /// </summary>
        public Coord position { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
            // Same null check and Start/End framing as enterPos in PlayerOpenExpdMapReq; a null
            // position writes no tag.
            if (this.position != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.position != null)
                {
                    this.position.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0L;
            this.unionID = 0L;
            // position goes back to null, and only a tag 26 in the stream creates a Coord.
            this.position = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.playerID = reader.ReadInt64();
                        continue;
                    case 16U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 26U:
                        // As with enterPos, the Coord exists after this line even if
                        // ReadMessageStart returns false, and a repeated tag 26 replaces the
                        // previous instance.
                        this.position = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            this.position.Decode(reader);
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

        public void Reset()
        {
            this.playerID = 0L;
            this.unionID = 0L;
            this.position = null;
        }
    }

    /// <summary>
    /// Teleport reply with only errCode on field 1004.
    /// </summary>
    public sealed class TeleportExpdUnionBaseAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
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

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8032U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.errCode = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    /// <summary>
    /// Five scalar fields numbered 1 to 5 in declaration order: tileID and count as int32 on tags 8
    /// and 16, unionID and playerID as int64 on 24 and 32, itemID as int32 on 40.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("DonateExpdTileInfluenceAck")]
    public sealed class DonateExpdTileInfluenceReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 捐赠的地块ID
        /// </summary>
        public int tileID { get; set; }
        /// <summary>
        /// 期望捐赠的数量
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 所属殖民体ID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// 操作者 玩家ID
        /// </summary>
        public long playerID { get; set; }
        /// <summary>
        /// 使用的道具ID
        /// </summary>
        public int itemID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            // A count of 0 is not written, so a request for zero reads back the same as one that
            // never set count.
            if (this.count != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.count);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.playerID);
            }
            if (this.itemID != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.itemID);
            }
        }

        /// <summary>
        /// All five fields are cleared first, so a donation decoded without itemID gets 0 rather
        /// than the item of a previous message.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileID = 0;
            this.count = 0;
            this.unionID = 0L;
            this.playerID = 0L;
            this.itemID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.count = reader.ReadInt32();
                        continue;
                    case 24U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 32U:
                        this.playerID = reader.ReadInt64();
                        continue;
                    case 40U:
                        this.itemID = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.tileID = 0;
            this.count = 0;
            this.unionID = 0L;
            this.playerID = 0L;
            this.itemID = 0;
        }
    }

    /// <summary>
    /// Donation reply: tileID, reqCount and usedItemCount as int32 on fields 1 to 3, occupied as a
    /// bool on field 4 (tag 32), plus errCode; requested and used amounts travel as separate
    /// fields, so they may differ.
    /// </summary>
    public sealed class DonateExpdTileInfluenceAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 捐赠的地块ID
        /// </summary>
        public int tileID { get; set; }
        /// <summary>
        /// 期望捐赠的数量
        /// </summary>
        public int reqCount { get; set; }
        /// <summary>
        /// 实际消耗的数量
        /// </summary>
        public int usedItemCount { get; set; }
        /// <summary>
        /// 已占有 已经达到目标
        /// </summary>
        public bool occupied { get; set; }

        /// <summary>
        /// Example: errCode 0, tileID 12, reqCount 5, usedItemCount 3, occupied true writes tags 8,
        /// 16, 24 and 32 with 12, 5, 3 and true, and no 8032 tag.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            if (this.reqCount != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.reqCount);
            }
            if (this.usedItemCount != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.usedItemCount);
            }
            // Only true is written; false is the default that Decode restores, so occupied false
            // costs no bytes.
            if (this.occupied)
            {
                writer.WriteTag(32);
                writer.WriteBool(this.occupied);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.tileID = 0;
            this.reqCount = 0;
            this.usedItemCount = 0;
            this.occupied = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.reqCount = reader.ReadInt32();
                        continue;
                    case 24U:
                        this.usedItemCount = reader.ReadInt32();
                        continue;
                    case 32U:
                        this.occupied = reader.ReadBool();
                        continue;
                    default:
                        // Tags 8 to 32 map to the four reply fields; 8032 is caught here and every
                        // other tag is skipped.
                        if (num == 8032U)
                        {
                            this.errCode = reader.ReadInt32();
                            continue;
                        }
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.tileID = 0;
            this.reqCount = 0;
            this.usedItemCount = 0;
            this.occupied = false;
        }
    }

    /// <summary>
    /// Two-field request: tileID as int32 on tag 8 and unionID as int64 on tag 16, each omitted
    /// when 0.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("AbandonExpdTileAck")]
    public sealed class AbandonExpdTileReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 捐赠的地块ID
        /// </summary>
        public int tileID { get; set; }
        /// <summary>
        /// 所属殖民体ID
        /// </summary>
        public long unionID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileID = 0;
            this.unionID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.tileID = 0;
            this.unionID = 0L;
        }
    }

    /// <summary>
    /// Abandon reply carrying only errCode on field 1004.
    /// </summary>
    public sealed class AbandonExpdTileAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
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

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8032U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.errCode = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    /// <summary>
    /// tileID int32 on field 1, unionID int64 on field 2 and recommend bool on field 3 (tag 24).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("RecommendExpdTileAck")]
    public sealed class RecommendExpdTileReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// 地块ID
        /// </summary>
        public int tileID { get; set; }
        /// <summary>
        /// 所属殖民体ID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// true 举荐
        /// false 取消举荐
        /// </summary>
        public bool recommend { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
            // Since false is never written, a withdrawal (recommend false) carries only tileID and
            // unionID; the receiver tells it apart from a recommendation solely by the missing tag
            // 24.
            if (this.recommend)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.recommend);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileID = 0;
            this.unionID = 0L;
            this.recommend = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 24U:
                        this.recommend = reader.ReadBool();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.tileID = 0;
            this.unionID = 0L;
            this.recommend = false;
        }
    }

    /// <summary>
    /// Echoes the request's three fields under the same tags and adds errCode on 1004, so the reply
    /// carries back which tile, union and direction it answers.
    /// </summary>
    public sealed class RecommendExpdTileAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 地块ID
        /// </summary>
        public int tileID { get; set; }
        /// <summary>
        /// 所属殖民体ID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// true 举荐
        /// false 取消举荐
        /// </summary>
        public bool recommend { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
            if (this.recommend)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.recommend);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.tileID = 0;
            this.unionID = 0L;
            this.recommend = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 24U:
                        this.recommend = reader.ReadBool();
                        continue;
                    default:
                        // Apart from errCode, decoding matches RecommendExpdTileReq tag for tag.
                        if (num == 8032U)
                        {
                            this.errCode = reader.ReadInt32();
                            continue;
                        }
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.tileID = 0;
            this.unionID = 0L;
            this.recommend = false;
        }
    }

    /// <summary>
    /// Same three fields and tags as RecommendExpdTileReq, sent as an IMessage with no errCode.
    /// </summary>
    public sealed class ExpdTileRecommendStateChangedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 地块ID
        /// </summary>
        public int tileID { get; set; }
        /// <summary>
        /// 所属殖民体ID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// true 举荐
        /// false 取消举荐
        /// </summary>
        public bool recommend { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }
            if (this.recommend)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.recommend);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileID = 0;
            this.unionID = 0L;
            this.recommend = false;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 24U:
                        this.recommend = reader.ReadBool();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.tileID = 0;
            this.unionID = 0L;
            this.recommend = false;
        }
    }

    /// <summary>
    /// unionID as int64 on field 1 and a repeated EndowItemData list on field 2 (tag 18); the list
    /// setter is private, so only its contents change.
    /// </summary>
    public sealed class ExpdPlayerDailyRewardChangedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// unionID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// 每日奖励信息
        /// </summary>
        public System.Collections.Generic.List<EndowItemData> playerDailyRewards { get; private set; } = new System.Collections.Generic.List<EndowItemData>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }
            // Each element gets its own tag 18 and framed body, one after another; an empty list
            // writes nothing.
            foreach (var item in this.playerDailyRewards)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null element still emits its tag and an empty framed body, so Decode turns it
                // into a default EndowItemData instead of null and the element count is kept.
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = 0L;
            // Clear empties the existing List instance rather than replacing it, which the private
            // setter requires.
            this.playerDailyRewards.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 18U:
                        // Each tag 18 appends one item in stream order; the item is added even
                        // when ReadMessageStart returns false, in which case it stays freshly
                        // constructed.
                        EndowItemData item = null;
                        item = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.playerDailyRewards.Add(item);
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        /// <summary>
        /// Resets unionID to 0 and empties the same list instance, matching Decode's start.
        /// </summary>
        public void Reset()
        {
            this.unionID = 0L;
            this.playerDailyRewards.Clear();
        }
    }

    /// <summary>
    /// unionID on field 1 and playerID on field 2, both int64 varints.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseTypeAttribute("ClaimExpdDailyRewardAck")]
    public sealed class ClaimExpdDailyRewardReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// unionID
        /// </summary>
        public long unionID { get; set; }
        /// <summary>
        /// 玩家id
        /// </summary>
        public long playerID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = 0L;
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 16U:
                        this.playerID = reader.ReadInt64();
                        continue;
                    default:
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        public void Reset()
        {
            this.unionID = 0L;
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// Here the reward list is field 1 (tag 10) and lastClaimDailyRewardTime an int64 on field 2
    /// (tag 16), a numbering different from ExpdPlayerDailyRewardChangedNtf, where the same kind of
    /// list is field 2.
    /// </summary>
    public sealed class ClaimExpdDailyRewardAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// 错误码 错误要返回ErroeCode.AckCode!=0
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 每日奖励信息
        /// </summary>
        public System.Collections.Generic.List<EndowItemData> playerDailyRewards { get; private set; } = new System.Collections.Generic.List<EndowItemData>();
        /// <summary>
        /// Written on tag 16 only when nonzero; 0 after Decode means the tag was absent or carried
        /// 0.
        /// </summary>
        public long lastClaimDailyRewardTime { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // Same per-element framing as the notification above, under tag 10 (1 × 8 + 2); null
            // elements come back as default EndowItemData.
            foreach (var item in this.playerDailyRewards)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.lastClaimDailyRewardTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.lastClaimDailyRewardTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.playerDailyRewards.Clear();
            this.lastClaimDailyRewardTime = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    // Each tag 10 adds one EndowItemData in arrival order, whether or not
                    // ReadMessageStart succeeds.
                    case 10U:
                        EndowItemData item = null;
                        item = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.playerDailyRewards.Add(item);
                        continue;
                    case 16U:
                        this.lastClaimDailyRewardTime = reader.ReadInt64();
                        continue;
                    default:
                        if (num == 8032U)
                        {
                            this.errCode = reader.ReadInt32();
                            continue;
                        }
                        reader.SkipLastField();
                        continue;
                }
            }
        }

        /// <summary>
        /// Leaves errCode and the time at 0 and the list empty, as Decode begins.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.playerDailyRewards.Clear();
            this.lastClaimDailyRewardTime = 0L;
        }
    }

    /// <summary>
    /// One repeated field: ExpdTileInfo entries on field 1 (tag 10), each written and read as its
    /// own framed message.
    /// </summary>
    public sealed class ExpdTileInfoChangedNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 地块信息
        /// </summary>
        public System.Collections.Generic.List<ExpdTileInfo> tileInfos { get; private set; } = new System.Collections.Generic.List<ExpdTileInfo>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // An empty tileInfos list writes nothing, and a null entry writes an empty framed body
            // that decodes as a default ExpdTileInfo.
            foreach (var item in this.tileInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileInfos.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // Each tag 10 adds one ExpdTileInfo, so three occurrences give a list of three in
                // arrival order; every other tag is skipped.
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    ExpdTileInfo item = null;
                    item = new ExpdTileInfo();
                    if (reader.ReadMessageStart())
                    {
                        item.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    this.tileInfos.Add(item);
                }
            }
        }

        public void Reset()
        {
            this.tileInfos.Clear();
        }
    }

    /// <summary>
    /// Wraps one optional ExpdTileUnitInfo on field 1 (tag 10); when it is null no tag is written
    /// at all.
    /// </summary>
    public sealed class ExpdTileUnitInfoChangeNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 地块单位信息
        /// </summary>
        public ExpdTileUnitInfo tileUnitInfo { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.tileUnitInfo != null) 
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.tileUnitInfo != null) 
                {
                    this.tileUnitInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileUnitInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    // A later tag 10 replaces the earlier tileUnitInfo with a new instance rather
                    // than merging into it, and the new instance exists even if ReadMessageStart
                    // returns false.
                    this.tileUnitInfo = new ExpdTileUnitInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.tileUnitInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets tileUnitInfo back to null, the same state Decode starts from and Encode treats as
        /// absent.
        /// </summary>
        public void Reset()
        {
            this.tileUnitInfo = null;
        }
    }
}
