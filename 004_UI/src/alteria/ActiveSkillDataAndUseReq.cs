/*
 * Protobuf message types for active skills. ActiveSkillData carries one skill's ids and timing,
 * and UseActiveSkillReq asks to use a skill by its active skill config id. Each type writes its
 * fields by hand with the library's coded streams, reads them back in a tag loop, and can be
 * cleared with Reset for reuse.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public class ActiveSkillData : IMessage
    {
        /// <summary>
        /// 技能ID
        /// </summary>
        public int skillID { get; set; }
        /// <summary>
        /// 主动技能配置id
        /// </summary>
        public int cfgID { get; set; }
        /// <summary>
        /// 技能配置id
        /// </summary>
        public int skillCfgID { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public long startTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public long endTime { get; set; }
        /// <summary>
        /// 持续时间
        /// </summary>
        public long durationEndTime { get; set; }
     
        public void Encode(CodedOutputStream writer)
        {
            // Fields equal to their default are not written, so a zero value is sent as absence
            // and read back as zero.
            if (this.skillID != default)
            {
                // Each tag is the field number shifted left by 3 with wire type 0 (varint): 8 is
                // field 1, 16 is field 2, and so on up to 48 for field 6.
                writer.WriteTag(8);
                writer.WriteInt32(this.skillID);
            }
     
            if (this.cfgID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.cfgID);
            }
     
            if (this.skillCfgID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.skillCfgID);
            }
     
            if (this.startTime != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.startTime);
            }
     
            if (this.endTime != default)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.endTime);
            }
     
            if (this.durationEndTime != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(this.durationEndTime);
            }
     
        }
        
        public void Decode(CodedInputStream reader)
        {
            // Fields are cleared first so that a reused instance keeps no old values for fields
            // missing from the input.
            this.skillID = default;
            this.cfgID = default;
            this.skillCfgID = default;
            this.startTime = default;
            this.endTime = default;
            this.durationEndTime = default;
            uint num;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((num = reader.ReadTag()) != 0)
            {
                 switch (num)
                 {
                    case 8:
                    {
                        this.skillID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        this.cfgID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        this.skillCfgID = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        this.startTime = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        this.endTime = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        this.durationEndTime = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped, so messages carrying fields this type does not
                        // know still decode.
                        reader.SkipLastField();
                        break;
                    }
                 }
            }
        }
        
        /// <summary>
        /// Clears the same six fields that Decode clears at its start.
        /// </summary>
        public void Reset()
        {
            this.skillID = default;
            this.cfgID = default;
            this.skillCfgID = default;
            this.startTime = default;
            this.endTime = default;
            this.durationEndTime = default;
        }
    }

    /// <summary>
    /// The attribute names UseActiveSkillAck as the response type for this request.
    /// </summary>
    [ResponseType(nameof(global::alteria.UseActiveSkillAck))]
    public class UseActiveSkillReq : IRequest
    {
        /// <summary>
        /// 主动技能配置id
        /// </summary>
        public int cfgID { get; set; }
     
        public void Encode(CodedOutputStream writer)
        {
            // Field 1 with tag 8, omitted when cfgID is 0.
            if (this.cfgID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.cfgID);
            }
     
        }
        
        public void Decode(CodedInputStream reader)
        {
            // Same decode pattern as ActiveSkillData, with a single field.
            this.cfgID = default;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                 switch (num)
                 {
                    case 8:
                    {
                        this.cfgID = reader.ReadInt32();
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
            this.cfgID = default;
        }
    }
}
