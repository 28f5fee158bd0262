/*
 * Protobuf notification carrying one activity id as field 1, encoded as a 64-bit varint with tag 8
 * (1 shifted left by 3, wire type 0).
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// 邀请类活动开启通知（只在开放时间内发一次）
    /// </summary>

    public class ActivityShowInviteNtf : IMessage
    {
        /// <summary>
        /// 活动ID
        /// </summary>
        public long activityId { get; set; }
     
        public void Encode(CodedOutputStream writer)
        {
            // An id of 0 is not written and decodes back as 0.
            if (this.activityId != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
     
        }
        
        public void Decode(CodedInputStream reader)
        {
            // Decode resets the id first, then skips any tag other than 8 until ReadTag returns 0.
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
