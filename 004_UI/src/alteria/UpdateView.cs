/*
 * Defines a view-update request (a Coord position and an int lod) whose acknowledgement carries
 * only an error code. It also defines notifications for a structure's status and times, a
 * boss-killed flag, a boss unit ID, the list of signed-up union IDs, a reset of the owner union
 * ID, and a floating-text message about a unit, an attacker, a type and a value. All messages use
 * the same scheme: non-default fields become tag and value pairs, and Decode zeroes every field
 * first, then reads tags until 0, skipping unknown ones. The union ID list is the exception and is
 * written as one packed block.
 */
namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType(nameof(UpdateViewAck))]
    public sealed class UpdateViewReq : GARBEZO.Google.Protobuf.IRequest
    {
        public Coord position { get; set; }
        /// <summary>
        /// Field 2 (tag 16). A lod of 0 is omitted and reads back as 0.
        /// </summary>
        public int lod { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.position != null)
            {
                // position is field 1 (tag 10), a nested Coord enclosed by start and end calls. A
                // null position writes nothing.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                                if (this.position != null)
                {
                    this.position.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
            if (this.lod != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.lod);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.position = null;
           this.lod = 0;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 10: 
                        // position is allocated before the start check, so a false
                        // ReadMessageStart leaves an empty Coord rather than null.
                        this.position = new Coord(); 
                        if (reader.ReadMessageStart())
                        {
                            this.position.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16: 
                        this.lod = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.position = null;
            this.lod = 0;
        }
    }

    /// <summary>
    /// 更新视野返回
    /// </summary>
    public sealed class UpdateViewAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// The acknowledgement's only field is the error code in field 1004 (tag 8032). An ack with
        /// errCode 0 encodes to zero bytes, and an empty input decodes to errCode 0.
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
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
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
        }
    }

    /// <summary>
    /// 更新联盟圣地外围生灵建筑状态
    /// </summary>
    public sealed class UpdateWonderStatusNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Written through WriteEnum as its int value under tag 8, and omitted whenever that value
        /// is 0. Decode casts whatever int arrives back to WonderState.
        /// </summary>
        public WonderState wonderStatus { get; set; }
        /// <summary>
        /// 建筑状态开始时间
        /// </summary>
        public long startTime { get; set; }
        /// <summary>
        /// 报名结束时间
        /// </summary>
        public long signUpEndTime { get; set; }
        /// <summary>
        /// 保护结束时间
        /// </summary>
        public long protectEndTime { get; set; }
        /// <summary>
        /// Field 5, tag 40 = (5 &lt;&lt; 3) | 0. A union ID of 0 is not written.
        /// </summary>
        public long ownerUnionId { get; set; }
        /// <summary>
        /// 是否循环占领
        /// </summary>
        public bool isCycleOccupy { get; set; }
        /// <summary>
        /// 开放时间(小时) <- 保留配置
        /// </summary>
        public int openHour { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The cast to int decides omission, so whichever WonderState member has numeric value
            // 0 is never sent.
            if ((int)this.wonderStatus != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.wonderStatus);
            }
            if (this.startTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.startTime);
            }
            if (this.signUpEndTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.signUpEndTime);
            }
            if (this.protectEndTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.protectEndTime);
            }
            if (this.ownerUnionId != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.ownerUnionId);
            }
            if (this.isCycleOccupy)
            {
                writer.WriteTag(48);
                writer.WriteBool(this.isCycleOccupy);
            }
            if (this.openHour != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(this.openHour);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           // Every field is reset before the loop. A reused instance therefore drops old times or
           // owner IDs that the new input leaves out.
           this.wonderStatus = 0;
           this.startTime = 0L;
           this.signUpEndTime = 0L;
           this.protectEndTime = 0L;
           this.ownerUnionId = 0L;
           this.isCycleOccupy = false;
           this.openHour = 0;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        // A C# enum cast does not check range, so an int with no matching
                        // WonderState member is stored as it is.
                        this.wonderStatus = (WonderState)reader.ReadEnum();
                        break;
                    case 16: 
                        this.startTime = reader.ReadInt64();
                        break;
                    case 24: 
                        this.signUpEndTime = reader.ReadInt64();
                        break;
                    case 32: 
                        this.protectEndTime = reader.ReadInt64();
                        break;
                    case 40: 
                        this.ownerUnionId = reader.ReadInt64();
                        break;
                    case 48: 
                        this.isCycleOccupy = reader.ReadBool();
                        break;
                    // openHour is field 7 (tag 56 = (7 << 3) | 0), the last field both written and
                    // read.
                    case 56: 
                        this.openHour = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Reset assigns the named member NotOpen, while Decode assigns the numeric 0. Encode
            // only tests the numeric value against 0 when deciding whether to write the field.
            this.wonderStatus = WonderState.NotOpen;
            this.startTime = 0L;
            this.signUpEndTime = 0L;
            this.protectEndTime = 0L;
            this.ownerUnionId = 0L;
            this.isCycleOccupy = false;
            this.openHour = 0;
        }
    }

    /// <summary>
    /// 更新联盟圣地外围生灵boss击杀状态（客户端动画）
    /// </summary>
    public sealed class UpdateWonderBossKillNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public bool bossKilled { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Only true is written, so a message saying false carries no bytes, and an empty
            // message decodes to false.
            if (this.bossKilled)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.bossKilled);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.bossKilled = false;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.bossKilled = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.bossKilled = false;
        }
    }

    /// <summary>
    /// 更新联盟圣地外围生灵boss的单位Id
    /// </summary>
    public sealed class UpdateWonderBossIdNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 (tag 8). A boss unit ID of 0 is omitted and decodes as 0.
        /// </summary>
        public long bossUnitId { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.bossUnitId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.bossUnitId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.bossUnitId = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.bossUnitId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.bossUnitId = 0L;
        }
    }

    /// <summary>
    /// 更新联盟圣地外围生灵，攻方报名联盟Id
    /// </summary>
    public sealed class UpdateWonderSignUnionIdsNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 攻方报名联盟Id
        /// </summary>
        public System.Collections.Generic.List<long> signUpUnionIds => signUpUnionIds_;
        /// <summary>
        /// Backing list returned directly by signUpUnionIds. Callers fill this same instance before
        /// Encode, and read it after Decode.
        /// </summary>
        System.Collections.Generic.List<long> signUpUnionIds_ = new System.Collections.Generic.List<long>();
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Unlike the other fields, this block is written even when the list is empty: tag 10,
            // start, each ID as a bare varint with no per-element tag, then end. For IDs [5, 7]
            // the block holds just the two varints.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            for (int i = 0; i < this.signUpUnionIds_.Count; i++)
            {
                writer.WriteInt64(this.signUpUnionIds_[i]);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.signUpUnionIds_.Clear();
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 10: 
                        if (reader.ReadMessageStart())
                        {
                            // Reads untagged int64 values until the nested block's limit is
                            // reached. If the input holds a second tag 10 block, its IDs are
                            // appended, because Clear runs only once at the start of Decode.
                            while (!reader.ReachedLimit)
                            {
                                long val = reader.ReadInt64();
                                this.signUpUnionIds_.Add(val);
                            }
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
            // Clears through the property, which is the same list instance as signUpUnionIds_.
            this.signUpUnionIds.Clear();
        }
    }

    public sealed class ResetWonderOwnerUnionIdNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Single field 1 (tag 8). A unionId of 0 is not written, so an empty message decodes to 0.
        /// </summary>
        public long unionId { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.unionId = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.unionId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unionId = 0L;
        }
    }

    /// <summary>
    /// 飘字提示。老城墙的作用可能用来做更新，添加一个属性。潜规则（value = 0 代表不发送，但是数值提示需要友好可见）
    /// </summary>
    public sealed class JumpTextNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public long attackerID { get; set; }
        /// <summary>
        /// numericType is field 3 (tag 24) and is sent as a 64-bit varint. Like the other fields it
        /// is omitted when 0.
        /// </summary>
        public long numericType { get; set; }
        public long value { get; set; }
        /// <summary>
        /// Field 5 (tag 40), written only when true.
        /// </summary>
        public bool isAll { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
            if (this.attackerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.attackerID);
            }
            if (this.numericType != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.numericType);
            }
            if (this.value != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.value);
            }
            if (this.isAll)
            {
                writer.WriteTag(40);
                writer.WriteBool(this.isAll);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.unitID = 0L;
           this.attackerID = 0L;
           this.numericType = 0L;
           // Because Encode drops zeros, a decoded value of 0 means the field was either zero or
           // absent; the two cannot be told apart.
           this.value = 0L;
           this.isAll = false;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16: 
                        this.attackerID = reader.ReadInt64();
                        break;
                    case 24: 
                        this.numericType = reader.ReadInt64();
                        break;
                    case 32: 
                        this.value = reader.ReadInt64();
                        break;
                    case 40: 
                        this.isAll = reader.ReadBool();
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
            this.attackerID = 0L;
            this.numericType = 0L;
            this.value = 0L;
            this.isAll = false;
        }
    }
}
