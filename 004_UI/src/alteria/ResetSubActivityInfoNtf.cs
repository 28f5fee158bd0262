/*
 * Protobuf notification carrying a single activity id in field 1 with tag 8 (field 1 shifted left
 * by 3, wire type 0 for varint).
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// 小活动中间态
    /// </summary>

    public class ResetSubActivityInfoNtf : IMessage
    {
        /// <summary>
        /// 活动ID
        /// </summary>
        public long activityId { get; set; }
     
        public void Encode(CodedOutputStream writer)
        {
            // Zero ids are left out of the output, so a missing field and an id of 0 are read the
            // same way.
            if (this.activityId != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
     
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                 switch (num)
                 {
                    case 8:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }
                    // Tags other than 8 are skipped with SkipLastField, and activityId keeps its
                    // reset value if field 1 is absent.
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
            this.activityId = default;
        }
    }
}
