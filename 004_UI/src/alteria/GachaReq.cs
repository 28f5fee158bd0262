/*
 * Draw request naming the pool by integer ID (field 1) and whether it is a multi-draw (field 2,
 * bool), with GachaAck as its reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 抽卡请求
    /// </summary>
	[ResponseType("GachaAck")]
    public sealed class GachaReq: IRequest {
        /// <summary>
        /// 卡池ID
        /// </summary>
                public int gachaID { get; set; }
        /// <summary>
        /// 是否多连抽
        /// </summary>
                public bool isMulti { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(gachaID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(gachaID);
            }
            // Only true is written. False is the default that Decode sets before reading, so a
            // single draw sends just the pool ID.
            if(isMulti != false)
            {
                writer.WriteTag(16);
                writer.WriteBool(isMulti);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Both fields reset first, so an empty input decodes as pool 0 and a single draw.
            gachaID = 0;
            isMulti = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    gachaID = reader.ReadInt32();
                    break;
                case 16:
                    isMulti = reader.ReadBool();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            gachaID = 0;
            isMulti = false;
        }
    }
}
