/*
 * Holds a spawned monster's soldier counts by id, creation source and bound id, rally grid,
 * pirate-task flag, destroy time, owner, and activity and task config ids. It converts these to
 * and from the tagged stream. Encode writes fields 1 to 10 in ascending order, skips zeros and
 * false, and writes the soldiers dictionary as one nested key/value block per entry. Decode resets
 * every field, reads tags until ReadTag returns 0 and skips any it does not know, and Reset sets
 * the same starting values without a stream.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    /// <summary>
    ///MonsterUnitInfo defines the internal data structure of a MonsterUnit object.
    /// </summary>
    public sealed class MonsterUnitInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// A new instance's createSource is the enum's zero value, while Decode and Reset assign
        /// MonsterCreateSource.Spawner explicitly.
        /// </summary>
        public MonsterUnitInfo()
        {
            
        }
        
        
        #region property and fields
        
        /// <summary>
        /// 兵力信息
        /// </summary>
        public global::System.Collections.Generic.Dictionary<int, int> soldiers { get; private set; } = new global::System.Collections.Generic.Dictionary<int, int>();
        
        /// <summary>
        /// 创建来源
        ///      
        /// </summary>
        public alteria.MonsterCreateSource createSource { get; set; }
        
        /// <summary>
        /// 创建来源绑定的指定id
        ///      
        /// </summary>
        public long createSourceBindID { get; set; }
        
        /// <summary>
        /// 集结点位置
        /// </summary>
        public int rallyGridID { get; set; }
        
        /// <summary>
        /// 本次任务是否已完成
        /// </summary>
        public bool isPirateTaskMonster { get; set; }
        
        /// <summary>
        /// 销毁时间（小于等于0表示不会销毁）
        /// </summary>
        public long destroyTime { get; set; }
        
        /// <summary>
        /// 所有者（用来设置是谁产生的这个野蛮人，建造时，PVE时会设置，可不设置）
        /// </summary>
        public long ownerPlayerId { get; set; }
        
        /// <summary>
        ///新增需求（用于野蛮人变化动画用）
        /// </summary>
        public int activityCfgID { get; set; }
        
        /// <summary>
        /// 所属的任务id
        /// </summary>
        public int taskCfgID { get; set; }
        
        /// <summary>
        /// 所属的任务来源id
        /// </summary>
        public int taskSourceCfgID { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Example: with createSource as integer 2 and every other field zero, only tag 8 and the
        /// value 2 are written. Decode then restores the rest as zeros and false.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The enum is compared and written through its integer value, so a value outside the
            // declared members is still written as that integer.
            if ((int)this.createSource != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.createSource);
            }
            
            if (this.createSourceBindID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.createSourceBindID);
            }
            
            // Soldiers are field 3 (tag 26). An entry with key 101 and value 0 writes inner tag 8
            // and 101 but no value, and Decode restores the value as 0.
            foreach (var __pair__ in this.soldiers)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (__pair__.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(__pair__.Key);
                }
                if (__pair__.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(__pair__.Value);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.rallyGridID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.rallyGridID);
            }
            
            if (this.isPirateTaskMonster != false)
            {
                writer.WriteTag(40);
                writer.WriteBool(this.isPirateTaskMonster);
            }
            
            // Only exactly 0 is skipped. A negative destroyTime is nonzero and is written.
            if (this.destroyTime != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(this.destroyTime);
            }
            
            if (this.ownerPlayerId != 0L)
            {
                writer.WriteTag(56);
                writer.WriteInt64(this.ownerPlayerId);
            }
            
            if (this.activityCfgID != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(this.activityCfgID);
            }
            
            if (this.taskCfgID != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt32(this.taskCfgID);
            }
            
            if (this.taskSourceCfgID != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(this.taskSourceCfgID);
            }
        }

        /// <summary>
        /// Reads until ReadTag returns 0, after resetting every field so that fields absent from
        /// the stream take their starting values.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // createSource restarts at Spawner, and a stream with no field 1 leaves it there.
            this.createSource = alteria.MonsterCreateSource.Spawner;
            this.createSourceBindID = 0L;
            this.soldiers.Clear();
            this.rallyGridID = 0;
            this.isPirateTaskMonster = false;
            this.destroyTime = 0L;
            this.ownerPlayerId = 0L;
            this.activityCfgID = 0;
            this.taskCfgID = 0;
            this.taskSourceCfgID = 0;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 8: // tag: (1 << 3) | WireType.Varint
                    {
                        // The integer read is cast directly, so a number with no matching enum
                        // member is kept as it is.
                        this.createSource = (alteria.MonsterCreateSource)reader.ReadEnum();
                        break;
                    }
                    case 16: // tag: (2 << 3) | WireType.Varint
                    {
                        this.createSourceBindID = reader.ReadInt64();
                        break;
                    }
                    case 26: // tag: (3 << 3) | WireType.LengthDelimited
                    {
                        // One soldier entry per field-3 block. Key and value start at 0, so a
                        // missing part comes back as 0.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        continue;
                                }
                            }
                            // A key already in the dictionary makes Add throw, which stops Decode
                            // with the remaining fields unread.
                            this.soldiers.Add(key, value);
                            
                            reader.ReadMessageEnd();
                        }
                        
                        break;
                    }
                    case 32: // tag: (4 << 3) | WireType.Varint
                    {
                        this.rallyGridID = reader.ReadInt32();
                        break;
                    }
                    case 40: // tag: (5 << 3) | WireType.Varint
                    {
                        this.isPirateTaskMonster = reader.ReadBool();
                        break;
                    }
                    case 48: // tag: (6 << 3) | WireType.Varint
                    {
                        this.destroyTime = reader.ReadInt64();
                        break;
                    }
                    case 56: // tag: (7 << 3) | WireType.Varint
                    {
                        this.ownerPlayerId = reader.ReadInt64();
                        break;
                    }
                    case 64: // tag: (8 << 3) | WireType.Varint
                    {
                        this.activityCfgID = reader.ReadInt32();
                        break;
                    }
                    case 72: // tag: (9 << 3) | WireType.Varint
                    {
                        this.taskCfgID = reader.ReadInt32();
                        break;
                    }
                    case 80: // tag: (10 << 3) | WireType.Varint
                    {
                        this.taskSourceCfgID = reader.ReadInt32();
                        break;
                    }
                    
                    // Unknown tags, including a known field number with a different wire type, are
                    // skipped.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the same starting values Decode uses and clears soldiers in place.
        /// </summary>
        public void Reset()
        {
            this.createSource = alteria.MonsterCreateSource.Spawner;
            this.createSourceBindID = 0L;
            this.soldiers.Clear();
            this.rallyGridID = 0;
            this.isPirateTaskMonster = false;
            this.destroyTime = 0L;
            this.ownerPlayerId = 0L;
            this.activityCfgID = 0;
            this.taskCfgID = 0;
            this.taskSourceCfgID = 0;
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
