/*
 * Defines two message types. WonderUnitInfo holds a wonder's timing, occupying and signed-up union
 * ids, boss id and kill flag, state, season number, protection end, cycle flag, refresh time and
 * activity id. WonderOccupyRecord holds one occupation entry of leader, time and union. Both write
 * set fields as tag-value pairs in ascending field order, and both Decode methods reset every
 * field and read until ReadTag returns 0, skipping unknown tags. WonderUnitInfo stores its union
 * id list as one length-delimited block of back-to-back varints, not one tag per id.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    /// <summary>
    /// The signed-up union list is the only collection here. Its setter is private, so it is
    /// changed through the list itself and cleared, not replaced, by Decode and Reset.
    /// </summary>
    public sealed class WonderUnitInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        public WonderUnitInfo()
        {
            
        }
        
        
        #region property and fields
        
        /// <summary>
        /// 开始时间
        /// </summary>
        public long startTime { get; set; }
        
        /// <summary>
        /// 占领联盟id
        /// </summary>
        public long ownerUnionId { get; set; }
        
        /// <summary>
        /// 报名联盟id
        /// </summary>
        public global::System.Collections.Generic.List<long> signUpUnionIds { get; private set; } = new global::System.Collections.Generic.List<long>();
        
        /// <summary>
        /// 世界奇观BOSSid
        /// </summary>
        public long bossUnitId { get; set; }
        
        /// <summary>
        /// 世界奇迹状态
        /// </summary>
        public alteria.WonderState status { get; set; }
        
        /// <summary>
        /// 世界奇观BOSS是否被击杀
        /// </summary>
        public bool bossKilled { get; set; }
        
        /// <summary>
        /// 报名结束时间
        /// </summary>
        public long signUpEndTime { get; set; }
        
        /// <summary>
        /// 原版奇观期数
        /// </summary>
        public int newSeasonNum { get; set; }
        
        /// <summary>
        /// 无主保护结束时间
        /// </summary>
        public long protectEndTime { get; set; }
        
        /// <summary>
        /// 是否是循环占领活动
        /// </summary>
        public bool isCycleOccupy { get; set; }
        
        /// <summary>
        /// 上轮活动刷新时间
        /// </summary>
        public long lastSeasonRefreshTime { get; set; }
        
        /// <summary>
        /// 奇观ActiveID
        /// </summary>
        public long activityID { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Writes fields 1 to 11 and 15 in ascending order. Every field except the union id list is
        /// skipped when zero or false.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.startTime != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.startTime);
            }
            
            if (this.ownerUnionId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.ownerUnionId);
            }
            
            // Field 3 is written even when the list is empty, as tag 26 with an empty block.
            // Example: ids 5 and 9 write tag 26, a block start, the varints 5 and 9, then the
            // block end.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            
            foreach (var __pair__ in this.signUpUnionIds)
            {
                // The ids carry no tag of their own, and the block end is what separates the last
                // id from field 4.
                writer.WriteInt64(__pair__);
            }
            writer.WriteMessageEnd();
            
            if (this.bossUnitId != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.bossUnitId);
            }
            
            // status is written by its integer value, and integer 0 is skipped.
            if ((int)this.status != 0)
            {
                writer.WriteTag(40);
                writer.WriteEnum((int)this.status);
            }
            
            if (this.bossKilled != false)
            {
                writer.WriteTag(48);
                writer.WriteBool(this.bossKilled);
            }
            
            if (this.signUpEndTime != 0L)
            {
                writer.WriteTag(56);
                writer.WriteInt64(this.signUpEndTime);
            }
            
            if (this.newSeasonNum != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(this.newSeasonNum);
            }
            
            if (this.protectEndTime != 0L)
            {
                writer.WriteTag(72);
                writer.WriteInt64(this.protectEndTime);
            }
            
            if (this.isCycleOccupy != false)
            {
                writer.WriteTag(80);
                writer.WriteBool(this.isCycleOccupy);
            }
            
            if (this.lastSeasonRefreshTime != 0L)
            {
                writer.WriteTag(88);
                writer.WriteInt64(this.lastSeasonRefreshTime);
            }
            
            // activityID is field 15 (15*8 = 120). Numbers 12 to 14 have no field in this class,
            // so Decode skips them.
            if (this.activityID != 0L)
            {
                writer.WriteTag(120);
                writer.WriteInt64(this.activityID);
            }
        }

        /// <summary>
        /// Resets every field and clears the list, then reads until ReadTag returns 0.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.startTime = 0L;
            this.ownerUnionId = 0L;
            this.signUpUnionIds.Clear();
            this.bossUnitId = 0L;
            // status restarts at WonderState.NotOpen, and a stream with no field 5 leaves it
            // there.
            this.status = alteria.WonderState.NotOpen;
            this.bossKilled = false;
            this.signUpEndTime = 0L;
            this.newSeasonNum = 0;
            this.protectEndTime = 0L;
            this.isCycleOccupy = false;
            this.lastSeasonRefreshTime = 0L;
            this.activityID = 0L;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 8: // tag: (1 << 3) | WireType.Varint
                    {
                        this.startTime = reader.ReadInt64();
                        break;
                    }
                    case 16: // tag: (2 << 3) | WireType.Varint
                    {
                        this.ownerUnionId = reader.ReadInt64();
                        break;
                    }
                    case 26: // tag: (3 << 3) | WireType.LengthDelimited
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Ids are read until the block's limit is reached, so the count comes
                            // from the block length, not a stored number, and an empty block adds
                            // none. Several field-3 blocks all append to the same list, since it
                            // is cleared only at the top of Decode.
                            while (!reader.ReachedLimit)
                            {
                                long tmp = reader.ReadInt64();
                                this.signUpUnionIds.Add(tmp);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 32: // tag: (4 << 3) | WireType.Varint
                    {
                        this.bossUnitId = reader.ReadInt64();
                        break;
                    }
                    case 40: // tag: (5 << 3) | WireType.Varint
                    {
                        // The integer is cast directly, so a number with no WonderState member is
                        // kept as it is.
                        this.status = (alteria.WonderState)reader.ReadEnum();
                        break;
                    }
                    case 48: // tag: (6 << 3) | WireType.Varint
                    {
                        this.bossKilled = reader.ReadBool();
                        break;
                    }
                    case 56: // tag: (7 << 3) | WireType.Varint
                    {
                        this.signUpEndTime = reader.ReadInt64();
                        break;
                    }
                    case 64: // tag: (8 << 3) | WireType.Varint
                    {
                        this.newSeasonNum = reader.ReadInt32();
                        break;
                    }
                    case 72: // tag: (9 << 3) | WireType.Varint
                    {
                        this.protectEndTime = reader.ReadInt64();
                        break;
                    }
                    case 80: // tag: (10 << 3) | WireType.Varint
                    {
                        this.isCycleOccupy = reader.ReadBool();
                        break;
                    }
                    case 88: // tag: (11 << 3) | WireType.Varint
                    {
                        this.lastSeasonRefreshTime = reader.ReadInt64();
                        break;
                    }
                    case 120: // tag: (15 << 3) | WireType.Varint
                    {
                        this.activityID = reader.ReadInt64();
                        break;
                    }
                    
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the same starting values Decode uses, including NotOpen for status, and empties the
        /// union list in place.
        /// </summary>
        public void Reset()
        {
            this.startTime = 0L;
            this.ownerUnionId = 0L;
            this.signUpUnionIds.Clear();
            this.bossUnitId = 0L;
            this.status = alteria.WonderState.NotOpen;
            this.bossKilled = false;
            this.signUpEndTime = 0L;
            this.newSeasonNum = 0;
            this.protectEndTime = 0L;
            this.isCycleOccupy = false;
            this.lastSeasonRefreshTime = 0L;
            this.activityID = 0L;
        }
        #endregion
    }
    #endregion
    
    
    #region message classes

    /// <summary>
    /// Three int64 fields, numbered 1 to 3, each skipped on write when 0.
    /// </summary>
    public sealed class WonderOccupyRecord : global::GARBEZO.Google.Protobuf.IMessage
    {
        public WonderOccupyRecord()
        {
            
        }
        
        
        #region property and fields
        
        /// <summary>
        /// 占领者id
        /// </summary>
        public long leaderPlayerId { get; set; }
        
        /// <summary>
        /// 时间戳
        /// </summary>
        public long timestamp { get; set; }
        
        /// <summary>
        /// 联盟id
        /// </summary>
        public long unionId { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Example: leaderPlayerId 12, timestamp 0 and unionId 3 write tag 8 and 12, then tag 24
        /// and 3. Nothing is written for the timestamp.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.leaderPlayerId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.leaderPlayerId);
            }
            
            if (this.timestamp != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.timestamp);
            }
            
            if (this.unionId != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionId);
            }
        }

        /// <summary>
        /// Zeroes all three fields first, so an empty stream yields a record of zeros.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.leaderPlayerId = 0L;
            this.timestamp = 0L;
            this.unionId = 0L;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 8: // tag: (1 << 3) | WireType.Varint
                    {
                        this.leaderPlayerId = reader.ReadInt64();
                        break;
                    }
                    case 16: // tag: (2 << 3) | WireType.Varint
                    {
                        this.timestamp = reader.ReadInt64();
                        break;
                    }
                    case 24: // tag: (3 << 3) | WireType.Varint
                    {
                        this.unionId = reader.ReadInt64();
                        break;
                    }
                    
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes all three fields without reading a stream.
        /// </summary>
        public void Reset()
        {
            this.leaderPlayerId = 0L;
            this.timestamp = 0L;
            this.unionId = 0L;
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
