/*
 * Carries a building shield's protect-stage flag, protect-stage finish time and a client-side
 * new-model flag, and converts them to and from the tagged stream as varint fields 1, 2 and 3.
 * Encode leaves out false and zero. Decode resets all three before reading, so a message with no
 * fields decodes as not protected, time 0, not new. Reset gives the same result without a stream.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    /// <summary>
    ///ShieldUnitInfo desc: bulding shield config
    /// </summary>
    public sealed class ShieldUnitInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        public ShieldUnitInfo()
        {
            
        }
        
        
        #region property and fields
        
        /// <summary>
        /// 建筑是否进入保护阶段，客户端判断使用
        /// </summary>
        public bool inProtectStage { get; set; }
        
        /// <summary>
        /// 保护阶段结束倒计时
        /// </summary>
        public long protectStageFinishTime { get; set; }
        
        /// <summary>
        /// 客户端判断使用，是否是UI新建的模型
        /// </summary>
        public bool isNew { get; set; }
        #endregion

        #region methods

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The two protect-stage fields are written independently and nothing keeps them
            // consistent. For example, true with time 0 writes only tag 8 and the value true.
            if (this.inProtectStage != false)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.inProtectStage);
            }
            
            if (this.protectStageFinishTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.protectStageFinishTime);
            }
            
            if (this.isNew != false)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.isNew);
            }
        }

        /// <summary>
        /// Tags 8, 16 and 24 are fields 1 to 3. Any other tag is skipped with SkipLastField.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.inProtectStage = false;
            this.protectStageFinishTime = 0L;
            this.isNew = false;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 8: // tag: (1 << 3) | WireType.Varint
                    {
                        this.inProtectStage = reader.ReadBool();
                        break;
                    }
                    case 16: // tag: (2 << 3) | WireType.Varint
                    {
                        this.protectStageFinishTime = reader.ReadInt64();
                        break;
                    }
                    case 24: // tag: (3 << 3) | WireType.Varint
                    {
                        this.isNew = reader.ReadBool();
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

        public void Reset()
        {
            this.inProtectStage = false;
            this.protectStageFinishTime = 0L;
            this.isNew = false;
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
